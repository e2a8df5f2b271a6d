/*
 * Mirrors the JSON of a place-details response as nested classes, with RootObject at the top
 * holding a status and one Result. Property names are lower-case with underscores, so a default
 * serializer can match the JSON keys without attributes. Geometry gives the place's point and a
 * viewport bounded by a northeast and a southwest corner.
 */
using System.Collections.Generic;

namespace BellaTo.Domain.Model.Domain
{
    public class PlacesModel
    {
        public class AddressComponent
        {
            public string long_name { get; set; }
            public string short_name { get; set; }
            public List<string> types { get; set; }
        }

        public class Location
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Northeast
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        public class Southwest
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        /// <summary>
        /// A viewport is the rectangle spanned by its two corners, each given as a latitude and a
        /// longitude.
        /// </summary>
        public class Viewport
        {
            public Northeast northeast { get; set; }
            public Southwest southwest { get; set; }
        }

        public class Geometry
        {
            public Location location { get; set; }
            public Viewport viewport { get; set; }
        }

        public class PlusCode
        {
            public string compound_code { get; set; }
            public string global_code { get; set; }
        }

        public class Result
        {
            public List<AddressComponent> address_components { get; set; }
            public string adr_address { get; set; }
            public string formatted_address { get; set; }
            public Geometry geometry { get; set; }
            public string icon { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public string place_id { get; set; }
            public PlusCode plus_code { get; set; }
            public string reference { get; set; }
            public string scope { get; set; }
            public List<string> types { get; set; }
            public string url { get; set; }
            public int utc_offset { get; set; }
            public string vicinity { get; set; }
        }

        public class RootObject
        {
            /// <summary>
            /// Elements are untyped objects, so each attribution arrives as whatever the serializer
            /// builds for an unknown JSON value.
            /// </summary>
            public List<object> html_attributions { get; set; }
            public Result result { get; set; }
            /// <summary>
            /// The status string is kept as received; nothing here checks it before result is read.
            /// </summary>
            public string status { get; set; }
        }
    }
}
