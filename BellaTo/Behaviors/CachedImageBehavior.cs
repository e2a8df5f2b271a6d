/*
 * Turns the linked label's text white once the attached cached image loads successfully. It
 * subscribes to the image's Success event on attach and unsubscribes on detach.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class CachedImageBehavior : Behavior<CachedImage>
    {
        public Label ImageName
        {
            get;
            set;
        }

        protected override void OnAttachedTo(CachedImage bindable)
        {
            bindable.Success += OnSuccess;
            base.OnAttachedTo(bindable);
        }

        private void OnSuccess(object sender, FFImageLoading.Forms.CachedImageEvents.SuccessEventArgs e)
        {
            // ImageName must be assigned before any load succeeds, because it is dereferenced here
            // without a check.
            this.ImageName.TextColor = Color.White;
        }

        protected override void OnDetachingFrom(CachedImage bindable)
        {
            bindable.Success -= OnSuccess;
            base.OnDetachingFrom(bindable);
        }
    }
}
