/*
 * Switches its displayed content among a list of StateCondition views based on a bindable State
 * value. A change to State runs ChooseStateProperty, which looks for a condition whose State has
 * the same string form as the new value. It then fades out the current content and fades in the
 * matched condition's view. Because values are compared with ToString, an enum value and a string
 * holding its name match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BellaTo.Controls.StateManager
{
    [ContentProperty("Conditions")]
    public class StateContainer : ContentView
    {
        public static readonly BindableProperty StateProperty =
            BindableProperty.Create("State", typeof(object), typeof(StateContainer), null, BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) => StateChanged(bindable, oldValue, newValue));

        public static void Init()
        {
        }

        /// <summary>
        /// Because this is async void, the State setter returns before the fade animations finish.
        /// </summary>
        static async void StateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = bindable as StateContainer;

            if (element != null)
            {
                await element.ChooseStateProperty(newValue);
            }
        }

        public object State
        {
            get { return GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public List<StateCondition> Conditions { get; set; } = new List<StateCondition>();

        async Task ChooseStateProperty(object newValue)
        {
            // A null new value returns early and leaves the current content shown.
            if ((Conditions == null) && (Conditions?.Count == 0) || newValue == null)
            {
                return;
            }

            try
            {
                // The loop returns after the first match, so only that condition is used. If
                // nothing matches, the content stays unchanged.
                foreach (var condition in Conditions.Where(stateCondition => stateCondition.State != null && stateCondition.State.ToString().Equals(newValue.ToString())))
                {
                    if (this.Content != null)
                    {
                        await this.Content.FadeTo(0, 100);
                        this.Content.IsVisible = false;
                        await Task.Delay(30);
                    }

                    // Opacity is set to 0 first so the new view fades in from invisible over 250
                    // ms.
                    condition.Content.Opacity = 0;
                    this.Content = condition.Content;
                    this.Content.IsVisible = true;
                    await this.Content.FadeTo(1, 250);

                    return;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
