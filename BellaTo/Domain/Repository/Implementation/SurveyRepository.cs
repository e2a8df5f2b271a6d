/*
 * Creates, checks and deletes surveys through the API, sending the survey type as its integer enum
 * value and going through the inherited GetAndHandleEx.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation
{
    public class SurveyRepository : BaseRepository, ISurveyRepository
    {
        public SurveyRepository(IBellaToApi api, IDataStore dataStore) : base(api, dataStore)
        {
            
        }

        public async Task<Survey> CreateSurvey(SurveyViewModel survey, SurveyType surveyType)
        {
            return await GetAndHandleEx(async () =>
            {
                // Overwrites any BuildingId the caller set with GetBuildingId(), changing the
                // passed object before it is sent.
                survey.BuildingId =  GetBuildingId();
                return await _api.CreateSurvey(survey, (int)surveyType);
            });
        }

        public async Task<Survey> IsAnyPendingSurveys(string buildingId, string userId, SurveyType surveyType)
        {
            return await GetAndHandleEx(async () =>
            {
                // The buildingId parameter is not used; the building id comes from GetBuildingId()
                // instead.
                return await _api.IsAnyPendingSurvey(GetBuildingId(), userId, (int)surveyType);
            });
        }

        public async Task<object> DeleteSurvey(List<string> surveyesIds, string userId, SurveyType surveyType)
        {
            return await GetAndHandleEx(async () =>
            {
                // The id list and userId are sent as given, and the API result is returned
                // untyped.
                return await _api.DeleteSurvey(surveyesIds, userId, (int)surveyType);
            });
        }
    }
}
