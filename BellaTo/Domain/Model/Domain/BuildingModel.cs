/*
 * Identifies a building by id and name, with an active flag.
 */
namespace BellaTo.Domain.Model.Domain
{
    public class BuildingModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
