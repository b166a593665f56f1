/*
 * Describes an error dialog and picks its text and reporting flags from the Error it carries. The
 * constructor fixes the type to Error and runs CheckError, which tests the error in a set order
 * and may swap in a translated title and message. UpdateTitleAndMessage later fills an empty title
 * and the message from the request's HTTP method and the automated-reporting setting.
 */
using System;
using System.Net;
using Express.Extensions;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Parameters;
using Express.Resources;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncErrorDialogParameters : AsyncDialogParameters
    {
        public Error Error { get; }
        public string Message { get; set; }
        public InstabugErrorData InstabugErrorData { get; }
        public bool ReportToInstabug { get; set; }
        public bool ReportErrorButton { get; set; }
        public EventHandler DismissHandler { get; set; }

        public AsyncErrorDialogParameters(string title, string message, Error error, InstabugErrorData instabugErrorData, int duration)
        {
            Title = title;
            Message = message;
            Type = DialogState.Error;
            Error = error;
            InstabugErrorData = instabugErrorData;
            Duration = duration;
            CheckError();
        }

        /// <summary>
        /// The first matching case wins: general error, then unsupported network, then no
        /// connectivity, then the rest. A null Error keeps the given text and leaves both flags
        /// false.
        /// </summary>
        private void CheckError()
        {
            if (Error == null)
            {
                return;
            }

            if (Error.IsGeneralError)
            {
                ReportErrorButton = true;
                ReportToInstabug = true;
                return;
            }

            // An unsupported network turns the report button off and leaves ReportToInstabug at
            // its default false, since nothing earlier set it.
            if (Error.IsUnsupportedNetwork())
            {
                Title = GetTranslation("NotSupportedNetworkTitle");
                Message = GetTranslation("NotSupportedNetworkMessage");
                ReportErrorButton = false;
                return;
            }

            if (Error.IsNoConnectivity())
            {
                Title = GetTranslation("CheckYourInternetConnection");
                Message = GetTranslation("WeCouldNotEstablishAnInternetConnection");
                ReportToInstabug = false;
                ReportErrorButton = false;
                return;
            }

            // Without a server message, status 408 or 0 counts as a timeout and gets the timeout
            // text; other statuses keep the caller's title and message. With a server message, the
            // caller's message is cleared.
            if (Error.ErrorMessage == null)
            {
                if (Error.HttpStatusCode == HttpStatusCode.RequestTimeout || Error.HttpStatusCode == 0)
                {
                    Title = GetTranslation("TheOperationHasTimedOut");
                    Message = GetTranslation("ServerProblemReportErrorTryAgainLater");
                }
            }
            else
            {
                Message = null;
            }
            ReportErrorButton = true;
            ReportToInstabug = true; 
        }

        public void UpdateTitleAndMessage(bool automaticReportState)
        {
            if (Title.IsNullOrEmpty())
            {
                if (Error != null)
                {
                    // An HttpMethod not listed here leaves Title empty, while Message is still
                    // replaced below.
                    switch (Error.HttpMethod)
                    {
                        case HttpMethod.Get:
                            Title = GetTranslation("AutomatedReportingGetTitle");
                            break;
                        case HttpMethod.Post:
                            Title = GetTranslation("AutomatedReportingPostTitle");
                            break;
                        case HttpMethod.Put:
                        case HttpMethod.Delete:
                            Title = GetTranslation("AutomatedReportingPutDeleteTitle");
                            break;
                    }
                }
                else
                {
                    Title = GetTranslation("AutomatedReportingGetTitle");
                }

                Message = GetTranslation(automaticReportState ? "AutomatedReportingOnMessage" : "AutomatedReportingOffMessage");
            }
        }

        private string GetTranslation(string key)
        {
            // ResourceManager.GetString returns null for a key missing from the resources.
            return General.ResourceManager.GetString(key, General.Culture);
        }
    }
}
