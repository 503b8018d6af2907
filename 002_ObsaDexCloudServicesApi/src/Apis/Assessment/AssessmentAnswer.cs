/*
 * Holds one answer option's text, listed inside an AssessmentQuestion.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentAnswer
    {
        public string AnswerText { get; set; }
    }
}
