using System;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using Xunit;

namespace CloudServices.Tests
{
    public class AssessmentTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void CreatesGetsReportsAndDeletesAnAssessment()
        {
            var provider = _cloud.SignIn();
            var video = _cloud.Store("video");
            var api = new AssessmentApi(provider, _cloud.Url.TrimEnd('/'));
            var bob = _cloud.Server.Sts.AddUser("bob@example.com", "x", "Bob Stone");

            var created = api.CreateAssessment(video, "Quiz", Cloud.Email, true, "http://share", "http://embed");
            // Two views by the same user must fold into one report entry with ViewCount 2.
            _cloud.Server.Assessments.RecordView(created.Id, bob, 40);
            _cloud.Server.Assessments.RecordView(created.Id, bob, 100);

            Assert.Equal("Quiz", api.GetAssessmentAsync(created.Id).Result.Title);
            var report = api.GetAnalyticsReport(created.Id);
            Assert.Equal("Stone", report.UsersWithCompleteView.Single().LastName);
            Assert.Equal(2, report.UsersWithAnyView.Single().ViewCount);
            // After deletion the analytics still read back, a second delete gives false instead of
            // throwing, and a plain get throws.
            Assert.True(api.DeleteAssessment(created.Id, true));
            Assert.Single(api.GetAnalyticsReportAsync(created.Id).Result.UsersWithAnyView);
            Assert.False(api.DeleteAssessmentAsync(created.Id, false).Result);
            Assert.Throws<AssessmentNotFoundException>(() => api.GetAssessment(created.Id));
        }
    }
}
