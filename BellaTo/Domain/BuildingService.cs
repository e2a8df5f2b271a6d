/*
 * One building link: a target Uri, a SendLink and an active flag.
 */
namespace BellaTo.Domain
{
    public class BuildingService
    {
        public string Uri { get; set; }

        public string SendLink { get; set; }

        public bool IsActive { get; set; }
    }
}
