/*
 * Concierge entry holding a display name, an image path and a target Uri.
 */
namespace BellaTo.Domain
{
    public class ConciergeService
    {
        public string ImagePath { get; set; }

        public string Uri { get; set; }

        public string Name { get; set; }
    }
}
