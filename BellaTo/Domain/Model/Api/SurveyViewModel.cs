namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A survey answer: the rating count, or a dismissal with IsDeleteNow.
    /// </summary>
    public class SurveyViewModel
    {
        public string Id { get; set; }
        public string BuildingId { get; set; }
        public string UserId { get; set; }
        public long Count { get; set; }
        public bool IsSurveySubmitted { get; set; }
        public bool IsDeleteNow { get; set; }
    }
}
