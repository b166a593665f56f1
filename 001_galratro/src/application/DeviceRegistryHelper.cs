/*
 * Holds a working copy of the devices registered for one model and syncs it with the core. setup
 * must run first: it copies the matching core.ConnectedDevices and, when the device helper
 * supports nearby discovery, forwards that helper's list and status events. add, remove and update
 * change only the copy and raise RegistedDevicesUpdated. save compares the copy with the core's
 * list, registers new entries, unregisters missing ones, and reports to the caller once every call
 * has answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;
using System.Text;

namespace galratro.application {
	public class DeviceRegistryHelper {
		private AppCore core;

		public event EventHandler RegistedDevicesUpdated;
		public event EventHandler NearbyDevicesUpdated;
		public event EventHandler<bool> DiscoveryStatusChanged;
		private ISupportNearbyDiscovery discover;
	    private IDeviceHelper helper;

		private List<Device> devices;
		/// <summary>
		/// Returned by NearbyDevices when the helper has no discovery; it is created only in that
		/// case.
		/// </summary>
		private List<Device> Empty;

		public void setup(AppCore core, Device define, IDeviceHelper helper) {
			this.core = core;
			this.DeviceDefine = define;
        	this.helper = helper;
			if (helper is ISupportNearbyDiscovery) {
				discover = (ISupportNearbyDiscovery)helper;
			    discover.NearbyListUpdated += (d, e) => {
			        if (NearbyDevicesUpdated != null) {
			            NearbyDevicesUpdated(this, EventArgs.Empty);
			        }
			    };
                discover.DiscoveryStatusChanged += (sender, e) => {
                    if (DiscoveryStatusChanged != null) {
                        DiscoveryStatusChanged(this, e);
                    }
                };
			} else {
				Empty = new List<Device>();
			}
			// A separate list, so local edits leave the core's list untouched until save.
			devices = new List<Device>(core.ConnectedDevices.Where(d => d.id.Equals(define.id)));
		}

		public Device DeviceDefine { get; protected set; }
		public IReadOnlyList<Device> RegistedDevices {
			get { return devices; }
		}

		public IReadOnlyList<Device> NearbyDevices {
			get {
				if (helper is ISupportNearbyDiscovery) {
					return ((ISupportNearbyDiscovery)helper).NearbyDevices();
				} else {
					return Empty;
				}
			}
		}

        public void resetNearByDevices() {
            if(helper is ISupportNearbyDiscovery) {
                ((ISupportNearbyDiscovery)helper).reset();
            }
        }

		public bool IsSupportNearbyDiscovery {
			get { return discover != null; }
		}

		/// <summary>
		/// Always the inverse of IsSupportNearbyDiscovery.
		/// </summary>
		public bool IsSupportManualNewDevice {
			get { return discover == null; }
		}

		/// <summary>
		/// With discovery, the shared definition object itself is returned rather than a copy, so
		/// setting fields on the result changes DeviceDefine.
		/// </summary>
		public virtual Device newInstance() {
			if (IsSupportManualNewDevice) {
				return new Device {
					DeviceIdentifierId = DeviceDefine.id.ToString(),
					title = DeviceDefine.title,
					name = DeviceDefine.name,
					type = DeviceDefine.type,
					icon = DeviceDefine.icon,
					device_type = DeviceDefine.device_type,
				};
			} else {
				return DeviceDefine;
			}
		}


		public void add(Device device) {
			

		    switch (device.id) {
				//New FORA Diveice
			    case DeviceIdentifier.FORA_D40B:
			    case DeviceIdentifier.FORA_P30_PLUS:
			    case DeviceIdentifier.FORA_IR20:
			    case DeviceIdentifier.FORA_IR42:
			    case DeviceIdentifier.FORA_IR40:
			    case DeviceIdentifier.FORA_W600:
			    case DeviceIdentifier.FORA_P80:
			        // For these models, a code whose query part has udid=X replaces any stored
			        // device whose code contains X, so one unit is not listed twice. When none
			        // matches, the device is simply added.
			        var udid  = AppCore.parseQueryPart(device.connect_code)["udid"];
			        var other = devices.Find(_device => _device.connect_code.Contains(udid));
			        if(other != null)
			            devices.Remove(other);
			        break;
			}
			devices.Add(device);
			if (RegistedDevicesUpdated != null) {
				RegistedDevicesUpdated(this, EventArgs.Empty);
			}
		}

		public void remove(Device device) {
		    var target = device;
		    // For these models the stored entry is found by udid, so a newly built device with the
		    // same code removes it; if none matches, nothing is removed and no event fires. For
		    // other models the event fires even when the device was not in the list.
		    switch (device.id) {
				//New FORA Diveice
			    case DeviceIdentifier.FORA_D40B:
			    case DeviceIdentifier.FORA_P30_PLUS:
			    case DeviceIdentifier.FORA_IR20:
			    case DeviceIdentifier.FORA_IR42:
			    case DeviceIdentifier.FORA_IR40:
			    case DeviceIdentifier.FORA_W600:
			    case DeviceIdentifier.FORA_P80:
		            var udid = AppCore.parseQueryPart(device.connect_code)["udid"];
		            target = devices.Find(_device => _device.connect_code.Contains(udid));
		            break;
		    }
			if (target != null) {
				devices.Remove(target);
				if (RegistedDevicesUpdated != null) {
					RegistedDevicesUpdated(this, EventArgs.Empty);
				}
			}
		}

		public void update(int position, Device device) {
			// A position outside the list throws ArgumentOutOfRangeException.
			devices[position] = device;
			if (RegistedDevicesUpdated != null) {
				RegistedDevicesUpdated(this, EventArgs.Empty);
			}
		}

		public void save(AppResultHandler handler, string extension = null) {
			// added is the core's current list for this model. updated holds local entries missing
			// from it, which get registered, and removed holds core entries no longer held
			// locally, which get unregistered. Both are materialized as lists before any call
			// starts.
			var added = from d in core.ConnectedDevices where d.id == DeviceDefine.id select d;
			var updated = (from d in devices where added.Contains(d) == false select d).ToList();
			var removed = (from d in added where devices.Contains(d) == false select d).ToList();
			var failMessages = new StringBuilder();

			// Example: two new devices and one dropped give 3 jobs. After two successes and one
			// failure, handleJobs sees 3 == 2 + 1 and reports a single failure.
			int totalJobs = updated.Count() + removed.Count();
			int succesJobs = 0;
			int failJobs = 0;
		    
		    var handlerForoneJob = new AppResultHandler {
                Success = delegate (object result) {
                    succesJobs++;
                    handleJobs(totalJobs, succesJobs, failJobs, failMessages, handler);
                },
                Fail = delegate (Exception ex) {
                    failJobs++;
                    failMessages.AppendLine(ex.Message);
                    handleJobs(totalJobs, succesJobs, failJobs, failMessages, handler);
                }
            };

			// With no jobs, no callback would ever reach handleJobs, so success is reported here.
			if (updated.Count() == 0 && removed.Count() == 0 && handler != null)
				handler.Success(null);

            foreach (var newDevice in updated) {
                // A device without a connect code is not registered; it is counted as a finished
                // job so the total count is still met.
                if (newDevice.connect_code == null) {
                    handlerForoneJob.Success(null);
                    continue;
                }
                var connectCode = newDevice.connect_code;
                // A code such as "A1/B2" is sent as "A1" with extension "B2". The replaced
                // extension stays in effect for later devices and for the unregister calls.
                if (connectCode.Contains("/")) {
                    extension = connectCode.Split('/')[1];
                    connectCode = connectCode.Split('/')[0];
                }
	            core.registryDevice(newDevice, connectCode, newDevice.serialid, handlerForoneJob, extension);
            }

            foreach (var existsDevice in removed) {
				core.unregistryDevice(existsDevice, handlerForoneJob, extension);
            }
		}

		public void refresh() {
			if (discover == null) {
				return;
			}
			discover.refresh();
		}

		/// <summary>
		/// The counters arrive by value on each call. Only the call that completes the total
		/// reports, joining all failure messages one per line into one exception passed through
		/// core.lang.
		/// </summary>
		private void handleJobs(int total, int success, int fail, StringBuilder failMessages, AppResultHandler handler) {
			if (handler == null) {
				return;
			}
			if (total != (success + fail)) {
				return;
			}
			if (fail > 0) {
				handler.Fail(new Exception(core.lang(failMessages.ToString())));
			} else {
				handler.Success(null);
			}
		}
	}

	/// <summary>
	/// This class and the three below add no members and behave as DeviceRegistryHelper.
	/// </summary>
	public class CloudSportDeviceRegistryHelper : DeviceRegistryHelper {

	}

	public class CloudMeasureDeviceRegistryHelper : DeviceRegistryHelper {

	}

	public class FORARegistryHelper : DeviceRegistryHelper {

	}

    public class SoftwareDeviceRegistryHelper : DeviceRegistryHelper {
        
    }
}
