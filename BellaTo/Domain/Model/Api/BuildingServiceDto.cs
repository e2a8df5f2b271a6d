/*
 * One building link slot: its URI, send link and an active flag.
 */
namespace BellaTo.Domain.Model.Api
{
    public class BuildingServiceDto
    {
        public string Uri { get; set; }
        public string SendLink { get; set; }
        public bool IsActive { get; set; }
    }
}
