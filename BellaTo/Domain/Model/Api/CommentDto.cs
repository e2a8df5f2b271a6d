/*
 * A comment as the server sends it; ContentId names the commented content and Creator its author.
 */
using System;

namespace BellaTo.Domain.Model.Api
{
    public class CommentDto
    {
        public string Id { get; set; }
        public string ContentId { get; set; }
        public DateTimeOffset CreationDate { get; set; }
        public string Text { get; set; }
        public UserBaseDto Creator { get; set; }
    }
}
