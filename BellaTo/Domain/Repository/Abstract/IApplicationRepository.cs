/*
 * App-wide data: feedback, services, FAQ, community team and buildings. GetServices and
 * GetCommunityTeam take a force flag that defaults to false, while GetFaq and GetBuildings take
 * none.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IApplicationRepository
    {
        Task<bool> SendFeedback(string feedback);

        Task<IEnumerable<ServiceDto>> GetServices(bool force = false);

        Task<IEnumerable<FaqDto>> GetFaq();

        Task<IEnumerable<UserBaseDto>> GetCommunityTeam(bool force = false);

        Task<IEnumerable<BuildingModelDto>> GetBuildings();
    }
}
