/*
 * Survey operations for the presentation layer, each taking a SurveyType to pick the survey kind.
 * The three methods match ISurveyRepository one for one, but every result is wrapped in
 * Response<T>.
 */
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
    public interface ISurveyInteractor
    {
        Task<Response<Survey>> CreateSurvey(SurveyViewModel survey, SurveyType surveyType);
        Task<Response<Survey>> IsAnyPendingSurveysAsync(string buildingId, string userId, SurveyType surveyType);
        Task<Response<object>> DeleteSurvey(List<string> surveyesIds, string userId, SurveyType surveyType);
    }
}
