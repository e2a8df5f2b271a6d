// Stand-in for Prism.Forms (not served here): ViewModelLocator.AutowireViewModel, which gives a page its view model from the container.
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutowireViewModelChanged);

        /// <summary>View type to view model type, as RegisterForNavigation&lt;TView, TViewModel&gt; names them.</summary>
        static readonly Dictionary<Type, Type> _viewModelTypes = new Dictionary<Type, Type>();

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType) => _viewModelTypes[viewType] = viewModelType;

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue || !(bindable is Page page))
                return;
            var viewModelType = GetViewModelType(page.GetType());
            if (viewModelType == null)
                return;
            // The view model is built with constructor injection; its INavigationService is bound to this page.
            var container = ((PrismApplicationBase)Application.Current).Container;
            var navigationService = container.Resolve<INavigationService>();
            if (navigationService is PageNavigationService pageNavigationService)
                pageNavigationService.Page = page;
            page.BindingContext = container.Resolve(viewModelType, (typeof(INavigationService), navigationService));
        }

        /// <summary>
        /// The registered view model, else the one named by convention: the view's name with
        /// ".Views." turned into ".ViewModels." and "ViewModel" added ("Model" after a name ending in "View").
        /// </summary>
        static Type GetViewModelType(Type viewType)
        {
            if (_viewModelTypes.TryGetValue(viewType, out var registered))
                return registered;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            return viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
        }
    }
}
