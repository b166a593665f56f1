/*
 * Wraps an IXvdsApi instance and turns its callbacks into .NET events. The constructor initializes
 * the API with a transport and language, which throws on failure. It then hands the non-null
 * callback delegates to the API and subscribes to power notifications. Each callback event from
 * IXvdsCallbacks goes to a public Callback*Received method. That method looks up the module by
 * handle in listModules, builds event args, and raises the client's event before the module's.
 * Dispose unregisters registered modules, drops the power subscription and callbacks, then
 * destroys the API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.Xvds
{
    public class XvdsClient : IXvdsClient, IDisposable
    {
        /// <summary>
        /// Delimiter that SplitXvdsMessage uses to break a multi-part message string.
        /// </summary>
        public const char MessageSeparator = '§';

        private PowerState powerState;

        /// <summary>
        /// Subscription cookie; -1 means not subscribed, and the subscribe and unsubscribe methods
        /// use its sign to decide whether to act.
        /// </summary>
        private short powerNotificationCookie = -1;

        private string language;

        /// <summary>
        /// Keyed by module handle, the key every module-bound callback looks up; the dictionary
        /// itself is locked while it is enumerated.
        /// </summary>
        internal SortedDictionary<int, IXvdsModule> listModules;

        /// <summary>
        /// Uses a new API and callbacks object, no transport and the language "EN".
        /// </summary>
        public XvdsClient()
			: this(new XvdsApi(), new XvdsCallbacks(), null, "EN")
		{
		}

        public XvdsClient(IXvdsApi xvdsApi, IXvdsCallbacks xvdsCallbacks, string transport, string language)
        {
            // A null callbacks object is replaced by a default one, but the API is required.
            if (xvdsApi == null)
            {
                throw new ArgumentNullException("xvdsApi");
            }

            this.Api = xvdsApi;
			this.Callbacks = xvdsCallbacks != null ? xvdsCallbacks : new XvdsCallbacks();
            // Each callback event is routed to a Callbacks_* forwarder, which calls the matching
            // public Callback*Received method.
            this.Callbacks.ConnectionStatusCallbackReceived += Callbacks_ConnectionStatusCallbackReceived;
            this.Callbacks.DataInputMessageCallbackReceived += Callbacks_DataInputMessageCallbackReceived;
            this.Callbacks.DatapointCallbackReceived += Callbacks_DatapointCallbackReceived;
            this.Callbacks.FaultCodeCallbackReceived += Callbacks_FaultCodeCallbackReceived;
            this.Callbacks.FaultInformationCallbackReceived += Callbacks_FaultInformationCallbackReceived;
            this.Callbacks.GaugeMessageCallbackReceived += Callbacks_GaugeMessageCallbackReceived;
            this.Callbacks.GeneralMessageCallbackReceived += Callbacks_GeneralMessageCallbackReceived;
            this.Callbacks.GenericDataInputMessageCallbackReceived += Callbacks_GenericDataInputMessageCallbackReceived;
            this.Callbacks.GenericMessageCallbackReceived += Callbacks_GenericMessageCallbackReceived;
            this.Callbacks.PowerNotificationCallbackReceived += Callbacks_PowerNotificationCallbackReceived;
			this.language = language;
			this.listModules = new SortedDictionary<int, IXvdsModule>();
			// Until a power notification arrives, PowerState reports no source, unknown battery
			// status and a charge of 0.
			this.powerState = new PowerState(PowerSource.None, BatteryStatus.Unknown, 0);

			// Initialize throws on a nonzero result, so on failure no callbacks are set and no
			// power subscription is made.
			this.Initialize(transport, this.language);
			this.SetPreRegistrationCallbacks();
            this.SetPostRegistrationCallbacks();
            this.SubscribePowerNotifications();
        }

        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;

        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;

        public event DatapointReceivedEventHandler DatapointReceived;

        public event FaultCodeReceivedEventHandler FaultCodeReceived;

        public event FaultInformationReceivedEventHandler FaultInformationReceived;

        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;

        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;

        public event GenericDataInputMessageReceivedEventHandler GenericDataInputMessageReceived;

        public event GenericMessageReceivedEventHandler GenericMessageReceived;

        public event PowerNotificationReceivedEventHandler PowerNotificationReceived;

        public event UnitTypeChangedEventHandler UnitTypeChanged;

        public IXvdsApi Api { get; private set; }

        private IXvdsCallbacks Callbacks { get; set; }

		/// <summary>
		/// Setting this only changes the stored value; the API was initialized with the language
		/// passed to the constructor.
		/// </summary>
		public string Language
		{
			get 
			{ 
				return language; 
			}

			set
			{
				language = value;
			}
		}

        /// <summary>
        /// Returns a new list copied under the lock and ordered by Handle, so callers can enumerate
        /// it while listModules changes.
        /// </summary>
        public IList<IXvdsModule> Modules
        {
            get
            {
                List<IXvdsModule> modules = null;

                lock (listModules)
                {
                    modules = new List<IXvdsModule>(from IXvdsModule module in listModules.Values orderby module.Handle select module);
                }

                return modules;
            }
        }

        /// <summary>
        /// Each power notification replaces this with a new object.
        /// </summary>
        public PowerState PowerState
        {
            get
            {
                return this.powerState;
            }
        }

        /// <summary>
        /// The new module is bound to this client but is not added to listModules here.
        /// </summary>
        public IXvdsModule CreateModule(AutoIdItem autoIdItem)
        {
            return new XvdsModule(this, autoIdItem);
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from calling Destroy a second time after an
        /// explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
			GC.SuppressFinalize(this);
        }

        public string GetDictionaryValue(string key)
        {
            // The buffer holds up to 256 characters; the length written back by the API is not
            // used, and any nonzero result throws XvdsException.
            short length = XvdsConstants.LongTextLength;
            StringBuilder sb = new StringBuilder(length);

            short result = this.Api.WI_GetDictionaryValue(key, sb, out length);

            if (result != 0)
            {
                throw new XvdsException(result);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unknown strings, null included, map to None; "CAN" maps to CAN500 and back, so this and
        /// GetStringFromProtocol round-trip for every listed name.
        /// </summary>
        public static Protocol GetProtocolFromString(string protocol)
        {
            switch (protocol)
            {
                case "J1708":
                    return Protocol.J1708;
                case "J1939":
                    return Protocol.J1939;
				case "OBDII":
					return Protocol.OBDII;
				case "160BAUD":
					return Protocol._160BAUD;
				case "J1850PWM":
					return Protocol.J1850PWM;
                case "J1850VPW":
                    return Protocol.J1850VPW;
                case "CAN":
                    return Protocol.CAN500;
                case "ALDL9600":
                    return Protocol.ALDL9600;
                case "ISO9141":
                    return Protocol.ISO9141;
                case "ISO15765":
                    return Protocol.ISO15765;
                case "ALDL8192":
                    return Protocol.ALDL8192;
                case "KWP2000":
                    return Protocol.KWP2000;
                default:
                    return Protocol.None;
            }
        }

        /// <summary>
        /// None maps to null; values not listed fall back to the enum member's name.
        /// </summary>
        public static string GetStringFromProtocol(Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.None:
                    return null;
                case Protocol.J1708:
                    return "J1708";
                case Protocol.OBDII:
                    return "OBDII";
                case Protocol.J1939:
                    return "J1939";
                case Protocol._160BAUD:
                    return "160BAUD";
                case Protocol.J1850PWM:
                    return "J1850PWM";
                case Protocol.J1850VPW:
                    return "J1850VPW";
                case Protocol.CAN500:
                    return "CAN";
                case Protocol.ALDL9600:
                    return "ALDL9600";
                case Protocol.ISO9141:
                    return "ISO9141";
                case Protocol.ISO15765:
                    return "ISO15765";
                case Protocol.ALDL8192:
                    return "ALDL8192";
                case Protocol.KWP2000:
                    return "KWP2000";
                default:
                    return protocol.ToString();
            }
        }

        /// <summary>
        /// A null value is stored as an empty string; a nonzero result throws XvdsException.
        /// </summary>
        public void SetDictionaryValue(string key, string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            short result = this.Api.WI_SetDictionaryValue(key, value);

            if (result != 0)
            {
                throw new XvdsException(result);
            }
        }

        /// <summary>
        /// Only registered modules are started, and the dictionary stays locked for the whole loop.
        /// </summary>
        public void StartVehicleApplicationQueryThreads()
        {
            lock (this.listModules)
            {
                foreach (var module in this.listModules)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.StartVehicleApplicationQueryThread();
                    }
                }
            }
        }

		/// <summary>
		/// Null or empty input gives an empty array; otherwise every separator splits and empty
		/// parts are kept, e.g. "A§B§" gives "A", "B" and "".
		/// </summary>
		public static string[] SplitXvdsMessage(string message)
		{
			var result = new List<string>();
			if (!string.IsNullOrEmpty(message))
			{
                result.AddRange(message.Split(MessageSeparator));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Like the other per-module loops, this skips unregistered modules and holds the lock
        /// throughout.
        /// </summary>
        public void SubscribeFaultCodeGroups()
        {
            lock (this.listModules)
            {
                foreach (var module in this.listModules)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.SubscribeFaultCodeGroups();
                    }
                }
            }
        }

        public void UnsubscribeFaultCodeGroups()
        {
            lock (this.listModules)
            {
                foreach (var module in this.listModules)
                {
                    if (module.Value.Registered)
                    {
                        module.Value.UnsubscribeFaultCodeGroups();
                    }
                }
            }
        }

        /// <summary>
        /// Dispose calls this after dropping the power subscription.
        /// </summary>
        public void ClearCallbacks()
        {
            this.Api.WI_ClearAllCallbacks();
        }

        /// <summary>
        /// Only non-null delegates are handed to the API; this group covers the data-input and
        /// generic message callbacks, and SetPostRegistrationCallbacks sets the rest. The
        /// constructor calls this one first.
        /// </summary>
        public void SetPreRegistrationCallbacks()
        {
            if (this.Callbacks.DataInputMessageCallback != null)
            {
                this.Api.WI_SetDataInputMsgCallBack(this.Callbacks.DataInputMessageCallback);
            }

            if (this.Callbacks.GenericDataInputMessageCallback != null)
            {
                this.Api.WI_SetGenericDataInputMsgCallBack(this.Callbacks.GenericDataInputMessageCallback);
            }

            if (this.Callbacks.GenericMessageCallback != null)
            {
                this.Api.WI_SetGenericMsgCallBack(this.Callbacks.GenericMessageCallback);
            }
        }

        public void SetPostRegistrationCallbacks()
        {
            if (this.Callbacks.ConnectionStatusCallback != null)
            {
                this.Api.WI_SetConnectionStatusCallBack(this.Callbacks.ConnectionStatusCallback);
            }

            if (this.Callbacks.DatapointCallback != null)
            {
                this.Api.WI_SetDPNotifyWithReasonCallBack(this.Callbacks.DatapointCallback);
            }

            if (this.Callbacks.FaultCodeCallback != null)
            {
                this.Api.WI_SetFaultCodeCallBack(this.Callbacks.FaultCodeCallback);
            }

            if (this.Callbacks.FaultInformationCallback != null)
            {
                this.Api.WI_SetFaultInfoCallBack(this.Callbacks.FaultInformationCallback);
            }

            if (this.Callbacks.GaugeMessageCallback != null)
            {
                this.Api.WI_SetGaugeMsgCallBack(this.Callbacks.GaugeMessageCallback);
            }

            if (this.Callbacks.GeneralMessageCallback != null)
            {
                this.Api.WI_SetGeneralMsgCallBack(this.Callbacks.GeneralMessageCallback);
            }
        }

        /// <summary>
        /// Does nothing when already subscribed or when there is no power callback; otherwise the
        /// API writes the new cookie into powerNotificationCookie.
        /// </summary>
        public void SubscribePowerNotifications()
        {
            if (this.powerNotificationCookie >= 0)
            {
                return;
            }

            if (this.Callbacks.PowerNotificationCallback != null)
            {
                IntPtr param = IntPtr.Zero;
                this.Api.WI_SubscribePowerNotifications(out this.powerNotificationCookie, this.Callbacks.PowerNotificationCallback, ref param);
            }
        }

        /// <summary>
        /// The cookie goes back to -1 only on success, so after a failed unsubscribe it stays set
        /// and a later call tries again.
        /// </summary>
        public void UnsubscribePowerNotifications()
        {
            if (this.powerNotificationCookie < 0)
            {
                return;
            }

            short result = this.Api.WI_UnsubscribePowerNotifications(this.powerNotificationCookie);

            if (result == 0)
            {
                this.powerNotificationCookie = -1;
            }
        }

        /// <summary>
        /// Any nonzero result becomes an InvalidOperationException, which aborts the constructor.
        /// </summary>
        private void Initialize(string transport, string language)
        {
            short result = this.Api.WI_Initialize(transport, language);

            if (result != 0)
            {
                throw new InvalidOperationException("Failed to initialize xVDS");
            }
        }

        /// <summary>
        /// Called on both Dispose paths, including from the finalizer.
        /// </summary>
        private void Destroy()
        {
            this.Api.WI_Destroy();
        }

        /// <summary>
        /// One of only two internal raisers, so other classes in the assembly can raise it; no
        /// event fires when no handler is attached.
        /// </summary>
        internal void OnConnectionStatusReceived(ConnectionStatusReceivedEventArgs e)
        {
            if (this.ConnectionStatusReceived != null)
            {
                this.ConnectionStatusReceived(this, e);
            }
        }

        private void OnDataInputMessageReceived(DataInputMessageReceivedEventArgs e)
        {
            if (this.DataInputMessageReceived != null)
            {
                this.DataInputMessageReceived(this, e);
            }
        }

        private void OnDatapointReceived(DatapointReceivedEventArgs e)
        {
            if (this.DatapointReceived != null)
            {
                this.DatapointReceived(this, e);
            }
        }

        private void OnFaultCodeReceived(FaultCodeReceivedEventArgs e)
        {
            if (this.FaultCodeReceived != null)
            {
                this.FaultCodeReceived(this, e);
            }
        }

        private void OnFaultInformationReceived(FaultInformationReceivedEventArgs e)
        {
            if (this.FaultInformationReceived != null)
            {
                this.FaultInformationReceived(this, e);
            }
        }

        private void OnGaugeMessageReceived(GaugeMessageReceivedEventArgs e)
        {
            if (this.GaugeMessageReceived != null)
            {
                this.GaugeMessageReceived(this, e);
            }
        }

        private void OnGeneralMessageReceived(GeneralMessageReceivedEventArgs e)
        {
            if (this.GeneralMessageReceived != null)
            {
                this.GeneralMessageReceived(this, e);
            }
        }

        private void OnGenericDataInputMessageReceived(GenericDataInputMessageReceivedEventArgs e)
        {
            if (this.GenericDataInputMessageReceived != null)
            {
                this.GenericDataInputMessageReceived(this, e);
            }
        }

        private void OnGenericMessageReceived(GenericMessageReceivedEventArgs e)
        {
            if (this.GenericMessageReceived != null)
            {
                this.GenericMessageReceived(this, e);
            }
        }

        private void OnPowerStatusReceived(PowerNotificationReceivedEventArgs e)
        {
            if (this.PowerNotificationReceived != null)
            {
                this.PowerNotificationReceived(this, e);
            }
        }

        /// <summary>
        /// UnitTypeChanged is raised only through this internal method, which this class itself
        /// never calls.
        /// </summary>
        internal void OnUnitTypeChanged(UnitTypeChangedEventArgs e)
        {
            if (this.UnitTypeChanged != null)
            {
                this.UnitTypeChanged(this, e);
            }
        }

        /// <summary>
        /// The Callbacks_* handlers pass their arguments unchanged to the public Callback*Received
        /// methods, which can also be called directly.
        /// </summary>
        private void Callbacks_ConnectionStatusCallbackReceived(int moduleHandle, short statusCode)
        {
            this.CallbackConnectionStatusReceived(moduleHandle, statusCode);
        }

        private void Callbacks_DataInputMessageCallbackReceived(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            this.CallbackDataInputMessageReceived(moduleHandle, title, message, type, max, min, data, reason);
        }

        private void Callbacks_DatapointCallbackReceived(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            this.CallbackDatapointReceived(moduleHandle, vdsid, timestamp, reasonCode, rawData, englishData, metricData, alternateData);
        }

        private void Callbacks_FaultCodeCallbackReceived(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            this.CallbackFaultCodeReceived(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }

        private void Callbacks_FaultInformationCallbackReceived(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            this.CallbackFaultInformationReceived(moduleHandle, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID, freezeFrameCategoryName);
        }

        private void Callbacks_GaugeMessageCallbackReceived(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            this.CallbackGaugeMessageReceived(moduleHandle, title, message, rangeHigh, rangeLow, value, units, reason);
        }

        private void Callbacks_GeneralMessageCallbackReceived(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            this.CallbackGeneralMessageReceived(moduleHandle, title, message, number, choices, reason);
        }

        private void Callbacks_GenericDataInputMessageCallbackReceived(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            this.CallbackGenericDataInputMessageReceived(message, buttonReason, iconReason, ref result, responseMessagePtr, bufferSize, passwordChar);
        }

        private void Callbacks_GenericMessageCallbackReceived(string message, int buttonReason, int iconReason, ref int result)
        {
            this.CallbackGenericMessageReceived(message, buttonReason, iconReason, ref result);
        }

        private void Callbacks_PowerNotificationCallbackReceived(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            this.CallbackPowerNotificationReceived(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }

        /// <summary>
        /// The status is validated before the module lookup, so an undefined code throws even for
        /// an unknown handle. The module's status is set before either event fires, so handlers
        /// already see the new value.
        /// </summary>
        public void CallbackConnectionStatusReceived(int moduleHandle, short statusCode)
        {
			if (!Enum.IsDefined(typeof(ConnectionStatus), statusCode))
			{
				throw new ArgumentOutOfRangeException("statusCode");
			}
			
            // Callbacks for handles not in listModules are dropped silently; each module-bound
            // callback below does the same.
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
			module.ConnectionStatus = (ConnectionStatus) statusCode;

            ConnectionStatusReceivedEventArgs e = new ConnectionStatusReceivedEventArgs(module, (ConnectionStatus) statusCode);
            this.OnConnectionStatusReceived(e);
            module.OnConnectionStatusReceived(e);
        }

        public void CallbackDataInputMessageReceived(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            DataInputMessageReceivedEventArgs e = new DataInputMessageReceivedEventArgs(module, title, message, type, max, min, data, reason);
            this.OnDataInputMessageReceived(e);
            module.OnDataInputMessageReceived(e);
        }

        /// <summary>
        /// The new datapoint serves as a search key in SubscribedDatapoints. If an equal one is
        /// subscribed, that instance is updated instead, so subscribers holding it see the new
        /// values. Ids that are not subscribed still raise events, using the new object.
        /// </summary>
        public void CallbackDatapointReceived(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            XvdsDatapoint datapoint = new XvdsDatapoint(module, this.Api, vdsid);

            lock (module.SubscribedDatapoints)
            {
                int index = module.SubscribedDatapoints.IndexOf(datapoint);

                if (index >= 0)
                {
                    datapoint = (XvdsDatapoint) module.SubscribedDatapoints[index];
                }
            }
            
            datapoint.Timestamp = timestamp;
            datapoint.ValueType = reasonCode;
            datapoint.RawValue = rawData;
            datapoint.EnglishValue = englishData;
            datapoint.MetricValue = metricData;
            datapoint.AlternateValue = alternateData;

            DatapointReceivedEventArgs e = new DatapointReceivedEventArgs(datapoint);
            this.OnDatapointReceived(e);
            module.OnDatapointReceived(e);
        }

        /// <summary>
        /// A new fault code is the search key in FaultCodes and a match is reused. Otherwise the
        /// new one is filled in and appended. Both events fire in either case.
        /// </summary>
        public void CallbackFaultCodeReceived(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            // The faultLength bytes behind the pointer are copied into managed memory before any
            // other work.
            byte[] faultDataBuf = new byte[faultLength];
            Marshal.Copy(faultData, faultDataBuf, 0, (int) faultLength);
            XvdsFaultCode faultCode = new XvdsFaultCode(module, this.Api, groupId, faultId, key);

            var faultCodes = module.FaultCodes;
            int index;
            
            lock (faultCodes)
            {
                index = module.FaultCodes.IndexOf(faultCode);

                if (index >= 0)
                {
                    faultCode = (XvdsFaultCode) module.FaultCodes[index];
                }
            }

			// Index information and basic information are fetched only for codes not found in the
			// list, and basic information also requires IsDefined.
			if (index == -1)
			{
				faultCode.GetIndexInformation();

				if (faultCode.IsDefined)
				{
					faultCode.GetBasicInformation();
				}
			}

            faultCode.FaultData = faultDataBuf;

            // Attributes are refreshed on every callback, with a separate path for undefined
            // codes.
            if (faultCode.IsDefined)
            {
				faultCode.UpdateAttributes();
            }
            else
            {
                faultCode.UpdateAttributesUndefined();
            }

            // Associated datapoints are fetched only for active codes that are PIDs or that show
            // an associated parameter.
            if (faultCode.IsActive)
            {
                if (faultCode.IsPid || faultCode.ShowAssociatedParameter)
				{
					faultCode.GetAssociatedDatapoints();
				}
			}

            // The code is added only if no equal code is already in the list at this point, so it
            // appears at most once.
            lock (module.FaultCodes)
            {
                if (!module.FaultCodes.Contains(faultCode))
                {
                    module.FaultCodes.Add(faultCode);
                }
            }

            FaultCodeReceivedEventArgs e = new FaultCodeReceivedEventArgs(faultCode);
            this.OnFaultCodeReceived(e);
            module.OnFaultCodeReceived(e);
        }

        /// <summary>
        /// Copies 256 bytes from freezeFrameCategoryName and decodes as UTF-8 only the bytes before
        /// the first zero byte.
        /// </summary>
        public void CallbackFaultInformationReceived(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            byte[] buffer = new byte[XvdsConstants.LongTextLength];
            Marshal.Copy(freezeFrameCategoryName, buffer, 0, buffer.Length);
            int nullByteIndex = Array.IndexOf(buffer, (byte) 0, 0, buffer.Length);
            string name = Encoding.UTF8.GetString(buffer, 0, nullByteIndex);

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            FaultInformationReceivedEventArgs e = new FaultInformationReceivedEventArgs(module, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID, name);
            this.OnFaultInformationReceived(e);
            module.OnFaultInformationReceived(e);
        }

        public void CallbackGaugeMessageReceived(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            GaugeMessageReceivedEventArgs e = new GaugeMessageReceivedEventArgs(module, title, message, rangeHigh, rangeLow, value, units, reason);
            this.OnGaugeMessageReceived(e);
            module.OnGaugeMessageReceived(e);
        }

        public void CallbackGeneralMessageReceived(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            if (!this.listModules.ContainsKey(moduleHandle))
            {
                return;
            }

            XvdsModule module = (XvdsModule) this.listModules[moduleHandle];
            GeneralMessageReceivedEventArgs e = new GeneralMessageReceivedEventArgs(module, title, message, number, choices, reason);
            this.OnGeneralMessageReceived(e);
            module.OnGeneralMessageReceived(e);
        }

        /// <summary>
        /// Not tied to a module, so only the client event fires. The buffer's current contents are
        /// read as UTF-16 and offered to handlers as ResponseMessage, and whatever they leave there
        /// is written back.
        /// </summary>
        public void CallbackGenericDataInputMessageReceived(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
			string responseMessage = Marshal.PtrToStringUni(responseMessagePtr);
			
            GenericDataInputMessageReceivedEventArgs e = new GenericDataInputMessageReceivedEventArgs(message, buttonReason, iconReason, result, responseMessage, bufferSize, passwordChar);

            this.OnGenericDataInputMessageReceived(e);
            char[] messageChars = e.ResponseMessage.ToCharArray();
            // The reply is cut to leave room for a null terminator. With a buffer of 10 and a
            // 14-character reply, only the first 9 are copied back, followed by a null.
            int length = messageChars.Length >= bufferSize ? bufferSize - 1 : messageChars.Length;
            // With a bufferSize of 0 or less, length is negative and nothing is written back,
            // though result is still set.
            if (length >= 0)
            {
                Marshal.Copy(messageChars, 0, responseMessagePtr, length);
                // The terminator is a two-byte zero at byte offset length*2, since each UTF-16
                // char takes two bytes; a 9-char reply ends at byte 18.
                Marshal.WriteInt16(responseMessagePtr, length * 2, 0);
            }
            result = e.Result;
        }

        /// <summary>
        /// The incoming result is the event's starting value, and a handler's change to e.Result
        /// goes back to the caller through ref.
        /// </summary>
        public void CallbackGenericMessageReceived(string message, int buttonReason, int iconReason, ref int result)
        {
            GenericMessageReceivedEventArgs e = new GenericMessageReceivedEventArgs(message, buttonReason, iconReason, result);
            this.OnGenericMessageReceived(e);
            result = e.Result;
        }

        /// <summary>
        /// PowerState is replaced before the event fires, so handlers that read the property see
        /// the new values.
        /// </summary>
        public void CallbackPowerNotificationReceived(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            this.powerState = new PowerState(powerSource, batteryFlag, batteryCurrentChargeValue);
            PowerNotificationReceivedEventArgs e = new PowerNotificationReceivedEventArgs(powerSource, batteryFlag, batteryCurrentChargeValue);
            this.OnPowerStatusReceived(e);
        }

        /// <summary>
        /// Module unregistration, power unsubscription and callback clearing run only from Dispose;
        /// Destroy runs on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.listModules)
                {
                    // ToList iterates over a copy, so the loop is unaffected if Unregister changes
                    // listModules.
                    foreach (var module in this.listModules.ToList())
                    {
                        if (module.Value.Registered)
                        {
                            module.Value.Unregister();
                        }
                    }
                }

                this.UnsubscribePowerNotifications();
                this.ClearCallbacks();
			}

            this.Destroy();
        }

        /// <summary>
        /// Runs only when Dispose was not called, and then only destroys the API.
        /// </summary>
        ~XvdsClient()
        {
            this.Dispose(false);
        }
    }
}
