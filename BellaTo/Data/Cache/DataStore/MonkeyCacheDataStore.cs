/*
 * Gives each kind of cached app data its own typed entry, each bound to a distinct string key in
 * one shared IBarrel, and adds barrel-wide clearing. Each property builds its MonkeyCacheItem on
 * first read and keeps it in a backing field, so later reads return the same wrapper. The wrappers
 * hold no data themselves, so all of them read and write whatever the barrel currently holds.
 */
using BellaTo.Data.Cache.CacheItem;
using BellaTo.Domain;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using MonkeyCache;
using System.Collections.Generic;

namespace BellaTo.Data.Cache.DataStore
{
    public class MonkeyCacheDataStore : IDataStore
    {
        /// <summary>
        /// Each field is null until its property is first read. The lazy fill is not synchronized,
        /// but two wrappers made for one key act alike because both forward to the same barrel
        /// entry.
        /// </summary>
        private ICacheItem<TokenResponse> _token;
        private ICacheItem<ProfileDto> _profile;
        private ICacheItem<IEnumerable<ServiceDto>> _buildingServices;
        private ICacheItem<IEnumerable<UserBaseDto>> _communityTeam;
        private ICacheItem<BuildingDto> _myBuilding;
        private ICacheItem<List<AppAttributeServices>> _appAttributeServices;
        private ICacheItem<AppAttribute> _appAttribute;
        private ICacheItem<IEnumerable<EventDto>> _events;
        private ICacheItem<IEnumerable<PostDto>> _posts;
        private ICacheItem<IEnumerable<FaqDto>> _faq;
        private readonly IBarrel _barrel;

        public MonkeyCacheDataStore(IBarrel barrel)
        {
            _barrel = barrel;
        }

        /// <summary>
        /// Keys must stay distinct across properties: two properties sharing a key would read and
        /// overwrite each other's entry.
        /// </summary>
        public ICacheItem<TokenResponse> Token => _token ?? (_token = new MonkeyCacheItem<TokenResponse>(_barrel, "token"));

        public ICacheItem<ProfileDto> Profile => _profile ?? (_profile = new MonkeyCacheItem<ProfileDto>(_barrel, "profile"));

        public ICacheItem<IEnumerable<ServiceDto>> BuildingServices => _buildingServices ?? (_buildingServices = new MonkeyCacheItem<IEnumerable<ServiceDto>>(_barrel, "buildingServices"));

        public ICacheItem<IEnumerable<UserBaseDto>> CommunityTeam => _communityTeam ?? (_communityTeam = new MonkeyCacheItem<IEnumerable<UserBaseDto>>(_barrel, "communityTeam"));

        public ICacheItem<BuildingDto> MyBuilding => _myBuilding ?? (_myBuilding = new MonkeyCacheItem<BuildingDto>(_barrel, "myBuilding"));

        public ICacheItem<List<AppAttributeServices>> AppAttributeServices => _appAttributeServices ?? (_appAttributeServices = new MonkeyCacheItem<List<AppAttributeServices>>(_barrel, "appAttributeServices"));

        public ICacheItem<AppAttribute> AppAttribute => _appAttribute ?? (_appAttribute = new MonkeyCacheItem<AppAttribute>(_barrel, "appAttribute"));

        public ICacheItem<IEnumerable<EventDto>> Events => _events ?? (_events = new MonkeyCacheItem<IEnumerable<EventDto>>(_barrel, "events"));

        public ICacheItem<IEnumerable<FaqDto>> Faq => _faq ?? (_faq = new MonkeyCacheItem<IEnumerable<FaqDto>>(_barrel, "faq"));

        public ICacheItem<IEnumerable<PostDto>> Posts => _posts ?? (_posts = new MonkeyCacheItem<IEnumerable<PostDto>>(_barrel, "posts"));

        /// <summary>
        /// Clears the whole barrel, including any keys not wrapped here, not just these ten
        /// entries.
        /// </summary>
        public void EmptyAll()
        {
            _barrel.EmptyAll();
        }

        /// <summary>
        /// Removes only entries whose expiry has passed; for example, a token stored with a long
        /// expireIn stays.
        /// </summary>
        public void EmptyExpired()
        {
            _barrel.EmptyExpired();
        }
    }
}
