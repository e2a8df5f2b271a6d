using System;
using System.Threading.Tasks;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;

namespace BellaTo.Domain.Interactor
{
    /// <summary>
    /// Base for the interactors: GetResponse runs a repository call and wraps its result, or its
    /// error message, in a Response.
    /// </summary>
    public abstract class BaseInteractor
    {
        /// <summary>
        /// A BellaToException is rethrown, since the view models react to it by its type; any
        /// other error (a refused request, no connection) becomes the Response's ErrorMessage.
        /// </summary>
        protected async Task<Response<T>> GetResponse<T>(Func<Task<T>> getFunc)
        {
            try
            {
                return new Response<T>(await getFunc());
            }
            catch (BellaToException)
            {
                throw;
            }
            catch (Exception ex)
            {
                return new Response<T>(default(T), ex.Message);
            }
        }

        /// <summary>
        /// The single-building app has its building fixed in Config; otherwise it is the one the
        /// resident chose.
        /// </summary>
        protected string GetBuildingId()
        {
            return Config.AppType == AppTypeEnum.Single
                ? Config.BuildingId
                : Settings.BuildingId;
        }
    }
}
