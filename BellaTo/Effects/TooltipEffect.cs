/*
 * Keeps tooltip settings on any bindable object as attached properties, each with a static Get/Set
 * pair for code and XAML. Only HasTooltip has a change handler, so setting text, colours or
 * position alone changes nothing in the view's Effects.
 */
using System.Linq;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Effects
{
    /// <summary>
    /// Tooltip settings attached to a view; HasTooltip adds or removes the platform tooltip effect,
    /// which reads the others.
    /// </summary>
    public static class TooltipEffect
    {
        /// <summary>
        /// Defaults to false, so a view has no tooltip effect until this is set to true. The
        /// handler runs only when the stored value actually changes.
        /// </summary>
        public static readonly BindableProperty HasTooltipProperty =
            BindableProperty.CreateAttached("HasTooltip", typeof(bool), typeof(TooltipEffect), false, propertyChanged: OnHasTooltipChanged);
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached("Text", typeof(string), typeof(TooltipEffect), string.Empty);
        /// <summary>
        /// Color.Default marks that no colour was chosen.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(TooltipEffect), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(TooltipEffect), Color.Default);
        /// <summary>
        /// Without a value, the tooltip is placed at Bottom.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached("Position", typeof(TooltipPosition), typeof(TooltipEffect), TooltipPosition.Bottom);

        /// <summary>
        /// On a view where the property was never set, these getters return the default given
        /// above.
        /// </summary>
        public static bool GetHasTooltip(BindableObject view) => (bool)view.GetValue(HasTooltipProperty);
        public static void SetHasTooltip(BindableObject view, bool value) => view.SetValue(HasTooltipProperty, value);
        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);
        public static void SetText(BindableObject view, string value) => view.SetValue(TextProperty, value);
        public static Color GetTextColor(BindableObject view) => (Color)view.GetValue(TextColorProperty);
        public static void SetTextColor(BindableObject view, Color value) => view.SetValue(TextColorProperty, value);
        public static Color GetBackgroundColor(BindableObject view) => (Color)view.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject view, Color value) => view.SetValue(BackgroundColorProperty, value);
        public static TooltipPosition GetPosition(BindableObject view) => (TooltipPosition)view.GetValue(PositionProperty);
        public static void SetPosition(BindableObject view, TooltipPosition value) => view.SetValue(PositionProperty, value);

        static void OnHasTooltipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A BindableObject that is not a View has no Effects list, so nothing happens on it.
            if (!(bindable is View view))
                return;
            // This checks for an effect already in the list, for example one declared in XAML, so
            // that a second one is never added. Only the first one found is removed.
            var effect = view.Effects.OfType<ControlTooltipEffect>().FirstOrDefault();
            // Going from false to true on a view with no effect adds one. Going from true to false
            // removes the effect that was found. Every other case leaves Effects unchanged.
            if ((bool)newValue && effect == null)
                view.Effects.Add(new ControlTooltipEffect());
            else if (!(bool)newValue && effect != null)
                view.Effects.Remove(effect);
        }
    }
}
