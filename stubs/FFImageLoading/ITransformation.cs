// Stands in for FFImageLoading's ITransformation: what CachedImage.Transformations holds (applying it to pixels is the renderer's).
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
