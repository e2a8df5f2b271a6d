/*
 * Builds a three-choice picker on a Grid, one tappable item for each Gender value, each with a
 * border, background, image and label. Twelve bindable properties style the items, three per
 * appearance aspect. Each property's static changed callback copies the new value straight onto a
 * named child element created by InitializeComponent. A tap handler on an item writes the matching
 * value to Gender. Gender binds two-way by default, so the choice flows back to a bound source.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Utils.Enums;
using System.Runtime.CompilerServices;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenderPicker : Grid
    {
        /// <summary>
        /// All twelve appearance properties share this shape: a default of Color.Black (or null for
        /// images), two-way binding by default, and a callback that forwards the value to one
        /// child. Xamarin.Forms calls propertyChanged only when the stored value changes. The
        /// default is therefore never pushed, and a child keeps its own styling until a different
        /// value is set. Setting Color.Black first does nothing, because it equals the default.
        /// </summary>
        public static readonly BindableProperty FemaleBorderColorProperty = BindableProperty.Create(nameof(FemaleBorderColor), typeof(Color), typeof(GenderPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: FemaleBorderColorPropertyChanged);

        public static readonly BindableProperty FemaleBackgroundColorProperty = BindableProperty.Create(nameof(FemaleBackgroundColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: FemaleBackgroundColorPropertyChanged);

        /// <summary>
        /// The null default works like the Black defaults. femaleImage keeps whatever source it
        /// already has until this property gets a non-null value. Setting null afterwards does run
        /// the callback and clears the image.
        /// </summary>
        public static readonly BindableProperty FemaleImageSourceProperty = BindableProperty.Create(nameof(FemaleImageSource), typeof(ImageSource), typeof(GenderPicker),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: FemaleImageSourcePropertyChanged);

        public static readonly BindableProperty FemaleTextColorProperty = BindableProperty.Create(nameof(FemaleTextColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: FemaleTextColorPropertyChanged);

        public static readonly BindableProperty MaleBorderColorProperty = BindableProperty.Create(nameof(MaleBorderColor), typeof(Color), typeof(GenderPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: MaleBorderColorPropertyChanged);

        public static readonly BindableProperty MaleBackgroundColorProperty = BindableProperty.Create(nameof(MaleBackgroundColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: MaleBackgroundColorPropertyChanged);

        public static readonly BindableProperty MaleImageSourceProperty = BindableProperty.Create(nameof(MaleImageSource), typeof(ImageSource), typeof(GenderPicker),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: MaleImageSourcePropertyChanged);

        public static readonly BindableProperty MaleTextColorProperty = BindableProperty.Create(nameof(MaleTextColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: MaleTextColorPropertyChanged);

        public static readonly BindableProperty OtherBorderColorProperty = BindableProperty.Create(nameof(OtherBorderColor), typeof(Color), typeof(GenderPicker),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OtherBorderColorPropertyChanged);

        public static readonly BindableProperty OtherBackgroundColorProperty = BindableProperty.Create(nameof(OtherBackgroundColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: OtherBackgroundColorPropertyChanged);

        public static readonly BindableProperty OtherImageSourceProperty = BindableProperty.Create(nameof(OtherImageSource), typeof(ImageSource), typeof(GenderPicker),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: OtherImageSourcePropertyChanged);

        public static readonly BindableProperty OtherTextColorProperty = BindableProperty.Create(nameof(OtherTextColor), typeof(Color), typeof(GenderPicker),
                    defaultValue: Color.Black,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: OtherTextColorPropertyChanged);

        /// <summary>
        /// Gender has no changed callback, so a new selection restyles nothing in this class. Any
        /// visual change has to come through the appearance properties above. It starts as
        /// Gender.Female before any tap. Two-way default mode means a binding gets tap results
        /// without declaring Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty GenderProperty = BindableProperty.Create(nameof(Gender), typeof(Gender), typeof(GenderPicker),
                    defaultValue: Gender.Female,
                    defaultBindingMode: BindingMode.TwoWay,
                    propertyChanged: null);

        public GenderPicker()
        {
            // This call must run before any property is set, because each callback dereferences
            // child fields such as femaleItem and maleLabel that it creates. A value applied
            // earlier would hit a null field.
            InitializeComponent();
        }

        public Color FemaleBorderColor
        {
            get => (Color)GetValue(FemaleBorderColorProperty);
            set => SetValue(FemaleBorderColorProperty, value);
        }

        static void FemaleBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast holds because only properties registered on GenderPicker point to this
            // callback. BindableProperty also checks newValue against typeof(Color), so the
            // unboxing below cannot fail for a value set through the property.
            var view = (GenderPicker)bindable;
            view.femaleItem.BorderColor = (Color)newValue;
        }

        public Color FemaleBackgroundColor
        {
            get => (Color)GetValue(FemaleBackgroundColorProperty);
            set => SetValue(FemaleBackgroundColorProperty, value);
        }

        static void FemaleBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            view.femaleItem.BackgroundColor = (Color)newValue;
        }

        public ImageSource FemaleImageSource
        {
            get => (ImageSource)GetValue(FemaleImageSourceProperty);
            set => SetValue(FemaleImageSourceProperty, value);
        }

        static void FemaleImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // newValue may be null here, which clears the image instead of throwing, since
            // ImageSource is a reference type.
            view.femaleImage.Source = (ImageSource)newValue;
        }

        public Color FemaleTextColor
        {
            get => (Color)GetValue(FemaleTextColorProperty);
            set => SetValue(FemaleTextColorProperty, value);
        }
        static void FemaleTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            view.femaleLabel.TextColor = (Color)newValue;
        }

        public Color MaleBorderColor
        {
            get => (Color)GetValue(MaleBorderColorProperty);
            set => SetValue(MaleBorderColorProperty, value);
        }
        static void MaleBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // The value is written once, at change time; later direct edits to
            // maleItem.BorderColor are not reflected back into MaleBorderColor.
            view.maleItem.BorderColor = (Color)newValue;
        }

        public Color MaleBackgroundColor
        {
            get => (Color)GetValue(MaleBackgroundColorProperty);
            set => SetValue(MaleBackgroundColorProperty, value);
        }
        static void MaleBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            view.maleItem.BackgroundColor = (Color)newValue;
        }

        public ImageSource MaleImageSource
        {
            get => (ImageSource)GetValue(MaleImageSourceProperty);
            set => SetValue(MaleImageSourceProperty, value);
        }

        static void MaleImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // The same ImageSource instance is handed to maleImage, not a copy, so one source
            // object can be shared by several pickers.
            view.maleImage.Source = (ImageSource)newValue;
        }

        public Color MaleTextColor
        {
            get => (Color)GetValue(MaleTextColorProperty);
            set => SetValue(MaleTextColorProperty, value);
        }
        static void MaleTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            view.maleLabel.TextColor = (Color)newValue;
        }

        public Color OtherBorderColor
        {
            get => (Color)GetValue(OtherBorderColorProperty);
            set => SetValue(OtherBorderColorProperty, value);
        }
        static void OtherBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // The value is written to otherItem with no comparison against the other two items, so
            // nothing keeps the three borders consistent with each other or with Gender.
            view.otherItem.BorderColor = (Color)newValue;
        }
        public Color OtherBackgroundColor
        {
            get => (Color)GetValue(OtherBackgroundColorProperty);
            set => SetValue(OtherBackgroundColorProperty, value);
        }

        static void OtherBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            view.otherItem.BackgroundColor = (Color)newValue;
        }

        public ImageSource OtherImageSource
        {
            get => (ImageSource)GetValue(OtherImageSourceProperty);
            set => SetValue(OtherImageSourceProperty, value);
        }

        static void OtherImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // A null value passes through unchanged and clears otherImage, as in the female and
            // male image callbacks.
            view.otherImage.Source = (ImageSource)newValue;
        }

        public Color OtherTextColor
        {
            get => (Color)GetValue(OtherTextColorProperty);
            set => SetValue(OtherTextColorProperty, value);
        }
        static void OtherTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenderPicker)bindable;
            // This is the last forwarding callback; together the twelve cover border, background,
            // image and text colour for each of the three items.
            view.otherLabel.TextColor = (Color)newValue;
        }

        public Gender Gender
        {
            // The getter reads the stored value, so it reflects the last tap or the last value
            // pushed from a binding, whichever came later.
            get => (Gender)GetValue(GenderProperty);
            set => SetValue(GenderProperty, value);
        }

        void FemaleItemTapped(object sender, EventArgs e)
        {
            // If Gender is already Female, SetValue finds an equal value and raises no change
            // notification. Repeated taps on the same item are therefore invisible to bindings and
            // to PropertyChanged listeners.
            this.Gender = Gender.Female;
        }

        void MaleItemTapped(object sender, EventArgs e)
        {
            // Like the other handlers, this one ignores sender and e. The chosen value depends
            // only on which handler the item is wired to.
            this.Gender = Gender.Male;
        }

        void OtherItemTapped(object sender, EventArgs e)
        {
            // Other is the third enum value this control can produce; a Gender value with no item
            // here could only arrive through a binding or code.
            this.Gender = Gender.Other;
        }
    }
}
