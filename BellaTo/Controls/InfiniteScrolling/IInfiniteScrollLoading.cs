/*
 * Reports whether more items are loading, with an event for it.
 */
using System;

namespace BellaTo.Controls.InfiniteScrolling
{
    public interface IInfiniteScrollLoading
	{
        bool IsLoadingMore { get; }
        event EventHandler<LoadingMoreEventArgs> LoadingMore;
    }
}
