/*
 * Carries the login source and the country list to the country-seeking-work-in screen, wrapping
 * each country in a list item that keeps the original object as its Model.
 */
namespace Express.ViewModels
{
    using System.Linq;
    using System.Collections.Generic;
    using Express.MobileApi.Dto.Interfaces.Shared;
    using Express.Messages.Parameters;
    using Express.ViewModels.Profile;

    public class CountrySeekingWorkInParameters : BaseSignInAndUpParameters
    {
        /// <summary>
        /// Key passed back when CountrySeekingWorkInViewModel closes with a result.
        /// </summary>
        public static readonly string RequestCode = "CountrySeekingWorkInRequestCode";

        public CountrySeekingWorkInParameters(LoginSource loginSource, IEnumerable<ICountry> countries)
        {
            LoginSource = loginSource;
            // ToList builds the items once, so the Selected flags later set on them persist
            // instead of being rebuilt on each enumeration.
            Countries = countries.Select(
                c => new ListItemValueViewModel(c.Id, c.Name) { Model = c }).ToList();
        }

        public IList<ListItemValueViewModel> Countries { get; set; }
    }
}
