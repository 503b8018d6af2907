/*
 * Holds the body returned by the analytics report call in AssessmentApi: two viewer lists and the
 * media's duration.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AnalyticsReportResponse
    {
        public List<AnalyticsViewer> UsersWithCompleteView { get; set; }
        public List<AnalyticsViewer> UsersWithAnyView { get; set; }
        public TimeSpan MediaDuration { get; set; }
    }
}
