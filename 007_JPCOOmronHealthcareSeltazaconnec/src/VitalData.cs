/*
 * Wraps a Java data-record object as read-only managed properties, using the same JNI pattern as
 * the profile wrapper. A per-type _members table resolves each "name.signature" key, and every
 * getter calls Java on each read. Each property has a lazily created static delegate and an n_
 * callback, which are used when Java calls a getter that a managed subclass overrides. The values
 * come back separately (device and serial strings, a time-zone string, start and end times in two
 * forms, measurement, exponent, unit and ids), and nothing here combines or converts them.
 */
using System;
using Android.Runtime;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']"
	[global::Android.Runtime.Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/VitalData", DoNotGenerateAcw=true)]
	public class VitalData : global::Java.Lang.Object {

		/// <summary>
		/// Lookup table for the VitalData Java class. Its class-name string must match the Register
		/// attribute, because every call in this type resolves through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("jp/co/omron/healthcare/seltaza_connect/wrapper/VitalData", typeof (VitalData));

		/// <summary>
		/// Internal access to the JNI class handle held by _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the Java.Lang.Object base resolve calls against VitalData's Java class rather than
		/// java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the bound Java class and managed type to the base class. Both are read from
		/// _members, which keeps them consistent with the method lookups.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Entry point for the runtime to wrap an existing Java VitalData. The JniHandleOwnership
		/// value decides whether the wrapper owns the given reference.
		/// </summary>
		protected VitalData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/constructor[@name='VitalData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VitalData ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature "()V": a constructor with no parameters and no result.
			const string __id = "()V";

			// If a Java peer is already attached, this constructor returns so that it does not
			// create another Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The Java object is allocated for the actual runtime type, and its local reference is
			// adopted through SetHandle before FinishCreateInstance runs the Java constructor.
			// Swapping these steps would leave the constructor call with no attached handle.
			try {
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Static delegate for n_GetDeviceType, shared by all VitalData instances and created only
		/// once.
		/// </summary>
		static Delegate cb_getDeviceType;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in DeviceType's Register attribute. The
		/// delegate type mirrors a JNI method returning a jstring.
		/// </summary>
		static Delegate GetGetDeviceTypeHandler ()
		{
			if (cb_getDeviceType == null)
				cb_getDeviceType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceType);
			return cb_getDeviceType;
		}

		/// <summary>
		/// Resolves the managed object behind the Java "this" without taking ownership of it, then
		/// returns a new Java string built from the managed DeviceType.
		/// </summary>
		static IntPtr n_GetDeviceType (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.DeviceType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns getDeviceType() as a managed string, read fresh from Java on each access.
		/// </summary>
		public virtual unsafe string DeviceType {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getDeviceType' and count(parameter)=0]"
			[Register ("getDeviceType", "()Ljava/lang/String;", "GetGetDeviceTypeHandler")]
			get {
				// The name and signature together form the lookup key. A method with the same name
				// but a different return type would not match.
				const string __id = "getDeviceType.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Converts the jstring and releases its local reference in one step, as
					// TransferLocalRef requests.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getEndDate;
#pragma warning disable 0169
		/// <summary>
		/// Lazy handler for EndDate. The long in its Func type matches the "J" result.
		/// </summary>
		static Delegate GetGetEndDateHandler ()
		{
			if (cb_getEndDate == null)
				cb_getEndDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetEndDate);
			return cb_getEndDate;
		}

		static long n_GetEndDate (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EndDate;
		}
#pragma warning restore 0169

		/// <summary>
		/// Raw Java long from getEndDate(). It is kept separate from EndDateLocal, and neither
		/// getter derives one from the other.
		/// </summary>
		public virtual unsafe long EndDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getEndDate' and count(parameter)=0]"
			[Register ("getEndDate", "()J", "GetGetEndDateHandler")]
			get {
				// Example: "getEndDate.()J" names getEndDate with no arguments and a long result,
				// so the call goes through InvokeVirtualInt64Method.
				const string __id = "getEndDate.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getEndDateLocal;
#pragma warning disable 0169
		/// <summary>
		/// Handler for EndDateLocal, built and cached in the same way as EndDate's.
		/// </summary>
		static Delegate GetGetEndDateLocalHandler ()
		{
			if (cb_getEndDateLocal == null)
				cb_getEndDateLocal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetEndDateLocal);
			return cb_getEndDateLocal;
		}

		static long n_GetEndDateLocal (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EndDateLocal;
		}
#pragma warning restore 0169

		/// <summary>
		/// A second long end value, read from its own Java getter. No time-zone arithmetic is done
		/// here, even though TimeZone is also available.
		/// </summary>
		public virtual unsafe long EndDateLocal {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getEndDateLocal' and count(parameter)=0]"
			[Register ("getEndDateLocal", "()J", "GetGetEndDateLocalHandler")]
			get {
				const string __id = "getEndDateLocal.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getExponent;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for the int-returning Exponent callback.
		/// </summary>
		static Delegate GetGetExponentHandler ()
		{
			if (cb_getExponent == null)
				cb_getExponent = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetExponent);
			return cb_getExponent;
		}

		static int n_GetExponent (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Exponent;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returned as a plain int. Nothing in this class applies it to Measurement, so any scaling
		/// is up to the caller.
		/// </summary>
		public virtual unsafe int Exponent {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getExponent' and count(parameter)=0]"
			[Register ("getExponent", "()I", "GetGetExponentHandler")]
			get {
				const string __id = "getExponent.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getIndexId;
#pragma warning disable 0169
		/// <summary>
		/// Handler for IndexId, cached after the first call.
		/// </summary>
		static Delegate GetGetIndexIdHandler ()
		{
			if (cb_getIndexId == null)
				cb_getIndexId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIndexId);
			return cb_getIndexId;
		}

		static int n_GetIndexId (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IndexId;
		}
#pragma warning restore 0169

		/// <summary>
		/// A Java int returned unchanged on every read.
		/// </summary>
		public virtual unsafe int IndexId {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getIndexId' and count(parameter)=0]"
			[Register ("getIndexId", "()I", "GetGetIndexIdHandler")]
			get {
				const string __id = "getIndexId.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getMeasurement;
#pragma warning disable 0169
		/// <summary>
		/// Handler for Measurement. The int result matches "()I".
		/// </summary>
		static Delegate GetGetMeasurementHandler ()
		{
			if (cb_getMeasurement == null)
				cb_getMeasurement = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMeasurement);
			return cb_getMeasurement;
		}

		static int n_GetMeasurement (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Measurement;
		}
#pragma warning restore 0169

		/// <summary>
		/// The raw integer from getMeasurement(). Read it together with Exponent and Unit, which
		/// are returned by separate calls.
		/// </summary>
		public virtual unsafe int Measurement {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getMeasurement' and count(parameter)=0]"
			[Register ("getMeasurement", "()I", "GetGetMeasurementHandler")]
			get {
				const string __id = "getMeasurement.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getSerialId;
#pragma warning disable 0169
		/// <summary>
		/// Handler for SerialId, returning a jstring handle to Java.
		/// </summary>
		static Delegate GetGetSerialIdHandler ()
		{
			if (cb_getSerialId == null)
				cb_getSerialId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialId);
			return cb_getSerialId;
		}

		static IntPtr n_GetSerialId (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerialId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read from getSerialId() as text, with no parsing into a number.
		/// </summary>
		public virtual unsafe string SerialId {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getSerialId' and count(parameter)=0]"
			[Register ("getSerialId", "()Ljava/lang/String;", "GetGetSerialIdHandler")]
			get {
				const string __id = "getSerialId.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getStartDate;
#pragma warning disable 0169
		/// <summary>
		/// Lazy handler for StartDate.
		/// </summary>
		static Delegate GetGetStartDateHandler ()
		{
			if (cb_getStartDate == null)
				cb_getStartDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetStartDate);
			return cb_getStartDate;
		}

		static long n_GetStartDate (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartDate;
		}
#pragma warning restore 0169

		/// <summary>
		/// Raw Java long from getStartDate(), mirroring EndDate.
		/// </summary>
		public virtual unsafe long StartDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getStartDate' and count(parameter)=0]"
			[Register ("getStartDate", "()J", "GetGetStartDateHandler")]
			get {
				const string __id = "getStartDate.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getStartDateLocal;
#pragma warning disable 0169
		/// <summary>
		/// Handler for StartDateLocal, cached in its static field.
		/// </summary>
		static Delegate GetGetStartDateLocalHandler ()
		{
			if (cb_getStartDateLocal == null)
				cb_getStartDateLocal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetStartDateLocal);
			return cb_getStartDateLocal;
		}

		static long n_GetStartDateLocal (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartDateLocal;
		}
#pragma warning restore 0169

		/// <summary>
		/// The local counterpart to StartDate, read from its own getter with no conversion between
		/// the two.
		/// </summary>
		public virtual unsafe long StartDateLocal {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getStartDateLocal' and count(parameter)=0]"
			[Register ("getStartDateLocal", "()J", "GetGetStartDateLocalHandler")]
			get {
				const string __id = "getStartDateLocal.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getTimeZone;
#pragma warning disable 0169
		/// <summary>
		/// Handler for TimeZone. Like other string callbacks, it returns a new Java string
		/// reference.
		/// </summary>
		static Delegate GetGetTimeZoneHandler ()
		{
			if (cb_getTimeZone == null)
				cb_getTimeZone = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTimeZone);
			return cb_getTimeZone;
		}

		static IntPtr n_GetTimeZone (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.TimeZone);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns getTimeZone() as text. It is not parsed into a TimeZoneInfo or applied to the
		/// date properties.
		/// </summary>
		public virtual unsafe string TimeZone {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getTimeZone' and count(parameter)=0]"
			[Register ("getTimeZone", "()Ljava/lang/String;", "GetGetTimeZoneHandler")]
			get {
				const string __id = "getTimeZone.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getUnit;
#pragma warning disable 0169
		/// <summary>
		/// Handler for Unit, whose delegate returns int.
		/// </summary>
		static Delegate GetGetUnitHandler ()
		{
			if (cb_getUnit == null)
				cb_getUnit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUnit);
			return cb_getUnit;
		}

		static int n_GetUnit (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Unit;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int read fresh from Java each time. Its meaning is not mapped to an enum here.
		/// </summary>
		public virtual unsafe int Unit {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getUnit' and count(parameter)=0]"
			[Register ("getUnit", "()I", "GetGetUnitHandler")]
			get {
				const string __id = "getUnit.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getUserId;
#pragma warning disable 0169
		/// <summary>
		/// Handler for UserId, the last callback in this type, following the same create-once
		/// pattern.
		/// </summary>
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUserId);
			return cb_getUserId;
		}

		static int n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.VitalData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UserId;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns getUserId() as an int. It is a plain value and is not looked up against any
		/// profile object.
		/// </summary>
		public virtual unsafe int UserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='VitalData']/method[@name='getUserId' and count(parameter)=0]"
			[Register ("getUserId", "()I", "GetGetUserIdHandler")]
			get {
				const string __id = "getUserId.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

	}
}
