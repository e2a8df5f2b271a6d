/*
 * Plain record of building details, each a single unvalidated string; Address too is one string
 * rather than the structured Address type.
 */
namespace BellaTo.Domain
{
    public class BuildingInfo
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public string Parking { get; set; }

        public string VehicleUnloading { get; set; }

        public string BuildingAccess { get; set; }

        public string GettingInto { get; set; }

        public string OutdoorYoga { get; set; }

        public string GeneralNotes { get; set; }
    }
}
