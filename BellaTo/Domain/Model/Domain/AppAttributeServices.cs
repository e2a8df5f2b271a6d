/*
 * Groups a building's app attributes into one named, sortable service entry with its own image,
 * link and active flag, plus id, creation and soft-delete fields.
 */
using System;
using System.Collections.Generic;

namespace BellaTo.Domain.Model.Domain
{
    public class AppAttributeServices
    {
        public string Uri { get; set; }
        public string SendLink { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Stored as a plain URL, unlike AppAttribute, which derives ImageUrl from an image
        /// dictionary.
        /// </summary>
        public string ImageUrl { get; set; }
        public List<AppAttribute> AppAttributes { get; set; }

        public string BuildingId { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsShow { get; set; }
        public int SortOrder { get; set; }

        public string Id { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsDeleted { get; set; }
        public object DeleteDate { get; set; }
    }
}
