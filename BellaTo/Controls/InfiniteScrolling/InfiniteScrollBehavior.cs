/*
 * Attached to a list view, watches which items appear and asks the list's items source to load its
 * next page when the trigger item shows. When ItemsSource is replaced, the old source's loading
 * event is dropped in PropertyChanging and the new one is picked up in PropertyChanged, so the
 * published loading flag follows the current source. No load starts while one is reported as
 * running or while the source says there is nothing more.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Xamarin.Forms;

namespace BellaTo.Controls.InfiniteScrolling
{
    /// <summary>
    /// Loads the next page of a list view's items when its last item appears, through the items
    /// source's IInfiniteScrollLoader (an IInfiniteScrollDetector source decides itself which item
    /// triggers it). IsLoadingMore follows the source's IInfiniteScrollLoading and is pushed to
    /// the view model (one way to source).
    /// </summary>
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        /// <summary>
        /// One way to source: the behavior writes this flag into the bound view-model property and
        /// never reads it back.
        /// </summary>
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false, BindingMode.OneWayToSource);

        private ListView _listView;
        /// <summary>
        /// The source whose LoadingMore event is subscribed; it is kept so that the same instance
        /// can be unsubscribed after the list has moved on.
        /// </summary>
        private IInfiniteScrollLoading _loading;

        public bool IsLoadingMore
        {
            get => (bool)GetValue(IsLoadingMoreProperty);
            private set => SetValue(IsLoadingMoreProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            _listView = bindable;
            // Behaviors get no binding context of their own, so the list view's is followed.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.PropertyChanging += OnListViewPropertyChanging;
            bindable.PropertyChanged += OnListViewPropertyChanged;
            bindable.ItemAppearing += OnItemAppearing;
            SubscribeToItemsSource();
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            UnsubscribeFromItemsSource();
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.PropertyChanging -= OnListViewPropertyChanging;
            bindable.PropertyChanged -= OnListViewPropertyChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            _listView = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _listView.BindingContext;
        }

        private void OnListViewPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            // Runs before the new source is set, so the old handler is gone before
            // OnListViewPropertyChanged subscribes to the replacement.
            if (e.PropertyName == ListView.ItemsSourceProperty.PropertyName)
                UnsubscribeFromItemsSource();
        }

        private void OnListViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ListView.ItemsSourceProperty.PropertyName)
                SubscribeToItemsSource();
        }

        private void SubscribeToItemsSource()
        {
            _loading = _listView?.ItemsSource as IInfiniteScrollLoading;
            if (_loading != null)
                _loading.LoadingMore += OnLoadingMore;
            // A source without loading state resets the flag to false; one with state starts from
            // it, so a swap during a load shows as loading.
            IsLoadingMore = _loading?.IsLoadingMore ?? false;
        }

        private void UnsubscribeFromItemsSource()
        {
            if (_loading != null)
                _loading.LoadingMore -= OnLoadingMore;
            _loading = null;
        }

        private void OnLoadingMore(object sender, LoadingMoreEventArgs e)
        {
            IsLoadingMore = e.IsLoadingMore;
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var source = _listView?.ItemsSource;
            // Items that appear while IsLoadingMore is true are ignored, so scrolling during a
            // reported load starts no second request.
            if (IsLoadingMore || !(source is IInfiniteScrollLoader loader) || !loader.CanLoadMore)
                return;

            if (ShouldLoadMore(source, e.Item))
                await loader.LoadMoreAsync();
        }

        private static bool ShouldLoadMore(IEnumerable source, object item)
        {
            if (source is IInfiniteScrollDetector detector)
                return detector.ShouldLoadMore(item);

            // Without a detector, only a non-empty IList whose last element equals the appearing
            // item triggers loading.
            return source is IList list && list.Count > 0 && Equals(list[list.Count - 1], item);
        }
    }
}
