/*
 * Backs the contact page. The constructor sets the inherited Title, and four read-only properties
 * return constants from InvariantStrings: the locator address as short display text and as a full
 * http address, plus the customer care email and phone number. These values never change, so no
 * property change notifications are raised for them.
 */
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.ViewModel
{
    public class ContactUsViewModel : TorlalorViewModel
    {
        #region Constructor

        public ContactUsViewModel()
        {
            Title = Strings.ContactTorlalor;
        }

        #endregion

        #region Properties

        public string GlobalLocatorUrlShort
        {
            get
            {
                return InvariantStrings.GlobalLocatorUrlShort;
            }
        }

        public string GlobalLocatorUrl
        {
            get
            {
                return InvariantStrings.GlobalLocatorUrl;
            }
        }

        public string CustomerCareEmailAddress
        {
            get
            {
                return InvariantStrings.CustomerCareEmailAddress;
            }
        }

        public string CustomerCarePhoneNumber
        {
            get
            {
                return InvariantStrings.CustomerCarePhoneNumber;
            }
        }
        #endregion
    }
}
