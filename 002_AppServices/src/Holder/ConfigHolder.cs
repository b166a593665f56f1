/*
 * Static values shared across the app; LoadingPlaceholderPath is the asset DialogShowImage uses
 * for both its loading and error placeholders.
 */
using AppServices.Model;
using System.Collections.Generic;

namespace AppServices.Holder
{
    public class ConfigHolder
    {
        public static List<AppUserForward> listUserForward = new List<AppUserForward>();
        public static int FontSize { get; set; }
        public const string LoadingPlaceholderPath = "Images/placeholder.jpg";
        public static string JobDistName { get; set; }
    }
}
