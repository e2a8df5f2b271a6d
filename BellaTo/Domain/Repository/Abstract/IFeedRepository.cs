/*
 * Feed operations: paged posts, creating, reading and deleting a post, liking and unliking,
 * commenting, reporting, and paged lists of likers, comments and complaints.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IFeedRepository
    {
        /// <summary>
        /// buildingId is optional and defaults to null.
        /// </summary>
        Task<IEnumerable<PostDto>> GetPosts(int skip, int take, string buildingId = null);

        /// <summary>
        /// Text and image are both optional, so a post can carry either one or both.
        /// </summary>
        Task<PostDto> Post(string text = null, Stream image = null);

        Task<PostDto> GetPost(string postId);

        Task<PostDto> DeletePost(string postId);

        Task<PostDto> LikePost(string postId);

        Task<PostDto> UnlikePost(string postId);

        Task<CommentDto> CommentPost(CommentModel model);

        Task<ComplaintDto> ReportPost(ComplaintModel model);

        Task<IEnumerable<UserBaseDto>> GetLikedPeople(string postId, int skip, int take);

        Task<IEnumerable<CommentDto>> GetComments(string postId, int skip, int take);

        Task<IEnumerable<ComplaintDto>> GetComplaints(int skip, int take);
    }
}
