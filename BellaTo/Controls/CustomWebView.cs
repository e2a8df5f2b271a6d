/*
 * Extends the Forms WebView with two one-way bindable properties, a Uri string and an
 * IsContentHtml flag, stored through SetValue and GetValue; the class itself never loads anything
 * from them.
 */
using System;
using Xamarin.Forms;
namespace BellaTo.Controls
{
    public class CustomWebView : WebView
    {
        /// <summary>
        /// Defaults to null, and one-way binding lets a source feed the value in but never writes
        /// it back.
        /// </summary>
        public static readonly BindableProperty UriProperty =
        BindableProperty.Create("Uri", typeof(string), typeof(CustomWebView), default(string), BindingMode.OneWay);
        public string Uri
        {
            set
            {
                SetValue(UriProperty, value);
            }
            get
            {
                return (string)GetValue(UriProperty);
            }
        }

        public static readonly BindableProperty IsContentHtmlProperty =
        BindableProperty.Create("IsContentHtml", typeof(bool), typeof(CustomWebView), default(bool), BindingMode.OneWay);

        public bool IsContentHtml
        {
            set
            {
                SetValue(IsContentHtmlProperty, value);
            }
            get
            {
                return (bool)GetValue(IsContentHtmlProperty);
            }
        }
    }
}
