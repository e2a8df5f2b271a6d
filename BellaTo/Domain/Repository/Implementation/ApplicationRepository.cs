/*
 * Fetches building-level content (services, community team, FAQ and buildings) and posts feedback.
 * Services, community team and FAQ go through GetAndUpdateItem and are cached for 15 minutes in
 * their own data store entries. Where offered, force empties an entry first, so the next read goes
 * to the server. Feedback and buildings skip the cache.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation {
    public class ApplicationRepository : BaseRepository, IApplicationRepository {
        public ApplicationRepository( IBellaToApi api, IDataStore dataStore ) : base( api, dataStore ) {

        }

        public async Task<bool> SendFeedback( string feedback ) {
            return await _api.PostFeedback( feedback );
        }

        public async Task<IEnumerable<ServiceDto>> GetServices( bool force ) {
            if( force ) {
                _dataStore.BuildingServices.Empty();
            }
            return await GetAndUpdateItem( _dataStore.BuildingServices, async () => {
                return await _api.GetServices( GetBuildingId() );
            } );
        }

        public async Task<IEnumerable<UserBaseDto>> GetCommunityTeam( bool force = false ) {
            if( force ) {
                _dataStore.CommunityTeam.Empty();
            }
            return await GetAndUpdateItem( _dataStore.CommunityTeam, async () => {
               var result = await _api.GetCommunityTeam( GetBuildingId() );
                // Only the Data part of the response is cached and returned.
                return result.Data;
            } );
        }

        public async Task<IEnumerable<FaqDto>> GetFaq() {
            return await GetAndUpdateItem( _dataStore.Faq, async () => {
                // One request with skip 0 and take 1000; with no force option, the FAQ refreshes
                // only when its entry expires or the store is emptied.
                return await _api.GetFaq( 0, 1000 );
            } );
        }

        public async Task<IEnumerable<BuildingModelDto>> GetBuildings() {
            return await GetAndHandleEx( async () => {
                // Uses Config.BuildingId directly rather than GetBuildingId, and the result is not
                // cached.
                return await _api.GetBuildings( Utils.Config.BuildingId );
            } );
        }
        
    }
}
