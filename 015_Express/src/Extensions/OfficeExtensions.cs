using System.Linq;
using Express.MobileApi.Dto.Interfaces.Office;

namespace Express.Extensions
{
    public static class OfficeExtensions
    {
        /// <summary>
        /// The office's address on one line, e.g. "100 Main Street, Springfield, OK 73100"; empty
        /// parts are left out.
        /// </summary>
        public static string GetFullAddress(this IOffice office)
        {
            if (office == null)
            {
                return string.Empty;
            }

            var stateAndPostalCode = string.Join(" ", new[] { office.StateAbbr, office.PostalCode }.Where(p => !string.IsNullOrEmpty(p)));
            return string.Join(", ", new[] { office.AddressLine1, office.AddressLine2, office.AddressLine3, office.CityName, stateAndPostalCode }
                .Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
