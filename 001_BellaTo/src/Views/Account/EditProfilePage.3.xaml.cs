using FFImageLoading.Forms;
using BellaTo.Utils;
using BellaTo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views.Account
{
	public partial class EditProfilePage : ContentPage
	{
        /// <summary>
        /// Loads the XAML first, since the named elements exist only after it runs; looking them up
        /// any earlier returns null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BellaTo.Views.Account.EditProfilePage));
            profileImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Forms.CachedImage>((global::Xamarin.Forms.Element)this, "profileImage");
            imageError = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "imageError");
            genderError = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "genderError");
        }
    }
}
