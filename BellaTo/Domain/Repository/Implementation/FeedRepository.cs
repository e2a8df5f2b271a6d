/*
 * Fetches and changes feed posts, likes, comments and complaints through the API client inherited
 * from BaseRepository. Each method wraps its single API call in a lambda and hands it to an error
 * handler. The paged post and complaint lists use the base GetAndHandleEx. Every post-specific
 * call goes through GetAndHandleExOnFeed, which turns Refit ApiException status codes into the
 * exceptions callers catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using BellaTo.Domain.Api;
using BellaTo.Domain.Exceptions;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Exceptions;
using Refit;
using BellaTo.Data.Cache.DataStore;

namespace BellaTo.Domain.Repository.Implementation
{
    public class FeedRepository : BaseRepository, IFeedRepository
    {
        public FeedRepository(IBellaToApi api, IDataStore dataStore) : base(api, dataStore)
        {
        }

        /// <summary>
        /// skip and take page the list; buildingId is passed as given, null included.
        /// </summary>
        public async Task<IEnumerable<PostDto>> GetPosts(int skip, int take, string buildingId = null)
        {
            return await GetAndHandleEx(async () =>
            {
                return await _api.GetPosts(skip, take, buildingId);
            });
        }

        public async Task<PostDto> GetPost(string postId)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.GetPost(postId);
            });
        }

        public async Task<PostDto> DeletePost(string postId)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.DeletePost(postId);
            });
        }

        public async Task<PostDto> LikePost(string postId)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.LikePost(postId);
            });
        }

        public async Task<PostDto> UnlikePost(string postId)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.UnlikePost(postId);
            });
        }

        public async Task<IEnumerable<UserBaseDto>> GetLikedPeople(string postId, int skip, int take)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.GetLikedPeople(postId, skip, take);
            });
        }

        public async Task<CommentDto> CommentPost(CommentModel model)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.CommentPost(model);
            });
        }

        public async Task<IEnumerable<CommentDto>> GetComments(string postId, int skip, int take)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.GetComments(postId, skip, take);
            });
        }

        /// <summary>
        /// The image stream is sent as a multipart part named image; with no stream, the API
        /// receives null for that part.
        /// </summary>
        public async Task<PostDto> Post(string text = null, Stream image = null)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.Post(text, image != null ? new StreamPart(image, "image") : null);
            });
        }

        public async Task<ComplaintDto> ReportPost(ComplaintModel model)
        {
            return await GetAndHandleExOnFeed(async () =>
            {
                return await _api.ReportPost(model);
            });
        }

        public async Task<IEnumerable<ComplaintDto>> GetComplaints(int skip, int take)
        {
            return await GetAndHandleEx(async () =>
            {
                return await _api.GetComplaints(skip, take);
            });
        }

        /// <summary>
        /// Runs the call and maps an ApiException by its status. Exceptions of any other type pass
        /// through unchanged.
        /// </summary>
        protected async Task<T> GetAndHandleExOnFeed<T>(Func<Task<T>> getRemoteFunc)
        {
            try
            {
                return await getRemoteFunc.Invoke();
            }
            catch (ApiException ex)
            {
                // 400 and 409 carry an error body; its Description becomes the message, falling
                // back to the raw content when the body or its fields are missing.
                if (ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest)
                {
                    var err = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception(err?.Error?.Description ?? ex.Content);
                }

                // 403 awaits Logout(false) before reading the body, then throws
                // DeletedUserException with the Error string from an OtherErrorResponse body, or
                // with the raw content.
                if (ex.StatusCode == HttpStatusCode.Forbidden)
                {
                    await Logout(false);
                    var err = await ex.GetContentAsAsync<OtherErrorResponse>();
                    throw new DeletedUserException(err?.Error ?? ex.Content);
                }

                // 404 becomes PostNotFoundException with an empty message; the body is not read.
                if (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new PostNotFoundException(string.Empty);
                }

                // Any other status is rethrown to the caller.
                throw ex;
            }
        }
    }
}
