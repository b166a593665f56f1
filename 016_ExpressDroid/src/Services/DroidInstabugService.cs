/*
 * Sends user identity and error details to the Instabug SDK, and exposes manual bug reporting,
 * network logging and the welcome tutorial. ReportError loads the user from the database service
 * and clears attributes left from an earlier report. It then identifies the user and adds
 * attributes that InstabugErrorHelper builds from the error data. IsInitialized starts false and
 * only SetInitialized turns it on.
 */
using System.Threading.Tasks;
using Com.Instabug.Library;
using Com.Instabug.Library.Invocation;
using Com.Instabug.Library.Logging;
using Com.Instabug.Library.UI.Onboarding;
using Express.Helpers;
using Express.Interfaces;
using Express.Models;
using Serilog;
using Exception = Java.Lang.Exception;
using Express.Extensions;
using Express.Messages;

namespace Express.Droid.Services
{
    public class DroidInstabugService : IInstabugService
    {
        private readonly ILogger _logger;
        private readonly IDatabaseService _databaseService;

        public bool IsInitialized { get; private set;} 


        public DroidInstabugService(ILogger logger, IDatabaseService databaseService)
        {
            _logger = logger;
            _databaseService = databaseService;
                
            IsInitialized = false;
        }

        public void SetInitialized()
        {
            IsInitialized = true;
        }

        public async Task ReportError(InstabugErrorData data)
        {
            try
            {
                // A null user skips identification, but error-data attributes are still set below.
                var user = await _databaseService.GetUserInfo();

                // Clearing previous session data
                Com.Instabug.Library.Instabug.ClearAllUserAttributes();

                if (user != null)
                {
                    // Falls back to first and last name only when UserName is null; for example,
                    // FirstName "A" and LastName "B" give "A B". An empty UserName is kept as is.
                    var userName = user.UserName ?? $"{user.FirstName} {user.LastName}";

                    Com.Instabug.Library.Instabug.IdentifyUser(userName, user.EmailAddress);
                    Com.Instabug.Library.Instabug.SetUserAttribute("Pid", user.Pid.ToString());
                    Com.Instabug.Library.Instabug.SetUserAttribute("Username", userName);

                    // Only one contact attribute is set: Email when present, otherwise Phone
                    // Number.
                    if (!user.EmailAddress.IsNullOrEmpty())
                    {
                        Com.Instabug.Library.Instabug.SetUserAttribute("Email", user.EmailAddress);
                    }
                    else
                    {
                        Com.Instabug.Library.Instabug.SetUserAttribute("Phone Number", user.PhoneNumber);
                    }
                }
                
                if (data != null)
                {
                    var userInfo = InstabugErrorHelper.GetUserAttributes(data);

                    // Error-data attributes are set last, so a key equal to one set above, such as
                    // Username, overwrites it.
                    foreach (var userInfoKey in userInfo.Keys)
                    {
                        Com.Instabug.Library.Instabug.SetUserAttribute(userInfoKey, userInfo[userInfoKey]);
                    }
                }
            }
            catch (global::System.Exception e)
            {
                // All .NET exceptions are logged and swallowed, so ReportError does not throw to
                // its caller.
                _logger.Error(e.Message);
            }
        }

        public void LogNetworkRequest(string url, string method, string requestBody, string responseBody, int responseCode)
        {
            var networkLog = new InstabugNetworkLog();
            // A new log object is created for every request and is not kept.
            networkLog.Log(url, method, requestBody, responseBody, responseCode);
        }

        public void Invoke()
        {
            _logger.Information("Invoking Instabug bug reporting manually.");
            Com.Instabug.Library.Instabug.Show();
        }

        public void ShowIntroductoryTutorial()
        {
            Com.Instabug.Library.Instabug.ShowWelcomeMessage(WelcomeMessage.State.Live);
        }

        /// <summary>
        /// A Throwable whose ToString returns the separate description, while exceptionInfo becomes
        /// the base message.
        /// </summary>
        private class AndroidException : Java.Lang.Throwable
        {
            private readonly string _description;

            public AndroidException(string exceptionInfo, string exceptionToString) : base(exceptionInfo)
            {
                _description = exceptionToString;
            }

            public override string ToString()
            {
                return _description;
            }
        }
    }
}
