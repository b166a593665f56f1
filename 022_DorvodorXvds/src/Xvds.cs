/*
 * Holds the data carriers of the Xvds layer: a fixed-size byte record for one auto-ID entry,
 * immutable value holders, and event-argument classes that bring messages, datapoints, fault codes
 * and status changes from a module to handlers. AutoIdItem is the only type with layout logic;
 * each of its properties except Children decodes or overwrites a fixed byte range of one shared
 * array. Several event-argument classes expose a settable Handled, Result or ResponseMessage, so a
 * handler can pass an answer back to the code that raised the event. LogSettings holds logging
 * options with a default size limit, and Util holds DEBUG-only output hooks and an integer parse
 * helper.
 */
namespace Dorvodor.Xvds {

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Text;
	#pragma warning disable 82
	#pragma warning disable 108

	#region Nested classes.

	#region Nested AutoIdItem class.
	/// <summary>
	/// Wraps one 3176-byte record. Reading a property decodes bytes, and setting one overwrites
	/// them in place. The fields lie back to back: each string field takes twice its character
	/// count in bytes, and its offset plus that length gives the next offset. The last field, the
	/// serial number, ends at 2664 + 512 = 3176, which is Size.
	/// </summary>
	public class AutoIdItem {
		public const int Size = 3176;
		const int makeStringSize = 10;
		const int vinStringSize = 18;
		const int fullStringSize = 256;
		const int applicationNameOffset = 0;
		/// <summary>
		/// Equals 512, the byte length of a 256-character field. The getters of every full-length
		/// string also pass it as the byte count, not only as this offset.
		/// </summary>
		const int associatedMakeOffset = fullStringSize * 2;
		/// <summary>
		/// 532 = 512 + 10 × 2, directly after the 20-byte AssociatedMake field.
		/// </summary>
		const int ecuIdOffset = 532;
		const int protocolOffset = 534;
		const int moduleIdOffset = 536;
		const int parentModuleIdOffset = 538;
		const int usageCountModuleIdOffset = 540;
		const int fallbackModuleIdOffset = 542;
		/// <summary>
		/// 544 + 512 = 1056, so this field ends where registrationStatusOffset begins.
		/// </summary>
		const int fallbackApplicationNameOffset = 544;
		const int registrationStatusOffset = 1056;
		const int isVisibleOffset = 1058;
		/// <summary>
		/// isVisible and isCritical take one byte each, because BitConverter.GetBytes(bool) yields
		/// a single byte. That is why familyIndexOffset can start at 1060.
		/// </summary>
		const int isCriticalOffset = 1059;
		const int familyIndexOffset = 1060;
		const int ecuNameLongOffset = 1062;
		const int ecuNameShortOffset = 1574;
		const int channelOffset = 2086;
		/// <summary>
		/// BusSpeed spans four bytes, 2088 to 2091, so canHeaderTypeOffset starts at 2092.
		/// </summary>
		const int busSpeedOffset = 2088;
		const int canHeaderTypeOffset = 2092;
		const int vinOffset = 2094;
		const int receivedMakeOffset = 2130;
		const int scanModeOffset = 2150;
		const int receivedModelOffset = 2152;
		/// <summary>
		/// 2152 + 512 = 2664.
		/// </summary>
		const int receivedSerialNumberOffset = receivedModelOffset + fullStringSize * 2;
		byte[] data; //3176+

		/// <summary>
		/// Keeps a reference to the caller's array, so property writes change that array and Data
		/// returns the same instance. The length isn't checked, so if the array is shorter than
		/// Size, any accessor whose range passes the end throws.
		/// </summary>
		public AutoIdItem(byte[] data) {
			Initialize();
			this.data = data;
		}

		/// <summary>
		/// Starts from an all-zero record: numbers read 0, flags read false and strings read empty.
		/// </summary>
		public AutoIdItem() {
			Initialize();
			data = new byte[Size];
			}

		/// <summary>
		/// Both constructors call this, so Children is never null after construction. The list
		/// isn't part of the byte record.
		/// </summary>
		void Initialize() {
			Children = new List<AutoIdItem>();
			}

		/// <summary>
		/// Returns the live buffer rather than a copy, so changing its bytes changes what the
		/// properties return.
		/// </summary>
		public byte[] Data {
			get { return data; }
			}

