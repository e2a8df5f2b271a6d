using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BellaTo.Controls.InfiniteScrolling
{
    /// <summary>
    /// A list that fetches its next page through OnLoadMore and appends it. OnCanLoadMore tells
    /// whether there is more to fetch (no predicate means there is).
    /// </summary>
    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader, IInfiniteScrollLoading
    {
        private bool _isLoadingMore;

        public InfiniteScrollCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public bool CanLoadMore => OnCanLoadMore?.Invoke() ?? true;

        public bool IsLoadingMore
        {
            get => _isLoadingMore;
            private set
            {
                if (_isLoadingMore == value)
                    return;

                _isLoadingMore = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoadingMore)));
                LoadingMore?.Invoke(this, new LoadingMoreEventArgs(value));
            }
        }

        public event EventHandler<LoadingMoreEventArgs> LoadingMore;

        /// <summary>
        /// Fetches the next page and appends its items; a null page adds nothing.
        /// </summary>
        public async Task LoadMoreAsync()
        {
            IsLoadingMore = true;
            try
            {
                var items = OnLoadMore == null ? null : await OnLoadMore();
                if (items != null)
                {
                    foreach (var item in items)
                        Add(item);
                }
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
    }
}
