/*
 * A stored report of a content item, with a listed reason or free text.
 */
namespace BellaTo.Domain.Model.Api
{
    public class ComplaintDto
    {
        public string Id { get; set; }
        public string ContentId { get; set; }
        public string Reason { get; set; }
        public string OtherReason { get; set; }
    }
}
