/*
 * Holds one feed post. Counts and IsLiked notify bound views through SetProperty, so like and
 * comment totals can change in place, while creator, text, image and date are plain properties.
 */
using BellaTo.Utils;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;

namespace BellaTo.Domain.Model.Domain
{
    public class Post : BindableBase
    {
        public string Id { get; set; }
        public UserBase Creator { get; set; }
        public DateTimeOffset CreationDate { get; set; }
        public string Text { get; set; }
        public string ImagePath { get; set; }

        private PostCount _counts;
        /// <summary>
        /// Replacing Counts raises a change for Counts itself; edits inside PostCount raise their
        /// own notifications.
        /// </summary>
        public PostCount Counts
        {
            get { return _counts; }
            set { SetProperty(ref _counts, value); }
        }

        private bool _isLiked;
        public bool IsLiked
        {
            get { return _isLiked; }
            set { SetProperty(ref _isLiked, value); }
        }
    }

    /// <summary>
    /// Like and comment totals, each raising a change notification when set.
    /// </summary>
    public class PostCount : BindableBase
    {
        private long _likes;
        public long Likes
        {
            get { return _likes; }
            set { SetProperty(ref _likes, value); }
        }

        private long _comments;
        public long Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }
    }
}
