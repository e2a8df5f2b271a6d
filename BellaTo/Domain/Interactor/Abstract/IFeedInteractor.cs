/*
 * Declares the feed contract: paged posts, posting with optional text and image, liking,
 * commenting, reporting, and paged lists of likers, comments and complaint reasons.
 */
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IFeedInteractor
	{
		Task<Response<IEnumerable<Post>>> GetPosts(bool isInstructor, int skip = 0, int take = 15);
		Task<Response<Post>> Post(string text = null, Stream image = null);
		Task<Response<Post>> GetPost(string postId);
		Task<Response<Post>> DeletePost(string postId);
		/// <summary>
		/// Takes the whole Post rather than an id, unlike the other single-post calls.
		/// </summary>
		Task<Response<Post>> ChangeLike(Post post);
		Task<Response<Comment>> CommentPost(CommentModel model);
		Task<Response<Complaint>> ReportPost(ComplaintModel model);
		Task<Response<IEnumerable<UserBase>>> GetLikedPeople(string postId, int skip, int take);
		Task<Response<IEnumerable<Comment>>> GetComments(string postId, int skip, int take);
		Task<Response<IEnumerable<Complaint>>> GetComplaints(int skip, int take);
	}
}
