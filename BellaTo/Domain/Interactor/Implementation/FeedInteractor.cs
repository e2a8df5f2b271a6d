/*
 * Passes feed, like, comment and complaint requests to the feed repository and maps each DTO it
 * returns to a domain model through AutoMapper. Every public method except ChangeLike does its
 * work inside BaseInteractor's GetResponse, which builds the Response that callers receive.
 * ChangeLike chooses between LikePost and UnlikePost using the post's IsLiked flag. Methods that
 * return lists check for null before mapping, while single-item methods map whatever the
 * repository returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class FeedInteractor : BaseInteractor, IFeedInteractor
     {
        private readonly IMapper _mapper;
        private readonly IDataStore _dataStore;
        private readonly IFeedRepository _feedsRepository;

        public FeedInteractor(IFeedRepository feedsRepository, IDataStore dataStore, IMapper mapper)
        {
            _mapper = mapper;
            _dataStore = dataStore;
            _feedsRepository = feedsRepository;
        }

        /// <summary>
        /// skip and take page the feed, fifteen items by default; an instructor, who has no
        /// building of their own, gets the feed of every building.
        /// </summary>
        public async Task<Response<IEnumerable<Post>>> GetPosts(bool isInstructor, int skip = 0, int take = 15)
        {
            return await GetResponse(async () =>
            {
                // The repository takes skip before take. The building argument is null only when
                // isInstructor is true; otherwise GetBuildingId from BaseInteractor limits the
                // page to the user's building.
                var posts = await _feedsRepository.GetPosts(skip, take, isInstructor ? null : GetBuildingId());

                // A null list is returned as is instead of being mapped. A non-null list is mapped
                // item by item, so fifteen PostDto items become fifteen Post items.
                return posts == null ? null : _mapper.Map<IEnumerable<Post>>(posts);
            });
        }

        public async Task<Response<Post>> GetPost(string postId)
        {
            return await GetResponse(async () =>
            {
                var post = await _feedsRepository.GetPost(postId);

                // Unlike the list methods, this one has no null check before mapping.
                return _mapper.Map<Post>(post);
            });
        }

        public async Task<Response<Post>> DeletePost(string postId)
        {
            return await GetResponse(async () =>
            {
                var post = await _feedsRepository.DeletePost(postId);

                return _mapper.Map<Post>(post);
            });
        }

        /// <summary>
        /// IsLiked is read as the state the caller wants: true sends a like, false sends an unlike,
        /// so the caller must set it before calling.
        /// </summary>
        public Task<Response<Post>> ChangeLike(Post post)
        {
            // Besides IsLiked, only post.Id is read. Each branch goes through its own GetResponse
            // wrapper in LikePost or UnlikePost.
            if (post.IsLiked)
                return LikePost(post.Id);

            return UnlikePost(post.Id);
        }

        public async Task<Response<Post>> LikePost(string postId)
        {
            return await GetResponse(async () =>
            {
                // The repository returns the post after the like, and that result is mapped back.
                // The caller's Post object is not changed here.
                var post = await _feedsRepository.LikePost(postId);

                return _mapper.Map<Post>(post);
            });
        }

        public async Task<Response<Post>> UnlikePost(string postId)
        {
            return await GetResponse(async () =>
            {
                var post = await _feedsRepository.UnlikePost(postId);

                return _mapper.Map<Post>(post);
            });
        }

        public async Task<Response<IEnumerable<UserBase>>> GetLikedPeople(string postId, int skip, int take)
        {
            return await GetResponse(async () =>
            {
                // Here skip and take have no defaults, unlike GetPosts, and are passed on as
                // given.
                var people = await _feedsRepository.GetLikedPeople(postId, skip, take);

                return people == null ? null : _mapper.Map<IEnumerable<UserBase>>(people);
            });
        }

        public async Task<Response<Comment>> CommentPost(CommentModel model)
        {
            return await GetResponse(async () =>
            {
                // The CommentModel goes to the repository without mapping; only the returned
                // comment is mapped to a Comment.
                var comment = await _feedsRepository.CommentPost(model);

                return _mapper.Map<Comment>(comment);
            });
        }

        public async Task<Response<IEnumerable<Comment>>> GetComments(string postId, int skip, int take)
        {
            return await GetResponse(async () =>
            {
                var comments = await _feedsRepository.GetComments(postId, skip, take);

                return comments == null ? null : _mapper.Map<IEnumerable<Comment>>(comments);
            });
        }

        /// <summary>
        /// Both text and image are optional and passed on as given; a post with neither is not
        /// rejected here.
        /// </summary>
        public async Task<Response<Post>> Post(string text = null, Stream image = null)
        {
            return await GetResponse(async () =>
            {
                // The image stream is passed straight through, and this method neither reads nor
                // disposes it.
                var post = await _feedsRepository.Post(text, image);

                return _mapper.Map<Post>(post);
            });
        }

        public async Task<Response<Complaint>> ReportPost(ComplaintModel model)
        {
            return await GetResponse(async () =>
            {
                // As in CommentPost, the complaint model is passed on unmapped, and only the
                // repository's result is mapped.
                var complaint = await _feedsRepository.ReportPost(model);

                return _mapper.Map<Complaint>(complaint);
            });
        }

        public async Task<Response<IEnumerable<Complaint>>> GetComplaints(int skip, int take)
        {
            return await GetResponse(async () =>
            {
                // Complaints are paged with skip and take alone, and no building id is passed,
                // unlike GetPosts.
                var complaints = await _feedsRepository.GetComplaints(skip, take);

                return complaints == null ? null : _mapper.Map<IEnumerable<Complaint>>(complaints);
            });
        }
    }
}
