/*
 * Groups the app's cached values: token, profile, building, services, FAQ, community team, events
 * and app attributes. Each is an ICacheItem with its own expiry. Two further calls clear every
 * item or only the expired ones.
 */
using System.Collections.Generic;
using BellaTo.Data.Cache.CacheItem;
using BellaTo.Domain;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;

namespace BellaTo.Data.Cache.DataStore
{
    public interface IDataStore
    {
        ICacheItem<TokenResponse> Token { get; }
        ICacheItem<ProfileDto> Profile { get; }
        ICacheItem<IEnumerable<ServiceDto>> BuildingServices { get; }
        ICacheItem<IEnumerable<FaqDto>> Faq { get; }
        ICacheItem<IEnumerable<UserBaseDto>> CommunityTeam { get; }
        ICacheItem<BuildingDto> MyBuilding { get; }
        ICacheItem<IEnumerable<EventDto>> Events { get; }
        ICacheItem<List<AppAttributeServices>> AppAttributeServices { get; }
        ICacheItem<AppAttribute> AppAttribute { get; }

        void EmptyAll();
        void EmptyExpired();
    }
}
