/*
 * Chooses the screen name for a view model from its ScreenNameAttribute, asks the view model
 * itself when the attribute holds the "RuntimeDefined" marker, and otherwise returns the caller's
 * fallback.
 */
using System.Reflection;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.ViewModels;

namespace Express.Services
{
    public class ScreenNameService : IScreenNameService
    {
        public string GetScreenName(object viewModel, string fallbackName)
        {
            // Null and any object that isn't a BaseViewModel go straight to the fallback.
            if (!(viewModel is BaseViewModel))
                return fallbackName;

            var customAttribute = (ScreenNameAttribute)viewModel.GetType().GetTypeInfo()
                                                                .GetCustomAttribute(typeof(ScreenNameAttribute));

            if (customAttribute != null && customAttribute.ScreenName != "RuntimeDefined")
                return customAttribute.ScreenName;

            // If the marker is present but the view model doesn't implement
            // IRuntimeDefinableScreenName, control falls through to the fallback.
            if (customAttribute?.ScreenName == "RuntimeDefined" && viewModel is IRuntimeDefinableScreenName)
                return (viewModel as IRuntimeDefinableScreenName).RuntimeDefinedScreenName;

            return fallbackName;
        }
    }
}
