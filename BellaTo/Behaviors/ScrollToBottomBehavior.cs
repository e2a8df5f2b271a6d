/*
 * Scrolls a ListView to newly added users whenever its ItemsSource changes. The property-change
 * handler first takes a one-time baseline of the item count and keys. OnItemsSourceChanged then
 * compares the new count with the old one. It calls ScrollIntoView before it updates the stored
 * count and keys, so ScrollIntoView still sees the previous state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BellaTo.Domain;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class ScrollToBottomBehavior : Behavior<ListView>
    {
        int oldCount;
        List<UserBase> list;
        /// <summary>
        /// Keys of the previous items: the Id, or the FullName when the Id is null.
        /// </summary>
        List<string> oldList;
        bool bindingContextSet = false;
        bool baselineCaptured = false;
        /// <summary>
        /// This list is the one read and scrolled; it is set separately from the ListView the
        /// behavior is attached to.
        /// </summary>
        public ListView ListView { get; set; }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += Bindable_PropertyChanged;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.PropertyChanged -= Bindable_PropertyChanged;
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
        }

        private void Bindable_BindingContextChanged(object sender, System.EventArgs e)
        {
            bindingContextSet = true;
        }

        private void Bindable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ListView.ItemsSource))
            {

                // The baseline is taken only once, after the binding context is set and the list
                // is not empty. Because oldCount then equals the new count, that first load never
                // scrolls.
                if (!baselineCaptured)
                {
                    list = new List<UserBase>(ListView.ItemsSource as IEnumerable<UserBase>);
                    if (bindingContextSet && list.Count > 0)
                    {
                        baselineCaptured = true;
                        oldCount = list.Count;
                        oldList = list.Select(a => a.Id).ToList();
                    }
                }
                OnItemsSourceChanged();
            }
        }
        void OnItemsSourceChanged()
        {
            list = new List<UserBase>(ListView.ItemsSource as IEnumerable<UserBase>);

            // Example: 3 items before and 4 now, with the binding context set, leads to a scroll;
            // an equal or smaller count only refreshes the stored state.
            if (list.Count > 0 && list.Count > oldCount && bindingContextSet)
            {
                ScrollIntoView(list.Count);

            }
            oldCount = list.Count;
            oldList = new List<string>();
            foreach (var element in list ?? Enumerable.Empty<UserBase>())
            {
                if (element.Id == null)
                {
                    oldList.Add(element.FullName);
                }
                else
                {
                    oldList.Add(element.Id);
                }
            }
        }
        private void ScrollIntoView(int count)
        {
            UserBase target = list[count - 1];
            // With exactly one new item, find the first item whose key is unseen, using the same
            // kind of key as the last item. Scroll only if that item is the last one, so an item
            // inserted in the middle causes no scroll.
            if (count - oldCount == 1)
            {
                UserBase firstNewItem = new UserBase(); 
                if (target.Id == null)
                {
                     firstNewItem = list.FirstOrDefault(i => !oldList.Contains(i.FullName) && i.Id == null);
                }
                else
                {
                    firstNewItem = list.FirstOrDefault(i => !oldList.Contains(i.Id) && i.Id != null);
                }
                if (target == firstNewItem)
				{
                    ListView.ScrollTo(firstNewItem, ScrollToPosition.End, true);
                }
            }
            else
            {
                // Two or more new items: scroll straight to the last one.
                ListView.ScrollTo(target, ScrollToPosition.End, true);
            }
        }
    }
}
