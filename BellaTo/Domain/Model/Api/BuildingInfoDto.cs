/*
 * Holds free-text notes about a building, one string per topic, carried in
 * BuildingDto.BuildingInfo; an unset note is null.
 */
namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The building's notes per topic.
    /// </summary>
    public class BuildingInfoDto
    {
        public string Parking { get; set; }
        public string VehicleUnloading { get; set; }
        public string BuildingAccess { get; set; }
        public string GettingInto { get; set; }
        public string OutdoorForYoga { get; set; }
        public string GeneralNote { get; set; }
    }
}
