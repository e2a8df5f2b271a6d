// Stands in for FFImageLoading.Forms' CachedImage: a plain Image with the placeholders and transformations the app sets.
using System;
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();

        /// <summary>Raised by the renderer once the image has loaded; headless, nothing loads.</summary>
        public event EventHandler<CachedImageEvents.SuccessEventArgs> Success;
    }

    public static class CachedImageEvents
    {
        public class SuccessEventArgs : EventArgs
        {
        }
    }
}
