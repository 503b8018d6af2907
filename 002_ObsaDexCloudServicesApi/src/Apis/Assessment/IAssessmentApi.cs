/*
 * Declares the assessment operations, each as a blocking method paired with a Task-returning one:
 * fetch an assessment, fetch an analytics report, create an assessment for a media item and delete
 * one. Also declares the question type enumeration.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public interface IAssessmentApi
    {
        AssessmentResponseModel GetAssessment(string assessmentId);
        Task<AssessmentResponseModel> GetAssessmentAsync(string assessmentId);

        AnalyticsReportResponse GetAnalyticsReport(string id);
        Task<AnalyticsReportResponse> GetAnalyticsReportAsync(string id);

        CreateAssessmentResponseModel CreateAssessment(string mediaId, string title, string email, bool gatherViewersIdentity, string shareUrl, string embedUrl);
        Task<CreateAssessmentResponseModel> CreateAssessmentAsync(string mediaId, string title, string email, bool gatherViewersIdentity, string shareUrl, string embedUrl);

        bool DeleteAssessment(string assessmentId, bool keepAnalytics);
        Task<bool> DeleteAssessmentAsync(string assessmentId, bool keepAnalytics);
    }

    /// <summary>
    /// Four question kinds with the default values 0 through 3, in declaration order, so reordering
    /// members changes their numeric values.
    /// </summary>
    public enum QuestionType
    {
        /// <summary>
        /// Fill in the blank
        /// </summary>
        FillInTheBlank,

        /// <summary>
        /// Short answer
        /// </summary>
        ShortAnswer,

        /// <summary>
        /// Multiple choice
        /// </summary>
        MultipleChoice,

        /// <summary>
        /// True false
        /// </summary>
        TrueFalse
    }
}
