/*
 * Describes a person or entry listed in an app attribute's community team or amenities, with
 * profile fields and an image dictionary.
 */
using System.Collections.Generic;
using System.Linq;

namespace BellaTo.Domain.Model.Domain
{
    public class AppAttributeUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public object WorkPlace { get; set; }
        public object Gender { get; set; }
        public List<string> Roles { get; set; }
        public string Floor { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Starts as true on every new instance and changes only if a caller or serializer sets it.
        /// </summary>
        public bool IsComeFromCommunityTeams { get; set; } = true;


        public string Name { get; set; }
        public IDictionary<string, string> ImagePath { get; set; }

        /// <summary>
        /// Null when ImagePath is null; throws on an empty dictionary.
        /// </summary>
        public string ImageUrl => ImagePath?.Values?.Last();
    }
}
