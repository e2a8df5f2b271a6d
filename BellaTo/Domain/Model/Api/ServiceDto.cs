namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A concierge service of the building.
    /// </summary>
    public class ServiceDto
    {
        public string Name { get; set; }
        public string Uri { get; set; }
        public ImagePathDto ImagePath { get; set; }
    }
}
