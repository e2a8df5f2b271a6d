namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A building; an event carries only its Id and Name.
    /// </summary>
    public class BuildingDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public AddressDto Address { get; set; }
        public BuildingInfoDto BuildingInfo { get; set; }
        public MyBuildingTabDto MyBuildingTab { get; set; }
    }
}