		public string ApplicationName {
			get {
				// Decodes all 512 bytes as UTF-16LE and keeps the text before the first NUL. For
				// example, "ECM" followed by zero bytes reads back as "ECM". A field without any
				// NUL returns all 256 characters.
				return Encoding.Unicode.GetString(data, applicationNameOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				// Starts from a zeroed buffer, so the whole field is rewritten and a shorter value
				// leaves no tail of an older one. Null stores an all-zero field that reads back
				// empty. Longer values are cut to 256 characters, and an exactly 256-character
				// value fills the field with no terminating NUL.
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, applicationNameOffset);
				}
			}

		public string AssociatedMake {
			get {
				// Reads only 20 bytes, that is 10 characters, from offset 512 to 531.
				return Encoding.Unicode.GetString(data, associatedMakeOffset, makeStringSize * 2).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[makeStringSize * 2];
				if (value != null) {
					// Same zero-fill pattern with a 10-character cap. "ABCDEFGHIJKL" is stored and
					// read back as "ABCDEFGHIJ".
					var len = Math.Min(value.Length, makeStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, associatedMakeOffset);
				}
			}

		public short EcuId {
			// Two bytes, in the byte order that BitConverter uses on the running machine. The
			// numeric fields below use the same scheme.
			get { return BitConverter.ToInt16(data, ecuIdOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, ecuIdOffset); }
			}

		public Protocol Protocol {
			// A stored number that no Protocol member names still comes back as that numeric value
			// through the cast.
			get { return (Protocol) BitConverter.ToInt16(data, protocolOffset); }
			set { BitConverter.GetBytes((short) value).CopyTo(data, protocolOffset); }
			}

		public short ModuleId {
			get { return BitConverter.ToInt16(data, moduleIdOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, moduleIdOffset); }
			}

		public short ParentModuleId {
			get { return BitConverter.ToInt16(data, parentModuleIdOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, parentModuleIdOffset); }
			}

		public short UsageCountModuleId {
			get { return BitConverter.ToInt16(data, usageCountModuleIdOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, usageCountModuleIdOffset); }
			}

		public short FallbackModuleId {
			get { return BitConverter.ToInt16(data, fallbackModuleIdOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, fallbackModuleIdOffset); }
			}

		public string FallbackApplicationName {
			get {
				// Same layout as ApplicationName, but in bytes 544 to 1055.
				return Encoding.Unicode.GetString(data, fallbackApplicationNameOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, fallbackApplicationNameOffset);
				}
			}

		public RegistrationStatus RegistrationStatus {
			// Two bytes read through a short and cast, so the same rules as for Protocol apply.
			get { return (RegistrationStatus) BitConverter.ToInt16(data, registrationStatusOffset); }
			set { BitConverter.GetBytes((short) value).CopyTo(data, registrationStatusOffset); }
			}

		public bool IsVisible {
			// ToBoolean returns true for any nonzero byte. The setter writes only byte 1058, as 1
			// or 0, so isCritical in the next byte stays untouched.
			get { return BitConverter.ToBoolean(data, isVisibleOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, isVisibleOffset); }
			}

		public bool IsCritical {
			get { return BitConverter.ToBoolean(data, isCriticalOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, isCriticalOffset); }
			}

		public short FamilyIndex {
			get { return BitConverter.ToInt16(data, familyIndexOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, familyIndexOffset); }
			}

		public string EcuLongName {
			get {
				// Covers bytes 1062 to 1573.
				return Encoding.Unicode.GetString(data, ecuNameLongOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, ecuNameLongOffset);
				}
			}

		public string EcuShortName {
			get {
				// Covers bytes 1574 to 2085, ending where channelOffset starts.
				return Encoding.Unicode.GetString(data, ecuNameShortOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, ecuNameShortOffset);
				}
			}

		public short Channel {
			get { return BitConverter.ToInt16(data, channelOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, channelOffset); }
			}

		public uint BusSpeed {
			get { return BitConverter.ToUInt32(data, busSpeedOffset); }
			// In the default unchecked context the int cast keeps the bit pattern. A speed of
			// 3,000,000,000 is therefore stored as the same four bytes and reads back unchanged
			// through ToUInt32.
			set { BitConverter.GetBytes((int) value).CopyTo(data, busSpeedOffset); }
			}

		public short CanHeaderType {
			get { return BitConverter.ToInt16(data, canHeaderTypeOffset); }
			set { BitConverter.GetBytes(value).CopyTo(data, canHeaderTypeOffset); }
			}

		public string Vin {
			get {
				// 18 characters, that is 36 bytes, from 2094 to 2129. A 17-character value leaves
				// one zero character behind it as a terminator.
				return Encoding.Unicode.GetString(data, vinOffset, vinStringSize * 2).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[vinStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, vinStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, vinOffset);
				}
			}

		public string ReceivedMake {
			get {
				return Encoding.Unicode.GetString(data, receivedMakeOffset, makeStringSize * 2).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[makeStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, makeStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, receivedMakeOffset);
				}
			}

		public AutoIdScanMode ScanMode {
			// Stored as two bytes through a short, so only the low 16 bits survive in the enum.
			get { return (AutoIdScanMode) BitConverter.ToInt16(data, scanModeOffset); }
			set { BitConverter.GetBytes((short) value).CopyTo(data, scanModeOffset); }
			}

		public string ReceivedModel {
			get {
				// Covers bytes 2152 to 2663. The two bytes before it belong to ScanMode.
				return Encoding.Unicode.GetString(data, receivedModelOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, receivedModelOffset);
				}
			}

		public string ReceivedSerialNumber {
			get {
				// The last field, bytes 2664 to 3175, ending exactly at Size.
				return Encoding.Unicode.GetString(data, receivedSerialNumberOffset, associatedMakeOffset).Split(new char[] { (char) 0 })[0].TrimEnd('\0');
				}
			set {
				var buffer = new byte[fullStringSize * 2];
				if (value != null) {
					var len = Math.Min(value.Length, fullStringSize);
					Encoding.Unicode.GetBytes(value.ToCharArray(), 0, len, buffer, 0);
					}
				buffer.CopyTo(data, receivedSerialNumberOffset);
				}
			}

		/// <summary>
		/// Can be replaced by callers. Because it lives outside data, a record rebuilt from Data
		/// alone starts with an empty list.
		/// </summary>
		public IList<AutoIdItem> Children {
			get;
			set;
			}

		public override string ToString() {
			// Labels EcuId as Address in the text.
			return string.Format("{0}: ModuleId={1}, Address={2}, Protocol={3}, ApplicationName={4}", base.ToString(), ModuleId, EcuId, Protocol, ApplicationName);
			}
		}
	#endregion

