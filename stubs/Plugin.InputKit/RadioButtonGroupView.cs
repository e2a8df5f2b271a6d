// Stands in for Plugin.InputKit's RadioButtonGroupView: a StackLayout of radio buttons with one checked, at SelectedIndex.
using System.Linq;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadioButtonGroupView), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Check((int)n));

        /// <summary>The index among the group's radio buttons (hidden ones count); -1 when none is checked.</summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        RadioButton[] Buttons => Children.OfType<RadioButton>().ToArray();

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton button)
            {
                button.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(RadioButton.IsChecked) && button.IsChecked)
                        SelectedIndex = System.Array.IndexOf(Buttons, button);
                };
                Check(SelectedIndex);
            }
        }

        void Check(int index)
        {
            var buttons = Buttons;
            for (var i = 0; i < buttons.Length; i++) buttons[i].IsChecked = i == index;
        }
    }
}
