using System.Threading.Tasks;

namespace BellaTo.Controls.InfiniteScrolling
{
    /// <summary>
    /// CanLoadMore should be checked before LoadMoreAsync is called.
    /// </summary>
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }
        /// <summary>
        /// Implement here the code to load
        /// </summary>
        Task LoadMoreAsync();
    }
}
