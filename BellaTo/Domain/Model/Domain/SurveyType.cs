/*
 * Kinds of survey passed to the survey calls: ServiceSurvey is 0 and SatisfactionSurvey is 1.
 */
namespace BellaTo.Domain.Model.Domain
{
    public enum SurveyType
    {
        ServiceSurvey,
        SatisfactionSurvey
    }
}
