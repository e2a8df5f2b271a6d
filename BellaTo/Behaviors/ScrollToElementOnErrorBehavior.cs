/*
 * Scrolls a ScrollView so that a chosen ImageEntry becomes visible when it shows an error.
 */
using System.ComponentModel;
using BellaTo.Controls;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class ScrollToElementOnErrorBehavior : Behavior<ImageEntry>
    {
        public ScrollView ScrollView { get; set; }
        public ImageEntry ScrollTo { get; set; }

        protected override void OnAttachedTo(ImageEntry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Label.PropertyChanged += OnErrorShown;
        }

        protected override void OnDetachingFrom(ImageEntry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Label.PropertyChanged -= OnErrorShown;
        }

        private async void OnErrorShown(object sender, PropertyChangedEventArgs e)
        {
            // This runs on any property change of the attached entry's Label, not only its text.
            // It scrolls only while the ScrollTo entry, which may differ from the attached one,
            // has non-empty ErrorText.
            if (ScrollTo != null && !string.IsNullOrEmpty(ScrollTo.ErrorText))
            {
                await ScrollView.ScrollToAsync(ScrollTo, ScrollToPosition.MakeVisible, true);
            }
        }
    }
}
