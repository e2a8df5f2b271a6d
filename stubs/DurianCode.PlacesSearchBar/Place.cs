// Stands in for DurianCode.PlacesSearchBar's Place: a picked place, with the raw JSON of its details.
namespace DurianCode.PlacesSearchBar
{
    public class Place
    {
        /// <summary>The place details reply as received, e.g. {"result":{"formatted_address":...}}.</summary>
        public string Raw { get; set; }
    }
}
