/*
 * Forwards survey creation, the pending-survey lookup and deletion to the survey repository, each
 * wrapped in GetResponse. Every call carries a SurveyType so the repository can tell survey kinds
 * apart, and results come back without mapping.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class SurveyInteractor : BaseInteractor, ISurveyInteractor
    {
        readonly ISurveyRepository _surveyRepository;
        readonly IDataStore _dataStore;
        readonly IMapper _mapper;

        public SurveyInteractor(ISurveyRepository surveyRepository, IDataStore dataStore, IMapper mapper)
        {
            _surveyRepository = surveyRepository;
            _dataStore = dataStore;
            _mapper = mapper;
        }

        /// <summary>
        /// The SurveyViewModel is sent to the repository as given. The created Survey it returns is
        /// passed through.
        /// </summary>
        public async Task<Response<Domain.Model.Domain.Survey>> CreateSurvey(SurveyViewModel survey, SurveyType surveyType)
        {
            return await GetResponse(async () =>
           {
               return await _surveyRepository.CreateSurvey(survey, surveyType);
           });
        }

        /// <summary>
        /// The result is a Survey, not a bool, so callers get whatever survey the repository
        /// reports as pending, or its absence.
        /// </summary>
        public async Task<Response<Domain.Model.Domain.Survey>> IsAnyPendingSurveysAsync(string buildingId, string userId, SurveyType surveyType)
        {
            return await GetResponse(async () =>
            {
                return await _surveyRepository.IsAnyPendingSurveys(buildingId, userId, surveyType);
            });
        }

        /// <summary>
        /// Deletes several surveys in one call. The untyped object result is whatever the
        /// repository returns.
        /// </summary>
        public async Task<Response<object>> DeleteSurvey(List<String> surveyesIds, string userId, SurveyType surveyType)
        {
            return await GetResponse(async () =>
            {
                return await _surveyRepository.DeleteSurvey(surveyesIds, userId, surveyType);
            });
        }
    }
}
