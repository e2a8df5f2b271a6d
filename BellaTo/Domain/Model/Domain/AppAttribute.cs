/*
 * Holds one configurable app item tied to a building and a category. It carries display and sort
 * settings, link, mail and document targets, and lists of community team members and amenities
 * with their counts.
 */
using BellaTo.Utils.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTo.Domain.Model.Domain
{
    public class AppAttribute
    {
        /// <summary>
        /// Maps keys to image URLs. ImageUrl takes whichever value is enumerated last, which
        /// follows the dictionary's own enumeration order, not key order.
        /// </summary>
        public IDictionary<string, string> ImagePath { get; set; }
        /// <summary>
        /// The counts are set on their own; nothing here keeps CommunityTeamCount equal to
        /// CommunityTeam.Count or AmenitiesCount equal to Amenities.Count.
        /// </summary>
        public int CommunityTeamCount { get; set; }
        public List<AppAttributeUser> CommunityTeam { get; set; }
        public int AmenitiesCount { get; set; }
        public List<AppAttributeUser> Amenities { get; set; }


        public string BuildingId { get; set; }
        public string CategoryId { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsShow { get; set; }
        public int SortOrder { get; set; }

        public string Note { get; set; }
        public bool IsShowNote { get; set; }
        public int Type { get; set; }
        public string Link { get; set; }
        public string AppLink { get; set; }
        public string AndroidLink { get; set; }
        public string IOSLink { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string DocumentPath { get; set; }
        public object DocumentFormat { get; set; }
        public object DocumentContentType { get; set; }
        public object ContentPageHtml { get; set; }

        public DocumentTypes DocumentType { get; set; }
        public object PreviewImage { get; set; }
        public object Document { get; set; }

        public string Id { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsDeleted { get; set; }
        public object DeleteDate { get; set; }

        /// <summary>
        /// Null when ImagePath is null; Last() throws InvalidOperationException when the dictionary
        /// is empty.
        /// </summary>
        public string ImageUrl => ImagePath?.Values?.Last();
    }
}
