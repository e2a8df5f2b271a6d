/*
 * Event data carrying one read-only flag that says whether more items are being loaded.
 */
using System;
namespace BellaTo.Controls.InfiniteScrolling
{
    public class LoadingMoreEventArgs : EventArgs
    {
        public LoadingMoreEventArgs(bool isLoadingMore)
        {
            IsLoadingMore = isLoadingMore;
        }

        public bool IsLoadingMore { get; }
    }
}
