/*
 * PUT request carrying the editable personal information fields, with Id sent in the body rather
 * than the path. IsValid and GetErrorList apply the same name-length rules: first and last name
 * are required and at most 20 characters, and middle name is optional but also capped at 20.
 * GetErrorList returns an empty list exactly when IsValid returns true, so callers can check first
 * and then read the messages.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile
{
    public class PersonalInformationParams : IEndpointDefinition
    {
        public const string EndpointAddress = "api/profile/personalinformation";
        const HttpMethod Method = HttpMethod.Put;

        [JsonIgnore]
        public string Endpoint => EndpointAddress;
        [JsonIgnore]
        public HttpMethod HttpMethod => HttpMethod.Put;
        [JsonIgnore]
        public IDictionary<string, string> Headers { get; set; }
        public bool Force { get; set; }
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string HomePhone { get; set; }
        public string CellPhone { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// Country and state are each a nullable code plus a name string.
        /// </summary>
        public int? CountryCode { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public int? StateCode { get; set; }
        public string StateName { get; set; }

        public bool IsValid()
        {
            // Validates max lenth of first name, last name (required) and middle name (optional),
            if (string.IsNullOrEmpty(FirstName) || FirstName.Length > 20 || string.IsNullOrEmpty(LastName) ||
                LastName.Length > 20 || (!string.IsNullOrEmpty(MiddleName) && MiddleName.Length > 20))
                return false;

            // Example: First "Ann", Last "Lee" and Middle null give true; a 21-character LastName
            // gives false.
            return true;
        }

        /// <summary>
        /// Gets a list of String with the error that fails the IsValid() call.
        /// </summary>
        /// <returns>String list with the previously specified errors.</returns>
        public List<string> GetErrorList()
        {
            // Each check runs on its own, so one call can return up to three messages; an empty
            // FirstName gets the same length message as an overlong one.
            List<string> errorList = new List<string>();

            // Validates max lenth of first name, last name (required) and middle name (optional),
            if (string.IsNullOrEmpty(FirstName) || FirstName.Length > 20)
                errorList.Add("First name must have up to 20 characters");

            if (string.IsNullOrEmpty(LastName) || LastName.Length > 20)
                errorList.Add("Last name must have up to 20 characters");

            if (!string.IsNullOrEmpty(MiddleName) && MiddleName.Length > 20)
                errorList.Add("Middle name must have up to 20 characters");

            return errorList;
        }
    }
}
