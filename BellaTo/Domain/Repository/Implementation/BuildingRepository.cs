/*
 * Reads building data, residents and app attributes from the API. The building and both
 * app-attribute reads go through GetAndUpdateItem, each using one data store entry with a
 * 15-minute lifetime. Force empties that entry first. Residents are fetched page by page with
 * skip, take and a name filter, and are never cached.
 */
using BellaTo.Data.Cache.CacheItem;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation {
    public class BuildingRepository : BaseRepository, IBuildingRepository {

        public BuildingRepository( IBellaToApi api, IDataStore dataStore ) : base( api, dataStore ) {
        }

        /// <summary>
        /// MyBuilding is one entry not keyed by buildingId, so the cached building is returned for
        /// any id until it expires or force is set.
        /// </summary>
        public async Task<BuildingDto> GetBuilding( string buildingId, bool force=false ) {
            if( force ) {
                _dataStore.MyBuilding.Empty();
            }

            return await GetAndUpdateItem( _dataStore.MyBuilding, async () => {
                return  await _api.GetBuilding( buildingId );
            } );
        }

        public async Task<IEnumerable<UserBaseDto>> GetResidents( string buildingId , int skip, int take, string name ) {
            // A null Data list becomes an empty list; this call has no error mapping, so an
            // ApiException passes through.
            return (await _api.GetResidents( buildingId , skip, take, name)).Data ?? new List<UserBaseDto>();
        }

        public async Task<List<AppAttributeServices>> GetAppAttributes( string buildingId, bool force = false ) {
            if( force ) {
                _dataStore.AppAttributeServices.Empty();
            }
            return await GetAndUpdateItem( _dataStore.AppAttributeServices, async () => {
                return await _api.GetAppAttribute( GetBuildingId() );
            } );
        }

        /// <summary>
        /// One AppAttribute entry holds the last fetched attribute, so a cached value is returned
        /// whatever appAttributeId is passed, until it expires or force is set.
        /// </summary>
        public async Task<AppAttribute> GetAppAttributesById( string appAttributeId, bool force = false ) {
            if( force ) {
                _dataStore.AppAttribute.Empty();
            }
            return await GetAndUpdateItem( _dataStore.AppAttribute, async () => {
                return await _api.GetAppAttributeById(  appAttributeId );
            } );
        }
    }
}
