using BellaTo.Domain.Model.Domain;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Google Places details reply, its result read into the PlacesModel classes.
    /// </summary>
    public class GooglePlace
    {
        public string Status { get; set; }
        public PlacesModel.Result Result { get; set; }
    }
}
