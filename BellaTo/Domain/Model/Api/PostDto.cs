/*
 * A post as the server sends it, with its image sizes, counts held in a domain PostCount, and
 * whether the user likes it.
 */
using System;
using BellaTo.Domain.Model.Domain;

namespace BellaTo.Domain.Model.Api
{
    public class PostDto
    {
        public string Id { get; set; }
        public UserBaseDto Creator { get; set; }
        public DateTimeOffset CreationDate { get; set; }
        public string Text { get; set; }
        public ImagePathDto ImagePath { get; set; }
        public PostCount Counts { get; set; }
        public bool IsLiked { get; set; }
    }
}
