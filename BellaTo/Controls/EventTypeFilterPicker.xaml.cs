/*
 * A three-option filter bar for Xamarin.Forms that shows All, Appointments and Events choices and
 * reports which one was tapped. Each color and count is a bindable property whose static change
 * callback writes the new value straight onto a named element built by InitializeComponent. The
 * tap handlers only set EventTypeFilter, which has no callback and binds two-way, so the choice
 * flows back to the bound source. Nothing in this class changes any color when the filter changes;
 * colors change only when their own properties are set.
 */
using System;
using System.Linq;
using BellaTo.Utils.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventTypeFilterPicker : StackLayout
    {
        /// <summary>
        /// Background and text colors default to Black. A change callback runs only when the stored
        /// value actually changes, so setting Black while the default is still in place leaves the
        /// XAML-declared color on the element.
        /// </summary>
        public static readonly BindableProperty AllFilterBackgroundColorProperty = BindableProperty.Create(
            propertyName: "AllFilterBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AllFilterBackgroundColorPropertyChanged);

        /// <summary>
        /// Drives only the text color of the All label. The background of its container is handled
        /// by the property above.
        /// </summary>
        public static readonly BindableProperty AllFilterTextColorProperty = BindableProperty.Create(
            propertyName: "AllFilterTextColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AllFilterTextColorPropertyChanged);

        /// <summary>
        /// Counts default to 0, so setting 0 first raises no callback and the label keeps its XAML
        /// text until a different number arrives.
        /// </summary>
        public static readonly BindableProperty AllFilterEventCountProperty = BindableProperty.Create(
            propertyName: "AllFilterEventCount",
            returnType: typeof(int),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AllFilterEventCountPropertyChanged);

        public static readonly BindableProperty AppointmentsFilterBackgroundColorProperty = BindableProperty.Create(
            propertyName: "AppointmentsFilterBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AppointmentsFilterBackgroundColorPropertyChanged);

        public static readonly BindableProperty AppointmentsFilterTextColorProperty = BindableProperty.Create(
            propertyName: "AppointmentsFilterTextColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AppointmentsFilterTextColorPropertyChanged);

        /// <summary>
        /// Same pattern as the All count, but it rewrites the Appointments label.
        /// </summary>
        public static readonly BindableProperty AppointmentsFilterEventCountProperty = BindableProperty.Create(
            propertyName: "AppointmentsFilterEventCount",
            returnType: typeof(int),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: AppointmentsFilterEventCountPropertyChanged);

        public static readonly BindableProperty EventsFilterBackgroundColorProperty = BindableProperty.Create(
            propertyName: "EventsFilterBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: EventsFilterBackgroundColorPropertyChanged);

        public static readonly BindableProperty EventsFilterTextColorProperty = BindableProperty.Create(
            propertyName: "EventsFilterTextColor",
            returnType: typeof(Color),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: EventsFilterTextColorPropertyChanged);

        /// <summary>
        /// Same pattern as the All count, but it rewrites the Events label.
        /// </summary>
        public static readonly BindableProperty EventsFilterEventCountProperty = BindableProperty.Create(
            propertyName: "EventsFilterEventCount",
            returnType: typeof(int),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: EventsFilterEventCountPropertyChanged);

        /// <summary>
        /// The selected filter starts at All and binds two-way by default, so the values set by the
        /// tap handlers reach the bound source. It has no change callback, so setting it does not
        /// restyle the options.
        /// </summary>
        public static readonly BindableProperty EventTypeFilterProperty = BindableProperty.Create(
            propertyName: "EventTypeFilter",
            returnType: typeof(EventTypeFilterEnum),
            declaringType: typeof(EventTypeFilterPicker),
            defaultValue: EventTypeFilterEnum.All,
            defaultBindingMode: BindingMode.TwoWay);

        public EventTypeFilterPicker()
        {
            // This call creates the named elements that the change callbacks write to. Those
            // elements are not available until it has run.
            InitializeComponent();
        }

        public Color AllFilterBackgroundColor
        {
            get => (Color)GetValue(AllFilterBackgroundColorProperty);
            set => SetValue(AllFilterBackgroundColorProperty, value);
        }

        /// <summary>
        /// Callbacks are static and shared by every picker, so each one recovers its own instance
        /// from the bindable argument before touching the picker's elements.
        /// </summary>
        private static void AllFilterBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            // The new value arrives as a boxed object and is unboxed to Color. The color goes on
            // the container of the All option, not on its label.
            picker.allFilterItem.BackgroundColor = (Color)newValue;
        }

        public Color AllFilterTextColor
        {
            get => (Color)GetValue(AllFilterTextColorProperty);
            set => SetValue(AllFilterTextColorProperty, value);
        }

        private static void AllFilterTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.allFilterText.TextColor = (Color)newValue;
        }

        public int AllFilterEventCount
        {
            get => (int)GetValue(AllFilterEventCountProperty);
            set => SetValue(AllFilterEventCountProperty, value);
        }

        /// <summary>
        /// The count is not kept in any field; the label text itself is the only visible copy.
        /// </summary>
        private static void AllFilterEventCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            // The label text is rebuilt from scratch each time. For example, setting the count to
            // 12 produces "ALL (12)", and a later 3 gives "ALL (3)". The number is formatted with
            // its default string form.
            picker.allFilterText.Text = $"ALL ({newValue})";
        }

        public Color AppointmentsFilterBackgroundColor
        {
            get => (Color)GetValue(AppointmentsFilterBackgroundColorProperty);
            set => SetValue(AppointmentsFilterBackgroundColorProperty, value);
        }

        /// <summary>
        /// Writes the new color onto the container of the Appointments option.
        /// </summary>
        private static void AppointmentsFilterBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.appointmentsFilterItem.BackgroundColor = (Color)newValue;
        }

        public Color AppointmentsFilterTextColor
        {
            get => (Color)GetValue(AppointmentsFilterTextColorProperty);
            set => SetValue(AppointmentsFilterTextColorProperty, value);
        }

        private static void AppointmentsFilterTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.appointmentsFilterText.TextColor = (Color)newValue;
        }

        public int AppointmentsFilterEventCount
        {
            get => (int)GetValue(AppointmentsFilterEventCountProperty);
            set => SetValue(AppointmentsFilterEventCountProperty, value);
        }

        /// <summary>
        /// Rewrites the Appointments label in the same way, for example 5 becomes "APPOINTMENTS
        /// (5)".
        /// </summary>
        private static void AppointmentsFilterEventCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.appointmentsFilterText.Text = $"APPOINTMENTS ({newValue})";
        }

        public Color EventsFilterBackgroundColor
        {
            get => (Color)GetValue(EventsFilterBackgroundColorProperty);
            set => SetValue(EventsFilterBackgroundColorProperty, value);
        }

        private static void EventsFilterBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.eventsFilterItem.BackgroundColor = (Color)newValue;
        }

        public Color EventsFilterTextColor
        {
            get => (Color)GetValue(EventsFilterTextColorProperty);
            set => SetValue(EventsFilterTextColorProperty, value);
        }

        private static void EventsFilterTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.eventsFilterText.TextColor = (Color)newValue;
        }

        public int EventsFilterEventCount
        {
            get => (int)GetValue(EventsFilterEventCountProperty);
            set => SetValue(EventsFilterEventCountProperty, value);
        }

        /// <summary>
        /// Rewrites the Events label in the same way, for example 0 after 4 becomes "EVENTS (0)".
        /// </summary>
        private static void EventsFilterEventCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (EventTypeFilterPicker)bindable;
            picker.eventsFilterText.Text = $"EVENTS ({newValue})";
        }

        /// <summary>
        /// Holds the option most recently tapped, or any value set on it from outside. Reading it
        /// unboxes the stored object to the enum type.
        /// </summary>
        public EventTypeFilterEnum EventTypeFilter
        {
            get => (EventTypeFilterEnum)GetValue(EventTypeFilterProperty);
            set => SetValue(EventTypeFilterProperty, value);
        }

        /// <summary>
        /// Tapping All sets the filter to All. If the filter is already All, the value does not
        /// change and no change notification goes out.
        /// </summary>
        private void AllFilterTapped(object sender, EventArgs e)
        {
            EventTypeFilter = EventTypeFilterEnum.All;
        }

        private void AppointmentsFilterTapped(object sender, EventArgs e)
        {
            // Tapping Appointments sets the filter to Appointments. It changes no colors and no
            // counts.
            EventTypeFilter = EventTypeFilterEnum.Appointments;
        }

        private void EventsFilterTapped(object sender, EventArgs e)
        {
            // Tapping Events sets the filter to Events. Like the other tap handlers, it does not
            // restyle the selected option.
            EventTypeFilter = EventTypeFilterEnum.Events;
        }
    }
}
