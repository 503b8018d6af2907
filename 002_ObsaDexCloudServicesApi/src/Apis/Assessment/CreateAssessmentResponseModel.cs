/*
 * Body of the 201 creation reply; it also seeds an AssessmentResponseModel.
 */
using Newtonsoft.Json;
using System;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class CreateAssessmentResponseModel
    {
        public Uri EditUrl { get; set; }

        public Uri ResultsUrl { get; set; }

        public string Id { get; set; }
    }
}
