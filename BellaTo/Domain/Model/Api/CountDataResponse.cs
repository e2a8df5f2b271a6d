using System.Collections.Generic;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// One page of a list, with the count of all its items.
    /// </summary>
    public class CountDataResponse<T>
    {
        public long Count { get; set; }
        public IEnumerable<T> Data { get; set; }
    }
}
