/*
 * Data-level survey operations with the same parameters as ISurveyInteractor but bare results.
 * DeleteSurvey takes a list of survey ids plus the user id and returns an untyped object.
 */
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface ISurveyRepository
    {
        Task<Survey> CreateSurvey(SurveyViewModel survey, SurveyType surveyType);
        Task<Survey> IsAnyPendingSurveys(string buildingId, string userId, SurveyType surveyType);
        Task<object> DeleteSurvey(List<string> surveyesIds, string userId, SurveyType surveyType);
    }
}
