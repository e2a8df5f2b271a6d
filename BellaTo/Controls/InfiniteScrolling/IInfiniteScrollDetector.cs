/*
 * Decides, from the item currently shown, whether more items should load.
 */
namespace BellaTo.Controls.InfiniteScrolling
{
    public interface IInfiniteScrollDetector
    {
        bool ShouldLoadMore(object currentItem);
    }
}
