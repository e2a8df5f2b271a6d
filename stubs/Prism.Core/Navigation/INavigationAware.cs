// Stand-in for Prism (not served here): the calls a view model gets as its page is navigated to, left and removed.
namespace Prism.Navigation
{
    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        /// <summary>Called before the page is shown.</summary>
        void OnNavigatingTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface IDestructible
    {
        /// <summary>Called once the page has left every page stack.</summary>
        void Destroy();
    }
}
