namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A report of a post: a listed reason by its id, or a reason of the user's own words.
    /// </summary>
    public class ComplaintModel
    {
        public string ContentId { get; set; }
        public string ReasonId { get; set; }
        public string OtherReason { get; set; }
    }
}
