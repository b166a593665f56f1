/*
 * Finishes a device binding and then imports the bound device's readings. initHelper checks the
 * binding result, finds the connected device by serial id and hands it to the device helper; query
 * must follow a successful initHelper. query reads records from the device's last saved transfer
 * time and records the new time. It then saves the values through the core after a one-second
 * delay, moves the user's overview dates to the latest reading of each kind and releases the
 * helper.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace galratro.application
{
    public class OmronTransferViewModel : ViewModelBase
    {
        private IDeviceHelper helper;
        private AppCore core;
        private Device define;
        public OmronTransferViewModel(AppCore core, IDeviceHelper helper) : base(core)
        {
            this.core = core ;
            this.helper = helper;
        }

        /// <summary>
        /// queryPart must hold result and serialId, since the indexer throws on a missing key; any
        /// result other than "0" is reported as a binding failure.
        /// </summary>
        public void initHelper(IDictionary<string, string> queryPart)
        {
            if (!queryPart["result"].Equals("0"))
            {
                triggerException(new AppException(ApplicationCore.lang("FAIL_TO_BIND_DEVICE")));
                return;
            }
            var serialid = queryPart["serialId"];
            // Takes the first connected device whose code contains the serial id.
            define = core.ConnectedDevices.FirstOrDefault(d => d.connect_code.Contains(serialid));
            if (define == null)
            {
                triggerException(new AppException(core.lang("SPECIFIED_DEVICE_NOT_FOUND")));
                return;
            }
            helper.initialize(define);
        }

        public void query(AppResultHandler handler)
        {
            // Despite the names, end is the start of the read range, taken from the saved time for
            // this device, and start is now; the range runs to ten hours past now.
            var end = core.timeConfig(define.connect_code);
            var start = DateTime.Now;
            helper.queryValues(end, start.AddHours(10),
                new AppResultHandler<IEnumerable<MeasureValue>>
                {
                    Success = rsStore =>
                    {
                        // The new time is stored before the values are saved, so the next query
                        // starts from now even if saving fails.
                        core.timeConfig(define.connect_code, start);
                        Task.Delay(1000).ContinueWith(__ =>
                        {
                            core.updateValues(rsStore.ToList<object>(), new AppResultHandler
                            {
                                Success = _ =>
                                {
                                    var vs = rsStore.ToList().OrderBy(v => v.local_date_time);
                                    // After sorting by local time, LastOrDefault gives the latest
                                    // reading of each kind; the exact type comparison means
                                    // subclasses of these types are not picked.
                                    var bp = vs.Where(o => o.GetType() == typeof(BloodPressure)).LastOrDefault();
                                    var bg = vs.Where(o => o.GetType() == typeof(BloodSugar)).LastOrDefault();
                                    var bf = vs.Where(o => o.GetType() == typeof(BodyFat)).LastOrDefault();
                                    var bmi = vs.Where(o => o.GetType() == typeof(BMI)).LastOrDefault();
                                    var ov = core.CurrentUser.Overview;
                                    if (bp != null && ov.bpdata != null)
                                    {
                                        ov.bpdata.date_time = ((BloodPressure)bp).date_time;
                                    }
                                    if (bg != null && ov.bgdata != null)
                                    {
                                        ov.bgdata.date_time = ((BloodSugar)bg).date_time;
                                    }
                                    if (bf != null && ov.body_fatdata != null)
                                    {
                                        ov.body_fatdata.date_time = ((BodyFat)bf).date_time;
                                    }
                                    if (bmi != null && ov.bmidata != null)
                                    {
                                        ov.bmidata.date_time = ((BMI)bmi).date_time;
                                    }
                                    handler.Success(rsStore);
                                    helper.release();
                                },
                                Fail = ex =>
                                {
                                    handler.Fail(ex);
                                    helper.release();
                                }
                            }); ;
                        });
                    },
                    Fail = ex =>
                    {
                        handler.Fail(ex);
                    }
                }); ;
        }
    }
}