	#region Nested Bookmark class.
	/// <summary>
	/// An immutable pair of a bookmark kind and an integer timestamp, checked once at construction.
	/// </summary>
	public class Bookmark {
		BookmarkType bookmarkType;
		int timestamp;

		public Bookmark(BookmarkType bookmarkType, int timestamp) {
			// Enum.IsDefined accepts only values that some member names. An unnamed number, or an
			// OR of several members that no single member names, throws
			// ArgumentOutOfRangeException naming the parameter.
			if (! Enum.IsDefined(typeof(BookmarkType), bookmarkType)) {
				throw new ArgumentOutOfRangeException("bookmarkType");
				}
			this.bookmarkType = bookmarkType;
			this.timestamp = timestamp;
			}

		public BookmarkType BookmarkType {
			get {
				return bookmarkType;
				}
			}

		public int Timestamp {
			get {
				return timestamp;
				}
			}

		public override string ToString() {
			return string.Format("Bookmark: Type = {0}, Timestamp = {1}", bookmarkType, timestamp);
			}
		}
	#endregion

	#region Nested ConnectionStatusReceivedEventArgs class.
	/// <summary>
	/// A read-only pairing of the module and the connection status it reported.
	/// </summary>
	public class ConnectionStatusReceivedEventArgs : EventArgs {
		IXvdsModule module;
		ConnectionStatus status;

		public ConnectionStatusReceivedEventArgs(IXvdsModule module, ConnectionStatus status) {
			this.module = module;
			this.status = status;
			}

		public ConnectionStatus ConnectionStatus {
			get {
				return status;
				}
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}
		}
	#endregion

