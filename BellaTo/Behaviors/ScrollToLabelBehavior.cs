/*
 * Scrolls a ScrollView to show a target Label whenever any property of the attached Label changes.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class ScrollToLabelBehavior : Behavior<Label>
    {
        public ScrollView ScrollView { get; set; }
        public Label ScrollTo { get; set; }

        protected override void OnAttachedTo(Label bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += OnErrorShown;
        }

        protected override void OnDetachingFrom(Label bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.PropertyChanged -= OnErrorShown;
        }

        private async void OnErrorShown(object sender, PropertyChangedEventArgs e)
        {
            if(ScrollTo != null)
            {
                // A null Text gives a null length, which compares as false, so only a label with
                // text causes a scroll.
                if(ScrollTo.Text?.Length > 0)
                {
                    await ScrollView.ScrollToAsync(ScrollTo, ScrollToPosition.MakeVisible, true);
                }
            }
        }
    }
}
