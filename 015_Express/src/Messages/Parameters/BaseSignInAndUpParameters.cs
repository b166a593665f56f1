/*
 * Parameters shared by sign-in and sign-up: the login source and an optional primary language,
 * which is null when unset.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.ViewModels;

namespace Express.Messages.Parameters
{
    public class BaseSignInAndUpParameters
    {
        public LoginSource LoginSource { get; set; }    
        public PrimaryLanguage? PrimaryLanguage { get; set; }
    }
}
