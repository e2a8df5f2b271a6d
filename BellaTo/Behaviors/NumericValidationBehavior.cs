/*
 * Keeps the inner Entry of an ImageEntry to digits only, by handling its TextChanged event while
 * the behavior is attached.
 */
using System.Linq;
using BellaTo.Controls;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class NumericValidationBehavior : Behavior<ImageEntry>
    {
        protected override void OnAttachedTo(ImageEntry bindable)
        {
            bindable.Entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(ImageEntry bindable)
        {
            bindable.Entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            if (string.IsNullOrWhiteSpace(args.NewTextValue))
                return;

            // If any character is not a digit, only the last character is cut, so typing 12a gives
            // 12. Setting Text raises TextChanged again, so the shortened text is checked once
            // more.
            bool isValid = args.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
            ((Entry)sender).Text = isValid ? args.NewTextValue : args.NewTextValue.Remove(args.NewTextValue.Length - 1);
        }
    }
}
