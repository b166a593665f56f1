/*
 * Declares looking up a screen name from any view model object with a fallback name; the internal
 * interface stays within its assembly.
 */
using Express.ViewModels;

namespace Express.Interfaces
{
    internal interface IRuntimeDefinableScreenName
    {
        string RuntimeDefinedScreenName { get; }
    }

    public interface IScreenNameService
    {
        string GetScreenName(object viewModel, string fallbackName);
    }
}
