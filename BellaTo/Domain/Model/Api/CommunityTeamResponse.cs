/*
 * Server reply wrapping the community team members in its Data list.
 */
using System.Collections.Generic;

namespace BellaTo.Domain.Model.Api
{
    public class CommunityTeamResponse
    {
        public IEnumerable<UserBaseDto> Data { get; set; }
    }
}