	#region Nested DataInputMessageReceivedEventArgs class.
	public class DataInputMessageReceivedEventArgs : EventArgs {
		/// <summary>
		/// Starts false. A handler sets Handled to true to show it has dealt with the input
		/// request, while every other value stays read-only.
		/// </summary>
		bool handled;
		IXvdsModule module;
		int reason;
		short type;
		string title;
		string message;
		string max;
		string min;
		string data;

		public DataInputMessageReceivedEventArgs(IXvdsModule module, string title, string msg, short type, string max, string min, string data, int reason) {
			this.module = module;
			this.title = title;
			this.message = msg;
			this.type = type;
			this.max = max;
			this.min = min;
			this.data = data;
			this.reason = reason;
			}

		public string Data {
			get {
				return data;
				}
			}

		public bool Handled {
			get {
				return handled;
				}
			set {
				handled = value;
				}
			}

		public string MaximumValue {
			get {
				return max;
				}
			}

		public string MinimumValue {
			get {
				return min;
				}
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}

		public string Message {
			get {
				return message;
				}
			}

		public int Reason {
			get {
				return reason;
				}
			}

		public string Title {
			get {
				return title;
				}
			}

		public short Type {
			get {
				return type;
				}
			}
		}
	#endregion

	#region Nested DatapointEnum class.
	/// <summary>
	/// Built only inside this assembly because the constructor is internal. Instances never change
	/// after construction.
	/// </summary>
	public class DatapointEnum {
		readonly int id;
		readonly int resourceId;
		readonly int value;
		readonly string description;

		internal DatapointEnum(string description, int id, int resourceId, int value) {
			this.description = description;
			this.id = id;
			this.resourceId = resourceId;
			this.value = value;
			}

		public string Description {
			get {
				return description;
				}
			}

		public int Id {
			get {
				return id;
				}
			}

		public int ResourceId {
			get {
				return resourceId;
				}
			}

		public int Value {
			get {
				return value;
				}
			}

		/// <summary>
		/// Delegates to ==, so Equals and the operator always agree.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
				}
			var dpe = obj as DatapointEnum;
			if (dpe == null) {
				return false;
				}
			// Both operands are typed as DatapointEnum, so this calls the overloaded operator
			// below rather than comparing references.
			return dpe == this;
			}

		public override int GetHashCode() {
			// Hashes only value and description, the fields that == compares, so equal instances
			// get equal hashes. A null description hashes value alone, which fits == treating two
			// null descriptions as equal.
			if (description == null) {
				return value.GetHashCode();
				}
			return description.GetHashCode() ^ value.GetHashCode();
			}

		public override string ToString() {
			return string.Format("Value={0}, Description={1}", value, description);
			}

		public static bool operator ==(DatapointEnum enum1, DatapointEnum enum2) {
			// Casting to object forces a reference comparison that doesn't re-enter this operator.
			// It also makes two nulls equal.
			if ((object) enum1 == (object) enum2) {
				return true;
				}
			if ((object) enum1 == null || (object) enum2 == null) {
				return false;
				}
			// id and resourceId are ignored. Two entries with value 2 and description "Open" but
			// ids 5 and 9 compare equal. String == compares contents ordinally.
			return (enum1.value == enum2.value && enum1.description == enum2.description);
			}

