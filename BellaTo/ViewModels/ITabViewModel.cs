/*
 * Tab view models expose a settable Title.
 */
namespace BellaTo.ViewModels
{
    public interface ITabViewModel
    {
        string Title { get; set; }
    }
}
