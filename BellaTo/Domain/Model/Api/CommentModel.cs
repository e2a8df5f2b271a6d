namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A new comment on a post.
    /// </summary>
    public class CommentModel
    {
        public string ContentId { get; set; }
        public string Text { get; set; }
    }
}
