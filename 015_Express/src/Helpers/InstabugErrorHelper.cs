/*
 * Turns an API Error and the current screen name into Instabug error data. The data is either
 * wrapped in async error dialog parameters or flattened into a string dictionary of user
 * attributes.
 */
using Express.Models;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using System.Collections.Generic;
using System.Reflection;

namespace Express.Helpers
{
    public static class InstabugErrorHelper
    {
        public static AsyncErrorDialogParameters CreateInstabugErrorParameter(this Error error, string screenName)
        {
            InstabugErrorData errorData = CreateInstabugErrorData(screenName, error);
            return new AsyncErrorDialogParametersBuilder()
                .AddError(error)
                .AddInstabugErrorData(errorData)
                .Build();
        }

        public static InstabugErrorData CreateInstabugErrorData(string screenName, Error error)
        {
            // Every field is read through null-conditional access, so a null error gives data
            // whose fields are all null except the screen name.
            return new InstabugErrorData(screenName, error?.ErrorMessage?.Code, error?.ErrorMessage?.CorrelationId, error?.HttpMethod.ToString(), error?.Endpoint);
        }

        public static SearchInstabugErrorData CreateSearchInstabugErrorData(string screenName, Error error, string searchMode)
        {
            return new SearchInstabugErrorData(screenName, error?.ErrorMessage?.Code, error?.ErrorMessage?.CorrelationId, error?.HttpMethod.ToString(), error?.Endpoint, searchMode);
        }

        /// <summary>
        /// Reads the public instance properties of the runtime type, so a derived instance
        /// contributes its extra properties too. Each value is cast to string, so every property
        /// must be string-typed or the cast throws. Null values become empty strings.
        /// </summary>
        public static Dictionary<string, string> GetUserAttributes(this InstabugErrorData data)
        {
            var errorDictionary = new Dictionary<string, string>();
            var errorData = data.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            foreach (var info in errorData)
            {
                errorDictionary[info.Name] = (string)info.GetValue(data, null) ?? string.Empty;
            }
            return errorDictionary;
        }
    }
}
