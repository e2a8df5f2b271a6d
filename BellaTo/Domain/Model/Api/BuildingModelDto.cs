namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A building of the group, as the building list names it.
    /// </summary>
    public class BuildingModelDto
    {
        public string BuildingId { get; set; }
        public string BuildingName { get; set; }
    }
}
