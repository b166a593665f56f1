/*
 * Looks up a device's MSISDN, then that card's info and status, then its GPRS usage, chaining
 * three asynchronous calls so each success callback starts the next. A lifecycle of 3 with usage
 * read raises CheckCMPSuccessful; any other outcome raises CheckCMPFail with a localized message.
 * IsLoading turns true on entry and false on every exit path. Both handlers are invoked directly,
 * so they need subscribers before CheckCMP runs.
 */
using System;
using galratro.domain;

namespace galratro.application
{
    public class BindNBIOTViewModel : BindAPIViewModel
    {
        public EventHandler<GprsUsageInfo> CheckCMPSuccessful;
        public EventHandler<string> CheckCMPFail;
        public BindNBIOTViewModel(AppCore core, DeviceIdentifier model) : base(core, model)
        {

        }
        public void CheckCMP(string deviceId)
        {
            IsLoading = true;
            // Captured by every callback below; in the MSISDN failure path it is passed on
            // unchanged when ex is null.
            var errorMessage = "";
            ApplicationCore.getMSISDN(deviceId, new AppResultHandler()
            {
                Success = (result) =>
                {
                    MSISDNData data = result as MSISDNData;
                    // The card and usage lookups both key on CMPSerialsNumber plus the MSISDN
                    // returned by the first call.
                    ApplicationCore.getCardInfoAndStatus(ApplicationCore.CMPSerialsNumber, data.MSISDN, new AppResultHandler()
                    {
                        Success = (obj) =>
                        {
                            CardInfoAndStatus status = obj as CardInfoAndStatus;
                            // Only lifecycle 3 goes on to read usage; any other value stops here
                            // and raises CheckCMPFail naming the card's status.
                            if (status.LifeCycle != 3)
                            {
                                CheckCMPFail(this, string.Format(ApplicationCore.lang("NBIOT_DEVICE_CAN_NOT_USE"), ApplicationCore.lang(MSISDNData.getStatusBystatus(status.LifeCycle))));
                                IsLoading = false;
                                return;
                            }
                            ApplicationCore.getGprsUsageInfoSinglePre(ApplicationCore.CMPSerialsNumber, data.MSISDN, new AppResultHandler()
                            {
                                Success = (info) =>
                                {
                                    GprsUsageInfo gui = info as GprsUsageInfo;
                                    // Copies the lifecycle onto the usage result so the subscriber
                                    // also sees the card status, which is always 3 here.
                                    gui.Status = status.LifeCycle;
                                    CheckCMPSuccessful(this, gui);
                                    IsLoading = false;
                                },
                                Fail = (ex) =>
                                {
                                    errorMessage = checkCMPMessage<GprsUsageInfo>(ex);
                                    CheckCMPFail(this, errorMessage);
                                    IsLoading = false;
                                }
                            });
                        },
                        Fail = (ex) => {
                            errorMessage = checkCMPMessage<CardInfoAndStatus>(ex);
                            CheckCMPFail(this, errorMessage);
                            IsLoading = false;
                        }
                    });
                },
                Fail = (ex) => {
                    // Unlike the later failure paths, this one uses the generic HPC text and reads
                    // no CMP error code.
                    IsLoading = false;
                    if (ex != null)
                    {
                        errorMessage = ApplicationCore.lang("HPC");
                    }
                    CheckCMPFail(this, errorMessage);
                }
            });
        }
        /// <summary>
        /// T must match the result type of the failing call, because the cast targets
        /// RemoteCMPAccessException&lt;T&gt;; the card lookup passes CardInfoAndStatus and the
        /// usage lookup passes GprsUsageInfo.
        /// </summary>
        string checkCMPMessage<T>(Exception ex)
        {
            RemoteCMPAccessException<T> cmpException = (RemoteCMPAccessException<T>)ex;
            // Error code "7" maps to the CMP_AUTH text; every other code maps to CMP_ID.
            if (cmpException.ErrorCode == "7")
            {
                return ApplicationCore.lang("CMP_AUTH");
            }
            else
            {
                return ApplicationCore.lang("CMP_ID");
            }
        }
    }
}