		public static bool operator !=(DatapointEnum enum1, DatapointEnum enum2) {
			return !(enum1 == enum2);
			}
		}
	#endregion

	#region Nested DatapointReceivedEventArgs class.
	public class DatapointReceivedEventArgs : EventArgs {
		IXvdsDatapoint datapoint;

		public DatapointReceivedEventArgs(IXvdsDatapoint datapoint) {
			this.datapoint = datapoint;
			}

		public IXvdsDatapoint Datapoint {
			get {
				return datapoint;
				}
			}
		}
	#endregion

	#region Nested FaultCodeAttribute struct.
	/// <summary>
	/// As a struct, its default value has all three strings null, and ToString prints them as
	/// empty.
	/// </summary>
	public struct FaultCodeAttribute {
		string description;
		string name;
		string value;

		public FaultCodeAttribute(string description, string name, string value) {
			this.description = description;
			this.name = name;
			this.value = value;
			}

		public string Description {
			get {
				return description;
				}
			}

		public string Name {
			get {
				return name;
				}
			}

		public string Value {
			get {
				return value;
				}
			}

		public override string ToString() {
			return string.Format("Description: {0}, Name: {1}, Value: {2}", description, name, value);
			}
		}
	#endregion

	#region Nested FaultCodeGroup struct.
	/// <summary>
	/// An id paired with a cookie value, read-only after construction.
	/// </summary>
	public struct FaultCodeGroup {
		int cookie;
		uint id;

		public FaultCodeGroup(uint id, int cookie) {
			this.id = id;
			this.cookie = cookie;
			}

		public int Cookie {
			get {
				return cookie;
				}
			}

		public uint Id {
			get {
				return id;
				}
			}

		public override string ToString() {
			// With id 7 and cookie 3 this gives "FaultCodeGroup: {ID = 7, Cookie = 3}".
			return "FaultCodeGroup: {ID = " + id + ", Cookie = " + cookie + "}";
			}
		}
	#endregion

	#region Nested FaultCodeReceivedEventArgs class.
	public class FaultCodeReceivedEventArgs : EventArgs {
		IXvdsFaultCode faultCode;

		public FaultCodeReceivedEventArgs(IXvdsFaultCode faultCode) {
			this.faultCode = faultCode;
			}

		public IXvdsFaultCode FaultCode {
			get {
				return faultCode;
				}
			}
		}
	#endregion

	#region Nested FaultInformationReceivedEventArgs class.
	/// <summary>
	/// Carries the module, the header and fault texts, and the freeze-frame flag with its category
	/// id and name, all fixed at construction.
	/// </summary>
	public class FaultInformationReceivedEventArgs : EventArgs {
		IXvdsModule module;
		string headerText;
		string faultText;
		bool freezeFrameAvailable;
		int freezeFrameCategoryId;
		string freezeFrameCategorySymbolicName;

		public FaultInformationReceivedEventArgs(IXvdsModule module, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryId, string freezeFrameCategorySymbolicName) {
			this.module = module;
			this.headerText = headerText;
			this.faultText = faultText;
			this.freezeFrameAvailable = freezeFrameAvailable;
			this.freezeFrameCategoryId = freezeFrameCategoryId;
			this.freezeFrameCategorySymbolicName = freezeFrameCategorySymbolicName;
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}

		public string HeaderText {
			get {
				return headerText;
				}
			}

		public string FaultText {
			get {
				return faultText;
				}
			}

		public bool FreezeFrameAvailable {
			get {
				return freezeFrameAvailable;
				}
			}

		public int FreezeFrameCategoryId {
			get {
				return freezeFrameCategoryId;
				}
			}

		public string FreezeFrameCategorySymbolicName {
			get {
				return freezeFrameCategorySymbolicName;
				}
			}
		}
	#endregion

	#region Nested GaugeMessageReceivedEventArgs class.
	/// <summary>
	/// Carries a value with its low and high range and units. A handler marks it dealt with through
	/// Handled, which starts false.
	/// </summary>
	public class GaugeMessageReceivedEventArgs : EventArgs {
		IXvdsModule module;
		string title;
		string message;
		int rangeHigh;
		int rangeLow;
		int value;
		string units;
		int reason;
		bool handled;

		public GaugeMessageReceivedEventArgs(IXvdsModule module, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason) {
			this.module = module;
			this.title = title;
			this.message = message;
			this.rangeHigh = rangeHigh;
			this.rangeLow = rangeLow;
			this.value = value;
			this.units = units;
			this.reason = reason;
			}

		public bool Handled {
			get {
				return handled;
				}
			set {
				handled = value;
				}
			}

		public string Message {
			get {
				return message;
				}
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}

		public int RangeHigh {
			get {
				return rangeHigh;
				}
			}

		public int RangeLow {
			get {
				return rangeLow;
				}
			}

		public int Reason {
			get {
				return reason;
				}
			}

		public string Title {
			get {
				return title;
				}
			}

		public string Units {
			get {
				return units;
				}
			}

		public int Value {
			get {
				return value;
				}
			}
		}
	#endregion

	#region Nested GeneralMessageReceivedEventArgs class.
	/// <summary>
	/// Number and Choices come from the caller as given; Handled, starting false, is the only
	/// writable value.
	/// </summary>
	public class GeneralMessageReceivedEventArgs : EventArgs {
		bool handled;
		IXvdsModule module;
		string title;
		string message;
		short number;
		string choices;
		int reason;

		public GeneralMessageReceivedEventArgs(IXvdsModule module, string title, string message, short number, string choices, int reason) {
			this.module = module;
			this.title = title;
			this.message = message;
			this.number = number;
			this.choices = choices;
			this.reason = reason;
			}

		public string Choices {
			get {
				return choices;
				}
			}

		public bool Handled {
			get {
				return handled;
				}
			set {
				handled = value;
				}
			}

		public string Message {
			get {
				return message;
				}
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}

		public short Number {
			get {
				return number;
				}
			}

		public int Reason {
			get {
				return reason;
				}
			}

		public string Title {
			get {
				return title;
				}
			}
		}
	#endregion

	#region Nested GenericDataInputMessageReceivedEventArgs class.
	/// <summary>
	/// Forwards the first four arguments to the base class. A handler returns its text through
	/// ResponseMessage, and can set Result on the base class as well.
	/// </summary>
	public class GenericDataInputMessageReceivedEventArgs : GenericMessageReceivedEventArgs {
		string responseMsg;
		int bufSize;
		char passwordChar;
		public GenericDataInputMessageReceivedEventArgs(string message, int buttonReason, int iconReason, int result, string responseMsg, int bufSize, char passwordChar) : base(message, buttonReason, iconReason, result) {
			this.responseMsg = responseMsg;
			this.bufSize = bufSize;
			this.passwordChar = passwordChar;
			}

		public string ResponseMessage {
			get {
				return responseMsg;
				}
			set {
				responseMsg = value;
				}
			}

		public int BufferSize {
			get {
				return bufSize;
				}
			}

		public char PasswordCharacter {
			get {
				return passwordChar;
				}
			}
		}
	#endregion

	#region Nested GenericMessageReceivedEventArgs class.
	/// <summary>
	/// Result is writable, so a handler can overwrite the value given at construction before
	/// control returns to the code that raised the event.
	/// </summary>
	public class GenericMessageReceivedEventArgs : EventArgs {
		string message;
		int buttonReason;
		int iconReason;
		int result;

		public GenericMessageReceivedEventArgs(string message, int buttonReason, int iconReason, int result) {
			this.message = message;
			this.buttonReason = buttonReason;
			this.iconReason = iconReason;
			this.result = result;
			}

		public string Message {
			get {
				// Returns an empty string in place of null, so readers need no null check. The
				// stored field itself stays null.
				if (message == null) {
					return string.Empty;
					}
				return message;
				}
			}

		public int Buttons {
			get {
				return buttonReason;
				}
			}

		public int Icon {
			get {
				return iconReason;
				}
			}

		public int Result {
			get {
				return result;
				}
			set {
				result = value;
				}
			}
		}
	#endregion

	#region Nested LogSettings class.
	/// <summary>
	/// A plain holder whose values this class never checks. Flags start false and LogPath starts
	/// null.
	/// </summary>
	public class LogSettings {
		bool logCalibrations;
		bool logDatapoints;
		bool logFaultCodes;
		int maxLogFileSize;
		string logPath;

		public LogSettings() {
			// 1048576 is 1024 × 1024.
			maxLogFileSize = 1048576;
			}

		public bool LogCalibrations {
			get {
				return logCalibrations;
				}
			set {
				logCalibrations = value;
				}
			}

		public bool LogDatapoints {
			get {
				return logDatapoints;
				}
			set {
				logDatapoints = value;
				}
			}

		public bool LogFaultCodes {
			get {
				return logFaultCodes;
				}
			set {
				logFaultCodes = value;
				}
			}

		public string LogPath {
			get {
				return logPath;
				}
			set {
				logPath = value;
				}
			}

		public int MaxLogFileSize {
			get {
				return maxLogFileSize;
				}
			set {
				maxLogFileSize = value;
				}
			}
		}
	#endregion

	/// <summary>
	/// The constructor discards its Type argument and the class stores nothing, so only the
	/// attribute's presence on a member carries meaning.
	/// </summary>
	class MonoPInvokeCallbackAttribute : Attribute {
		public MonoPInvokeCallbackAttribute (Type t) {}
		}

	#region Nested PlaybackStatusReceivedEventArgs class.
	/// <summary>
	/// Pairs a session number with a position, both read-only.
	/// </summary>
	public class PlaybackStatusReceivedEventArgs : EventArgs {
		int session;
		int position;

		public PlaybackStatusReceivedEventArgs(int session, int position) {
			this.session = session;
			this.position = position;
			}

		public int Session {
			get {
				return session;
				}
			}

		public int Position {
			get {
				return position;
				}
			}
		}
	#endregion

	#region Nested PowerNotificationReceivedEventArgs class.
	/// <summary>
	/// Holds the same three values as PowerState, but names the battery value BatteryFlag.
	/// </summary>
	public class PowerNotificationReceivedEventArgs : EventArgs {
		PowerSource powerSource;
		BatteryStatus batteryFlag;
		int batteryChargePercent;

		public PowerNotificationReceivedEventArgs(PowerSource powerSource, BatteryStatus batteryFlag, int batteryChargePercent) {
			this.powerSource = powerSource;
			this.batteryFlag = batteryFlag;
			this.batteryChargePercent = batteryChargePercent;
			}

		public PowerSource PowerSource {
			get {
				return powerSource;
				}
			}

		public BatteryStatus BatteryFlag {
			get {
				return batteryFlag;
				}
			}

		public int BatteryChargePercent {
			get {
				return batteryChargePercent;
				}
			}
		}
	#endregion

	#region Nested PowerState class.
	/// <summary>
	/// An immutable snapshot of power source, battery status and charge percentage.
	/// </summary>
	public class PowerState {
		PowerSource powerSource;
		BatteryStatus batteryStatus;
		int batteryChargePercent;

		public PowerState(PowerSource powerSource, BatteryStatus batteryStatus, int batteryChargePercent) {
			this.powerSource = powerSource;
			this.batteryStatus = batteryStatus;
			this.batteryChargePercent = batteryChargePercent;
			}

		public PowerSource PowerSource {
			get {
				return powerSource;
				}
			}

		public BatteryStatus BatteryStatus {
			get {
				return batteryStatus;
				}
			}

		public int BatteryChargePercent {
			get {
				return batteryChargePercent;
				}
			}
		}
	#endregion

	#region Nested UnitTypeChangedEventArgs class.
	/// <summary>
	/// Pairs the module with the unit type it changed to.
	/// </summary>
	public class UnitTypeChangedEventArgs : EventArgs {
		IXvdsModule module;
		UnitType unitType;

		public UnitTypeChangedEventArgs(IXvdsModule module, UnitType unitType) {
			this.module = module;
			this.unitType = unitType;
			}

		public IXvdsModule Module {
			get {
				return module;
				}
			}

		public UnitType UnitType {
			get {
				return unitType;
				}
			}
		}
	#endregion

	#endregion

	#region Util class.
	/// <summary>
	/// Static helpers only; the class is internal to this assembly.
	/// </summary>
	class Util {
		const string TimeString = "hh:mm:ss.fff";

		/// <summary>
		/// Calls to a Conditional("DEBUG") method, including the evaluation of their arguments, are
		/// removed from callers compiled without DEBUG defined.
		/// </summary>
		[Conditional("DEBUG")]
		public static void OutputError(string message) {
			}

		[Conditional("DEBUG")]
		public static void OutputError(string message, int vdsResult) {
			if (Enum.IsDefined(typeof(XvdsResult), vdsResult)) {
#pragma warning disable 219
				string ignore = ((XvdsResult) vdsResult).ToString();
				}
			else {
#pragma warning disable 219
				string ignore = vdsResult.ToString();
				}
			}

		[Conditional("DEBUG")]
		public static void OutputMessage(string message) {
			}

		/// <summary>
		/// Returns true with the parsed number, or false with result set to 0 on badly formatted
		/// text. For example, "42" gives true and 42, while "4x2" gives false and 0.
		/// </summary>
		public static bool TryParse(string s, out int result)
			{
			try
				{
				// Only FormatException is caught. A null string raises ArgumentNullException and a
				// number outside the int range raises OverflowException from int.Parse, and both
				// leave this method as exceptions.
				result = int.Parse(s);
				return true;
				}
			catch (FormatException)
				{
				result = 0;
				return false;
				}
			}
		}
	#endregion
	}
