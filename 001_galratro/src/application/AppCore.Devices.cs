/*
 * Turns health readings and their condition enums into hex color strings for several screens and
 * into localization keys, and manages the device lists behind registration and syncing. The value
 * overloads of color and colorForGraph first classify a reading with check, then pick a color for
 * the resulting condition. initDeviceIO must run first: it creates the device lists, the lock and
 * the Bluetooth helper that every later member uses, and releaseDevice sets the lists to null
 * again. Registering and unregistering either go through the remote service and then reload the
 * remote list, or edit _connectedLocalDevices and store it; both paths end by merging the two
 * lists into _connectedDevices. prepareDevice and unprepareDevice start and stop device discovery,
 * and a 30-second timer syncs values from connected devices.
 */
using galratro;
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace galratro.application
{
  public abstract partial class AppCore
  {
    /// <summary>
    /// Each value overload classifies the reading with check, passing the user where that
    /// classification needs one, and reuses the condition overload below, so both paths give the
    /// same color.
    /// </summary>
    public string color(MuscleRatio value) { return color(check(value)); }
    public string color(BodyFat value, User user) { return color(check(value, user)); }
    public string color(BodyTemperature value) { return color(check(value)); }
    public string color(Pulse value) { return color(check(value)); }

    public string color(Step value, User user) { return color(check(value, user)); }


    /// <summary>
    /// Every color mapping in this file returns "#FFFFFF" for a member it does not list; this
    /// list-view palette gives Unknown its own color and shows Normal in gray.
    /// </summary>
    public string color(BloodPressureCondition condition)
    {
      switch (condition)
      {
        case BloodPressureCondition.Normal: return "#999999"; 
        case BloodPressureCondition.Light: return "#f5b421";
        case BloodPressureCondition.Middle: return "#fe6622";
        case BloodPressureCondition.Heavy: return "#f01d85";
        case BloodPressureCondition.Unknown: return "#00a499";
      }

      return "#FFFFFF";
    }

    /// <summary>
    /// Home palette: like color(BloodPressureCondition), but Normal is green and Unknown is not
    /// listed, so Unknown returns white.
    /// </summary>
    public string colorforHome(BloodPressureCondition condition)
    {
      switch (condition)
      {
        case BloodPressureCondition.Normal: return "#4dbc00";
        case BloodPressureCondition.Light: return "#f5b421";
        case BloodPressureCondition.Middle: return "#fe6622";
        case BloodPressureCondition.Heavy: return "#f01d85";
      }

      return "#FFFFFF";
    }

    public string colorforHome(BloodSugarCondition condition)
    {
      switch (condition)
      {
        case BloodSugarCondition.Lower: return "#108faa";
        case BloodSugarCondition.Normal: return "#4dbc00";
        case BloodSugarCondition.WarnHigher: return "#f5b421";
        case BloodSugarCondition.Higher: return "#f01d85";
      }

      return "#FFFFFF";
    }
    /// <summary>
    /// Analysis palette: uppercase hex values, and a default branch that returns gray for Unknown
    /// or any other unlisted value instead of white.
    /// </summary>
    public string colorForAnalysis(BloodPressureCondition condition)
    {
      switch (condition)
      {
        case BloodPressureCondition.Normal: return "#4DBC00";
        case BloodPressureCondition.Light: return "#F3B108";
        case BloodPressureCondition.Middle: return "#FF601B";
        case BloodPressureCondition.Heavy: return "#D6026B";
        default:
          return "#C6C6C6";
      }
    }

    public string colorForAnalysis(BloodSugarCondition condition)
    {
      switch (condition)
      {
        case BloodSugarCondition.Lower: return "#108FAA";
        case BloodSugarCondition.Normal: return "#4DBC00";
        case BloodSugarCondition.WarnHigher: return "#F3B108";
        case BloodSugarCondition.Higher: return "#D6026B";
        default:
          return "#C6C6C6";
      }
    }

    /// <summary>
    /// Same palette as colorforHome(BloodSugarCondition), except that Normal is gray here.
    /// </summary>
    public string color(BloodSugarCondition condition)
    {
      switch (condition)
      {
        case BloodSugarCondition.Lower: return "#108faa";
        case BloodSugarCondition.Normal: return "#999999";
        case BloodSugarCondition.WarnHigher: return "#f5b421";
        case BloodSugarCondition.Higher: return "#f01d85";
      }

      return "#FFFFFF";
    }

    public string color(BMICondition condition)
    {
      switch (condition)
      {
        case BMICondition.Slim: return "#108faa";
        case BMICondition.Normal: return "#999999";
        case BMICondition.OverWeight: return "#fe6622";
        case BMICondition.Fat: return "#f01d85";
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// Only Normal is mapped for this condition, and likewise in the BMR and MuscleRatio overloads
    /// below; any other member comes back white.
    /// </summary>
    public string color(OffFatCondition condition)
    {
      switch (condition)
      {
        case OffFatCondition.Normal: return "#999999";
      }

      return "#FFFFFF";
    }

    public string color(BMRCondition condition)
    {
      switch (condition)
      {
        case BMRCondition.Normal: return "#999999"; 
      }
      return "#FFFFFF";
    }

    public string color(MuscleRatioCondition condition)
    {
      switch (condition)
      {
        case MuscleRatioCondition.Normal: return "#999999"; 
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// Fat shares the alarm color used for the highest level of the other conditions.
    /// </summary>
    public string color(BodyFatCondition condition)
    {
      switch (condition)
      {
        case BodyFatCondition.Normal: return "#999999"; 
        case BodyFatCondition.Fat: return "#f01d85";
      }
      return "#FFFFFF";
    }

    public string color(BodyTemperatureCondition condition)
    {
      switch (condition)
      {
        case BodyTemperatureCondition.Low: return "#108faa";
        case BodyTemperatureCondition.Normal: return "#999999"; 
        case BodyTemperatureCondition.High: return "#f01d85";
      }
      return "#FFFFFF";
    }

    public string color(PulseCondition condition)
    {

      switch (condition)
      {
        case PulseCondition.Slow: return "#108faa";
        case PulseCondition.Normal: return "#999999"; 
        case PulseCondition.Fast: return "#f01d85";
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// Unlike the other lists, the reached state is green here and the not-reached state is gray.
    /// </summary>
    public string color(StepCondition conditon)
    {
      switch (conditon)
      {
        case StepCondition.Reached: return "#4dbc00"; 
        case StepCondition.NotReached: return "#999999"; 
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// The graph variants classify the raw value themselves and use green for Normal where the list
    /// palette uses gray, so a normal BMI is "#4dbc00" on a graph and "#999999" in a list.
    /// </summary>
    public string colorForGraph(BMI value)
    {
      var condition = check(value);
      switch (condition)
      {
        case BMICondition.Slim: return "#108faa";
        case BMICondition.Normal: return "#4dbc00";
        case BMICondition.OverWeight: return "#fe6622";
        case BMICondition.Fat: return "#f01d85";
      }
      return "#FFFFFF";
    }

    public string colorForGraph(OffFat value)
    {
      var condition = check(value);
      switch (condition)
      {
        case OffFatCondition.Normal: return "#4dbc00"; 
      }
      return "#FFFFFF";
    }

    public string colorForGraph(BMR value)
    {
      var condition = check(value);
      switch (condition)
      {
        case BMRCondition.Normal: return "#4dbc00";
      }
      return "#FFFFFF";
    }

    public string colorForGraph(MuscleRatio value)
    {
      var condition = check(value);
      switch (condition)
      {
        case MuscleRatioCondition.Normal: return "#4dbc00"; 
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// BodyFat is the only graph overload that needs a User, because check classifies body fat
    /// using that user.
    /// </summary>
    public string colorForGraph(BodyFat value, User user)
    {
      var condition = check(value, user);
      switch (condition)
      {
        case BodyFatCondition.Normal: return "#4dbc00"; 
        case BodyFatCondition.Fat: return "#f01d85";
      }
      return "#FFFFFF";
    }

    public string colorForGraph(BodyTemperature value)
    {
      var condition = check(value);
      switch (condition)
      {
        case BodyTemperatureCondition.Low: return "#108faa";
        case BodyTemperatureCondition.Normal: return "#4dbc00";
        case BodyTemperatureCondition.High: return "#f01d85";
      }
      return "#FFFFFF";
    }

    /// <summary>
    /// Each lang overload builds a resource key from a fixed prefix, an underscore and the
    /// upper-cased enum member name, for example BloodPressureCondition.Light gives
    /// "BLOOD_PRESSURE_LIGHT"; renaming an enum member changes the key that is looked up.
    /// </summary>
    public string lang(BloodPressureCondition condition)
    {
      return lang("BLOOD_PRESSURE"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(BloodSugarCondition condition)
    {
      return lang("BLOOD_SUGAR"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(BMICondition condition)
    {
      return lang("BMI"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(OffFatCondition condition)
    {
      return lang("OFF_FAT"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(BMRCondition condition)
    {
      return lang("BMR"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(MuscleRatioCondition condition)
    {
      return lang("MUSCLE_RATIO"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(BodyFatCondition condition)
    {
      return lang("BODY_FAT"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(BodyTemperatureCondition condition)
    {
      return lang("BODY_TEMPERATURE"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(PulseCondition condition)
    {
      return lang("PULSE"+ "_" +condition.ToString().ToUpper());
    }
    public string lang(StepCondition condition)
    {
      return lang("STEP"+ "_" +condition.ToString().ToUpper());
    }

    /// <summary>
    /// initDeviceIO points these at the same list objects as _availableDevices and
    /// _connectedDevices, so later changes to those lists show here without any reassignment.
    /// </summary>
    public IReadOnlyList<Device> AvailableDevices { get; private set; }
    public IReadOnlyList<Device> ConnectedDevices { get; private set; }

    /// <summary>
    /// While this is non-null, the ListedDeviceFound handler attached in prepareDevice does not
    /// raise SyncDeviceRequest.
    /// </summary>
    public Device RequestedDevice
    {
      get { return _requestedDevice; }
    }
    public event Action<Device> SyncDeviceRequest;
    public Step StepByToday { get; set; }
    public event Action<IEnumerable<MeasureValue>> SyncDeviceSuccess;
    /// <summary>
    /// The disconnect handler attached in EnableBluetoothIfNeeded raises this with a null
    /// exception, so subscribers must accept null.
    /// </summary>
    public event Action<Exception> SyncDeviceFail;

    /// <summary>
    /// Acts only when the helper implements ISupportWatchList. The disconnect handler is attached
    /// before the WatchList checks, so it is in place even when the method returns early; Bluetooth
    /// is enabled only when the watch list has at least one entry.
    /// </summary>
    public void EnableBluetoothIfNeeded()
    {
      if (_blehelper is ISupportWatchList)
      {
				var d = (ISupportWatchList)_blehelper;
				d.DeviceDisconnected += (sender, e) => SyncDeviceFail?.Invoke(null);
        if (d.WatchList == null)
          return;

        if (d.WatchList.Count > 0)
          Task.Factory.StartNew(() => {
            
						// Blocks the pool thread for 500 ms before EnableBluetooth runs; the
						// caller has already returned by then.
						Task.Delay(500).Wait();
            
						EnableBluetooth();
          });
      }
    }

    #region Configure Device Private

    /// <summary>
    /// Must run before any other member in this file, since they all use these lists and
    /// _blehelper; newBTDeviceHelper supplies the helper for this platform.
    /// </summary>
    private void initDeviceIO()
    {
      _deviceListLock = new ReaderWriterLockSlim();
      _availableDevices = new List<Device>();
      _connectedDevices = new List<Device>();
      _connectedRemoteDevices = new List<Device>();
      _connectedLocalDevices = new List<Device>();
      _requestedDevice = null;
      AvailableDevices = _availableDevices;
      ConnectedDevices = _connectedDevices;
      _blehelper = newBTDeviceHelper();
    }

    /// <summary>
    /// isPrepareDevice is set only at the end of the background task, and unprepareDevice clears it
    /// again. The task loads the remote list, then the local one, then merges them, so the merge
    /// sees both lists.
    /// </summary>
    private void prepareDevice()
    {
      if (isPrepareDevice)
        return;

      Task.Factory.StartNew(() =>
      {
        flowRetriveRemoteConnectedDevices();
        flowRetriveLocalConnectedDevices();
        flowMergeConnectedDevices();
        // Raised after the merge so that listeners read the combined connected list.
        on(ConnectedDeviceListUpdated);

        if (_blehelper is ISupportWatchList)
        {
					var d = (ISupportWatchList)_blehelper;
					// 此處用本地的 _requestedDevice 做動態的 DeviceFound反饋
					d.ListedDeviceFound += (object sender, Device device) =>
          {
            // A found device is passed on only when no request is pending and something is
            // subscribed to SyncDeviceRequest.
            if (_requestedDevice != null)
              return;

            if (SyncDeviceRequest == null)
              return;

            SyncDeviceRequest(device);
          };
					// The handler is attached before enable() so it is in place once the helper
					// starts reporting devices.
					d.enable();
        }

        // Runs after the helper has been enabled; it starts Bluetooth only if the watch list
        // already has entries.
        EnableBluetoothIfNeeded();

        isPrepareDevice = true;
      });
    }

    /// <summary>
    /// Takes the three list references before starting the task, so the task clears the lists that
    /// existed at call time; it also stops the sync timer, disables the helper, empties the watch
    /// list and sets it to null, then resets isPrepareDevice so prepareDevice can run again.
    /// </summary>
    private void unprepareDevice()
    {
      var connectedDevices = _connectedDevices;
      var connectedLocalDevices = _connectedLocalDevices;
      var connectedRemoteDevices = _connectedRemoteDevices;
      Task.Factory.StartNew(() =>
      {
        connectedDevices.Clear();
        connectedLocalDevices.Clear();
        connectedRemoteDevices.Clear();
        timerStop();

        if (_blehelper is ISupportWatchList)
        {
					var d = (ISupportWatchList)_blehelper;
					if (d.WatchList != null)
          {
						d.disable();
						d.ListedDeviceFound -= _syncConnectedBLEDevice;
            d.WatchList.Clear();
          }
          d.WatchList = null;
        }

        isPrepareDevice = false;
      });
    }

    private void releaseDevice()
    {
      // unprepareDevice runs later on the pool and clears the lists it took when called, while the
      // lock is disposed and the list fields set to null right away.
      unprepareDevice();
      _deviceListLock.Dispose();
      _availableDevices = null;
      _connectedDevices = null;
      _connectedLocalDevices = null;
      _connectedRemoteDevices = null;
      _blehelper.release();
    }
    /// <summary>
    /// Runs the sync for this device on the caller's thread with this as the sender, then clears
    /// the pending request.
    /// </summary>
    public void queryValuesOfDevice(Device device)
    {
      _syncConnectedBLEDevice(this, device);
      // 不管成功失敗，將 _requestedDevice 清空，以避免影響 BleDevice Search
      removeRequestedDevice(device);
    }

    /// <summary>
    /// The argument is ignored: whichever device is pending gets cleared, and addRequestedDevice
    /// replaces any earlier request.
    /// </summary>
    public void removeRequestedDevice(Device device)
    {
      _requestedDevice = null;
    }
    public void addRequestedDevice(Device device)
    {
      _requestedDevice = device;
    }
    #endregion // Configure Device

    #region Configure Device Public

    public event EventHandler ConnectedDeviceListUpdated;

    /// <summary>
    /// Maps the measurement type to a device_type string and counts connected devices of that type;
    /// types not listed, such as BMR, keep a count of 0 and give false. For example,
    /// typeof(BloodSugar) with one connected "bg" device gives true.
    /// </summary>
    public bool hasDeviceForMeasureValue(Type type)
    {
      var result = false;
      int count = 0;

      if (type == typeof(BloodPressure))
        count = ConnectedDevices.Where(p => p.device_type == "bp").Count();
      if (type == typeof(BloodSugar))
        count = ConnectedDevices.Where(p => p.device_type == "bg").Count();
      if (type == typeof(Step))
        count = ConnectedDevices.Where(p => p.device_type == CFG_NOTIFY_STEP).Count();
      if (type == typeof(BodyFat))
        count = ConnectedDevices.Where(p => p.device_type == "bodyfat").Count();
      if (type == typeof(BMI))
        count = ConnectedDevices.Where(p => p.device_type == "bmi").Count();
      if (type == typeof(Pulse))
        count = ConnectedDevices.Where(p => p.device_type == "pulse").Count();
      if (type == typeof(BodyTemperature))
        count = ConnectedDevices.Where(p => p.device_type == "temperature").Count();

      if (count > 0)
        result = true;

      return result;
    }

    /// <summary>
    /// Compares ids only, so any connected device of the same model matches, whatever its
    /// connect_code.
    /// </summary>
    public bool hasDevice(Device device) {
      return _connectedDevices.Count (d => d.id.Equals(device.id)) > 0;
    }

    /// <summary>
    /// Throws if the model is not among the available devices. The first switch group gets a cloud
    /// helper set up without the Bluetooth helper, the next three identifiers throw
    /// NotSupportedException, and any other identifier leaves result null unless the name check
    /// below replaces it.
    /// </summary>
    public DeviceRegistryHelper getDeviceRegistryHelper(DeviceIdentifier deviceId)
    {
      DeviceRegistryHelper result = null;

      var availableDevice = _availableDevices.FirstOrDefault(d => d.id == deviceId);
      if (availableDevice == null)
        throw new Exception("Specified model not available.");

      switch (deviceId)
      {
        case DeviceIdentifier.APEXBIO:
        case DeviceIdentifier.OSTAR:
        case DeviceIdentifier.FORA_D40G:
        case DeviceIdentifier.FORA_NB_IOT:
        case DeviceIdentifier.eBPM200PT:
          result = new CloudMeasureDeviceRegistryHelper();
          result.setup(this, availableDevice, null);
          break;
        case DeviceIdentifier.MISFIT:
        case DeviceIdentifier.SOFT_COUNTER:
        case DeviceIdentifier.MIBAND:
          throw new NotSupportedException("Use AppCore.registryDevice() directly.");
        default:
          break;
      }

      // This FORA check runs after the switch, so FORA_D40G ends up with the nearby-discovery
      // helper (it pairs by Bluetooth) while FORA_NB_IOT keeps the cloud helper. It casts _blehelper
      // without a type check and throws if the helper lacks ISupportNearbyDiscovery.
      if (deviceId != DeviceIdentifier.FORA_NB_IOT && deviceId.ToString().Contains("FORA"))
      {
        result = new FORARegistryHelper();
        ((ISupportNearbyDiscovery)_blehelper).DeviceFilter = availableDevice.model;
        result.setup(this, availableDevice, _blehelper);
      }

      return result;
    }

    /// <summary>
    /// Removes the filter set by getDeviceRegistryHelper, with the same unchecked cast to
    /// ISupportNearbyDiscovery.
    /// </summary>
    public void CleanDeviceFilter()
    {
      ((ISupportNearbyDiscovery)_blehelper).DeviceFilter = null;
    }
    
		/// <summary>
		/// Fails through the handler if the model is not available, and otherwise registers clone()
		/// of the available entry. The first two groups run on a pool task and report from that
		/// thread. The Bluetooth group runs on the caller's thread, and the last group replaces any
		/// entry of the same model. Identifiers not listed fall to default and never call the
		/// handler.
		/// </summary>
		public void registryDevice(DeviceIdentifier deviceId, string connectionString, string serialid, AppResultHandler handler, string extension = null)
    {
      log("registryDevice " + deviceId.ToString());

      var availableDevice = _availableDevices.FirstOrDefault(d => d.id == deviceId);
      if (availableDevice == null)
      {
        Fail(handler,new AppException("Specified device model not found."));
        return;
      }

      var device = availableDevice.clone();
      // Only the two identifiers tested here send their own name to removeCloudSteps; all others
      // send an empty string.
      string cloudStepId = device.id == DeviceIdentifier.MIBAND || device.id == DeviceIdentifier.GARMIN ? device.id.ToString() : string.Empty;
      switch (deviceId)
      {
        case DeviceIdentifier.MISFIT:
        case DeviceIdentifier.MIBAND:
        case DeviceIdentifier.APEXBIO:
        case DeviceIdentifier.OSTAR:
        case DeviceIdentifier.FORA_D40G:
        case DeviceIdentifier.GARMIN:
        case DeviceIdentifier.FORA_NB_IOT:
        case DeviceIdentifier.eBPM200PT:
          Task.Factory.StartNew(() =>
          {
            try
            {
              var token = string.Empty;
              token = CurrentUser.Token;

              // device.type "0" marks a step counter. Before one is registered, the cloud steps
              // are removed, the remote list is reloaded and every local step device is dropped
              // and stored, which leaves a single step source.
              if (device.type == "0")
              {
                service.removeCloudSteps(token, cloudStepId);
                flowRetriveRemoteConnectedDevices();
                _connectedLocalDevices.RemoveAll(d => d.type == "0");
                flowStoreLocalConnectedDevices();

                if (device.id != DeviceIdentifier.SOFT_COUNTER)
                  StepByToday = null;
                syncOverview(CurrentUser);
              }

              // Registers remotely, then reloads the remote and local lists and merges them, so
              // the new device appears in ConnectedDevices before Success is called.
              service.setDevice(token, connectionString, device.id.ToString(),extension);
              flowRetriveRemoteConnectedDevices();
              flowRetriveLocalConnectedDevices();
              flowMergeConnectedDevices();
              if (device.type == "0")
                CurrentUser.StepCounterSource = device.id;

              Success(handler,device);
            }
            catch (Exception ex)
            {
              Fail(handler,ex);
            }
          });
          break;
        case DeviceIdentifier.SOFT_COUNTER:
          Task.Factory.StartNew(() =>
          {
            try
            {
              var token = string.Empty;
              token = CurrentUser.Token;
              if (device.type == "0")
              {
                service.removeCloudSteps(token, cloudStepId);
                flowRetriveRemoteConnectedDevices();
                _connectedLocalDevices.RemoveAll(d => d.type == "0");
                flowStoreLocalConnectedDevices();
              }
              // This identifier is kept only in local storage, with connectionString as its
              // connect_code; nothing is sent to setDevice.
              device.connect_code = connectionString;
              _connectedLocalDevices.Add(device);
              flowStoreLocalConnectedDevices();
              flowMergeConnectedDevices();
              syncOverview(CurrentUser);
              CurrentUser.StepCounterSource = device.id;
              Success(handler,device);
            }
            catch (Exception ex)
            {
              Fail(handler,ex);
            }
          });
          break;
        case DeviceIdentifier.FORA_D40B:
        case DeviceIdentifier.FORA_P30_PLUS:
        case DeviceIdentifier.OSERIO:
        case DeviceIdentifier.FORA_IR20:
        case DeviceIdentifier.FORA_IR42:
        case DeviceIdentifier.FORA_IR40:
        case DeviceIdentifier.FORA_W600:
        case DeviceIdentifier.FORA_P80:
          // Synchronous branch: the serial id is kept with the device, and flowSyncWatchList
          // updates the Bluetooth watch list from the merged list.
          device.connect_code = connectionString;
          device.serialid = serialid;
          _connectedLocalDevices.Add(device);
          flowStoreLocalConnectedDevices();
          flowMergeConnectedDevices();
          flowSyncWatchList();
          // The device time is pushed only when this serialid appears exactly once after the
          // merge; if the same serial is registered again there are two entries, the count is 2
          // and no update is sent.
          if (_connectedDevices.Where(p => p.serialid == serialid).Count() == 1)
          {
            updateDeviceTime(deviceId, device);
          }
          Success(handler,device);
          break;
        case DeviceIdentifier.OMRON_HEM_7280T:
        case DeviceIdentifier.OMRON_HBF_254C:
          device.connect_code = connectionString;
          log("registryDevice connect_code: "+ connectionString,"info");
          // Removes any stored entry of the same model first, so local storage holds at most one
          // device per model id.
          _connectedLocalDevices.RemoveAll(p => p.id == device.id);
          _connectedLocalDevices.Add(device);
          flowStoreLocalConnectedDevices();
          flowMergeConnectedDevices();
          Success(handler,device);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Calls the service synchronously on the caller's thread; on failure it reports to
    /// handler.Fail when one is given and returns an empty string.
    /// </summary>
    public String getGarminOauthConfirmUrl( AppResultHandler handler)
    {
			var url = string.Empty;
      try
      {
        url =  service.getGarminOauthConfirmUrl(CurrentUser.Token).url;
      }
      catch (Exception ex)
      {
        if (handler != null)
          handler.Fail?.Invoke(ex);
      }
			return url;
    }

    /// <summary>
    /// Same shape as the method above: a synchronous service call that returns an empty string when
    /// it fails.
    /// </summary>
    public String getXiaomiConfirmUrl(AppResultHandler handler)
    {
			var url = string.Empty;
      try
      {
        url = service.getXiaomiConfirmUrl(CurrentUser.Token).url;
      }
      catch (Exception ex)
      {
        handler.Fail(ex);
      }
			return url;
    }

    /// <summary>
    /// Pushes the time only for the Bluetooth group and only when the helper implements
    /// ISupportUpdateDeviceTime; otherwise it does nothing.
    /// </summary>
    void updateDeviceTime(DeviceIdentifier deviceId, Device device)
    {
      switch (deviceId)
      {
        case DeviceIdentifier.FORA_D40B:
        case DeviceIdentifier.FORA_P30_PLUS:
        case DeviceIdentifier.OSERIO:
        case DeviceIdentifier.FORA_IR20:
        case DeviceIdentifier.FORA_IR42:
        case DeviceIdentifier.FORA_IR40:
        case DeviceIdentifier.FORA_W600:
        case DeviceIdentifier.FORA_P80:
          if (_blehelper is ISupportUpdateDeviceTime)
          {
            ((ISupportUpdateDeviceTime)_blehelper).UpdateDeviceTime(device);
          }
          break;
        default:
          break;
      }
    }

    public void registryDevice(Device device, string connectionString, string serialid, AppResultHandler handler, string extension = null)
    {
      registryDevice(device.id, connectionString, serialid, handler, extension);
    }

    /// <summary>
    /// Passes the device's own connect_code, so the lookup finds that exact connected entry and not
    /// just any entry of the same model.
    /// </summary>
    public void unregistryDevice(Device device, AppResultHandler handler, string extension = null)
    {
      unregistryDevice(device.id, device.connect_code, handler, extension);
    }

    /// <summary>
    /// Looks up the merged list by both id and connect_code. When nothing matches, the software
    /// counter fails with a localized message and other models fail with a plain one; unlisted
    /// identifiers reach default and never call the handler.
    /// </summary>
    public void unregistryDevice(DeviceIdentifier deviceId, string connectionString, AppResultHandler handler, string extension = null)
    {
      log("unregistryDevice " + deviceId.ToString());

      var device = _connectedDevices.FirstOrDefault(d => d.id == deviceId && d.connect_code == connectionString);
      if (device == null)
      {
        Fail(
          handler,
          new AppException((deviceId == DeviceIdentifier.SOFT_COUNTER) ? lang("GOOGLE_OAUTH_REQUEST_FAIL") : "Specified device not connected.")
        );
        return;
      }
      // Computed the same way as in registryDevice, so removing a step source clears the cloud
      // steps stored under that source's name.
      string cloudStepId = device.id == DeviceIdentifier.MIBAND || device.id == DeviceIdentifier.GARMIN ? device.id.ToString() : string.Empty;
      switch (deviceId)
      {
        case DeviceIdentifier.MISFIT:
        case DeviceIdentifier.MIBAND:
        case DeviceIdentifier.APEXBIO:
        case DeviceIdentifier.OSTAR:
        case DeviceIdentifier.FORA_D40G:
        case DeviceIdentifier.GARMIN:
        case DeviceIdentifier.FORA_NB_IOT:
        case DeviceIdentifier.eBPM200PT:
          Task.Factory.StartNew(() =>
          {
            try
            {
              var token = string.Empty;
              token = CurrentUser.Token;
              if (device.type == "0")
              {
                service.removeCloudSteps(token, cloudStepId);
              }
              service.removeDevice(token, connectionString, device.id.ToString(),extension);
              flowRetriveRemoteConnectedDevices();
              flowMergeConnectedDevices();
              // Each cloud branch resets the step source to Unknown, whatever the device type.
              CurrentUser.StepCounterSource = DeviceIdentifier.Unknown;
              Success(handler,device);

            }
            catch (Exception ex)
            {
              Fail(handler,ex);
            }
          });
          break;
        case DeviceIdentifier.SOFT_COUNTER:
          Task.Factory.StartNew(() =>
          {
            try
            {
              var token = string.Empty; 
              token = CurrentUser.Token;
              if (device.type == "0")
              {
                service.removeCloudSteps(token, cloudStepId);
                flowRetriveRemoteConnectedDevices();
              }
              // Removes the step counter from local storage and stores the list before merging, so
              // ConnectedDevices no longer shows it.
              _connectedLocalDevices.Remove(device);
              flowStoreLocalConnectedDevices();
              flowMergeConnectedDevices();
              CurrentUser.StepCounterSource = DeviceIdentifier.Unknown;
              Success(handler,device);
            }
            catch (Exception ex)
            {
              Fail(handler,ex);
            }
          });
          break;
        case DeviceIdentifier.FORA_D40B:
        case DeviceIdentifier.FORA_P30_PLUS:
        case DeviceIdentifier.OSERIO:
        case DeviceIdentifier.FORA_IR20:
        case DeviceIdentifier.FORA_IR42:
        case DeviceIdentifier.FORA_IR40:
        case DeviceIdentifier.FORA_W600:
        case DeviceIdentifier.FORA_P80:
          // Synchronous branch; flowSyncWatchList runs after the merge, so the removed device
          // leaves the Bluetooth watch list.
          _connectedLocalDevices.Remove(device);
          flowStoreLocalConnectedDevices();
          flowMergeConnectedDevices();
          flowSyncWatchList();
          Success(handler,device);
          break;
        case DeviceIdentifier.OMRON_HEM_7280T:
        case DeviceIdentifier.OMRON_HBF_254C:
          _connectedLocalDevices.Remove(device);
          flowStoreLocalConnectedDevices();
          flowMergeConnectedDevices();
          Success(handler,device);
          break;
        default:
          break;
      }
    }

    #endregion
    /// <summary>
    /// Creates the timer only once: first tick after 30 s, then every 30 s. timerLock makes
    /// overlapping ticks wait their turn, and a tick does nothing while IsBTConnnected is true.
    /// </summary>
    protected void timerStart() {
      if (timer == null) {
        timer = new Timer((obj) => {
          lock(timerLock) {
            
						if (IsBTConnnected)
              return; 
            this._syncConnectedDeviceValues();
            uploadHealthPhoto(null);
          }
        }, null, 30 * 1000, 30 * 1000);
      }
    }
    /// <summary>
    /// Can be called more than once; after it runs, timerStart creates a new timer.
    /// </summary>
    private void timerStop() {
      if (timer == null) {
        return;
      }
      timer.Dispose();
      timer = null;
    }

    /// <summary>
    /// Returns at once. The sync runs about 3 s later on a continuation, and any exception is
    /// logged instead of reaching the caller.
    /// </summary>
    public void syncConnectedDeviceValues()
    {
      Task.Delay(3000).ContinueWith(_ => {
        try {
          _syncConnectedDeviceValues();
        }
        catch(Exception e) {
          log(e.Message, "syncConnectedDeviceValues", e.StackTrace);
        }
      });
    }

    /// <summary>
    /// The login check fails on the caller's thread. Otherwise the service call and both handler
    /// callbacks run on a pool task, which reads the token when it starts.
    /// </summary>
    public void getDeviceIntro(DeviceIdentifier id, AppResultHandler handler)
    {
      if (CurrentUser == null || string.IsNullOrEmpty(CurrentUser.Token)) {
        handler.Fail(new Exception("Current user hasn't login yet."));
        return;
      }
      Task.Factory.StartNew(() =>
      {
        try
        {
					var token = CurrentUser.Token;
          var dev = service.getDeviceInfo(token, id.ToString());
          handler.Success(dev);
        }
        catch (Exception ex)
        {
          handler.Fail(ex);
        }
      });
    }
  }
}
