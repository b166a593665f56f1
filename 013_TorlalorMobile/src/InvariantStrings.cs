/*
 * Holds fixed text as compile-time constants: the application's display name with and without the
 * maker, several datalink adapter display names, and web addresses for buying adapters, the main
 * and regional websites and tool support. It also holds a global locator address in both a short
 * display form and a full http form, plus the customer care email and phone number.
 */
namespace Torlalor.Mobile
{
    internal class InvariantStrings
    {
        public const string ApplicationName = "Guidanz™";
        public const string ApplicationNameWithManufacturer = "Torlalor Guidanz™";
        public const string TorlalorInline7 = "Torlalor INLINE™ 7";
        public const string TorlalorInlineMini = "Torlalor INLINE™ mini";
        public const string DorvodorBlueLink = "DORVODOR Blue-Link™";
        public const string DorvodorBlueLinkMini = "DORVODOR Blue-Link™ Mini";
        public const string DorvodorUsbLink2 = "DORVODOR USB-Link 2";
        public const string PurchaseAdapterUrl = "https://store.enginemaker.example";
        public const string Website = "https://www.enginemaker.example";
        public const string WebsiteIndia = "https://www.enginemaker-region.example";
        public const string CustomerCareEmailAddress = @"customer-care@enginemaker.example";
        public const string CustomerCarePhoneNumber = @"1800-000-0000";
        public const string GlobalLocatorUrlShort = @"locator.enginemaker.example";
        public const string GlobalLocatorUrl = @"http://locator.enginemaker.example";
        public const string ToolSupportWebsiteAddress = @"http://toolsupport.enginemaker.example";
    }
}
