/*
 * Wraps a Java user-profile object so that managed code can read its values as read-only
 * properties. Each getter calls the matching Java getter through JNI on every access, and nothing
 * is cached on the managed side. The static _members table is keyed by the Java class name and
 * shared by all instances; it resolves each call from a "name.signature" string. Each property
 * also has a static delegate and a static n_ callback, which the runtime reaches through the
 * handler named in the property's Register attribute. That path is used when Java calls a getter
 * that a managed subclass overrides. Strings cross the boundary as JNI local references that are
 * converted and released, while int, long and float values come back as they are.
 */
using System;
using Android.Runtime;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']"
	[global::Android.Runtime.Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/UserProfileInfo", DoNotGenerateAcw=true)]
	public class UserProfileInfo : global::Java.Lang.Object {

		/// <summary>
		/// Member lookup for the Java class, created once per type. The constructor, every getter
		/// and the Threshold overrides all go through it, so the class name given here must stay
		/// equal to the one in the Register attribute on the class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("jp/co/omron/healthcare/seltaza_connect/wrapper/UserProfileInfo", typeof (UserProfileInfo));

		/// <summary>
		/// Gives internal code the raw JNI class handle, taken from the same _members table that
		/// the getters use.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Handing _members to the Java.Lang.Object base lets the base class's own invocation
		/// helpers resolve methods against this Java class instead of java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The base class uses ThresholdClass and ThresholdType to know which Java class and which
		/// managed type this binding stands for. Both come from _members, so they cannot drift
		/// apart from the lookups that the getters use.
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
		/// The runtime calls this to wrap a Java object that already exists, such as one returned
		/// from a Java call. The transfer argument says whether the new wrapper takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		protected UserProfileInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/constructor[@name='UserProfileInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe UserProfileInfo ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java no-argument constructor: an empty parameter list and a
			// void result.
			const string __id = "()V";

			// A nonzero handle means a Java peer is already attached to this object, so this
			// constructor must not create a second Java object and returns at once.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The steps must run in this order. StartCreateInstance makes the Java object for
			// this.GetType(), so the object matches the runtime type, including a managed
			// subclass. SetHandle with TransferLocalRef then takes ownership of the returned local
			// reference. Last, FinishCreateInstance runs the "()V" constructor against the object
			// that is now attached, which it can only do once the handle is set.
			try {
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Holds the delegate for n_GetBirthday. GetGetBirthdayHandler creates it on the first
		/// request and keeps it in this static field, so later requests get the same instance.
		/// </summary>
		static Delegate cb_getBirthday;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of Birthday's Register attribute. The cast fixes the native
		/// shape: a JNIEnv pointer and the Java "this" go in, and a jstring handle comes out.
		/// </summary>
		static Delegate GetGetBirthdayHandler ()
		{
			if (cb_getBirthday == null)
				cb_getBirthday = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBirthday);
			return cb_getBirthday;
		}

		/// <summary>
		/// Runs when Java calls getBirthday on an object backed by a managed override. GetObject
		/// uses DoNotTransfer, so it finds the managed instance without taking the caller's
		/// reference. NewString then turns the managed result into a Java string reference that is
		/// handed back to Java.
		/// </summary>
		static IntPtr n_GetBirthday (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Birthday);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the result of the Java getBirthday() as a managed string. No managed copy is
		/// kept, so each read is a new JNI call and reflects any change made on the Java side.
		/// </summary>
		public virtual unsafe string Birthday {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getBirthday' and count(parameter)=0]"
			[Register ("getBirthday", "()Ljava/lang/String;", "GetGetBirthdayHandler")]
			get {
				// The lookup key is the Java method name and its JNI signature.
				// "()Ljava/lang/String;" means no parameters and a java.lang.String result. Both
				// parts must match the Java method exactly, or the lookup fails.
				const string __id = "getBirthday.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString converts the returned reference to a managed string. Because of
					// TransferLocalRef it also releases that reference, so repeated reads leave no
					// JNI local references behind.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetBirthdayUpdateTime, filled on the first call to its handler and
		/// reused after that.
		/// </summary>
		static Delegate cb_getBirthdayUpdateTime;
#pragma warning disable 0169
		static Delegate GetGetBirthdayUpdateTimeHandler ()
		{
			if (cb_getBirthdayUpdateTime == null)
				cb_getBirthdayUpdateTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetBirthdayUpdateTime);
			return cb_getBirthdayUpdateTime;
		}

		/// <summary>
		/// Returns the override's long directly. A JNI long ("J") is 64-bit, the same width as a C#
		/// long, so no conversion step is needed.
		/// </summary>
		static long n_GetBirthdayUpdateTime (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BirthdayUpdateTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads getBirthdayUpdateTime() and passes the value through unchanged. No unit or
		/// time-zone conversion is applied, so callers must interpret the number themselves.
		/// </summary>
		public virtual unsafe long BirthdayUpdateTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getBirthdayUpdateTime' and count(parameter)=0]"
			[Register ("getBirthdayUpdateTime", "()J", "GetGetBirthdayUpdateTimeHandler")]
			get {
				// "()J" means no parameters and a Java long result. It pairs with
				// InvokeVirtualInt64Method below, so changing the return type in one place and not
				// the other breaks the call.
				const string __id = "getBirthdayUpdateTime.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getGender;
#pragma warning disable 0169
		/// <summary>
		/// The Func&lt;IntPtr, IntPtr, int&gt; shape must agree with the "()I" signature in the
		/// Register attribute. Otherwise the function registered with Java would return the wrong
		/// type.
		/// </summary>
		static Delegate GetGetGenderHandler ()
		{
			if (cb_getGender == null)
				cb_getGender = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetGender);
			return cb_getGender;
		}

		static int n_GetGender (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Gender;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java int as it is. No enum or lookup is applied here, so callers decide what
		/// each number means.
		/// </summary>
		public virtual unsafe int Gender {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getGender' and count(parameter)=0]"
			[Register ("getGender", "()I", "GetGetGenderHandler")]
			get {
				// Example of the key layout: "getGender" + "." + "()I" names the Java method
				// getGender, which takes nothing and returns int.
				const string __id = "getGender.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getGenderUpdateTime;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as the other handlers. The delegate's long result matches the "J" in
		/// getGenderUpdateTime's signature.
		/// </summary>
		static Delegate GetGetGenderUpdateTimeHandler ()
		{
			if (cb_getGenderUpdateTime == null)
				cb_getGenderUpdateTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetGenderUpdateTime);
			return cb_getGenderUpdateTime;
		}

		static long n_GetGenderUpdateTime (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GenderUpdateTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// A raw Java long, read fresh on each access. It is unrelated to Gender's value and is not
		/// checked against it.
		/// </summary>
		public virtual unsafe long GenderUpdateTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getGenderUpdateTime' and count(parameter)=0]"
			[Register ("getGenderUpdateTime", "()J", "GetGetGenderUpdateTimeHandler")]
			get {
				const string __id = "getGenderUpdateTime.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getHeight;
#pragma warning disable 0169
		/// <summary>
		/// The float in this delegate's type corresponds to "F" in the getHeight signature.
		/// </summary>
		static Delegate GetGetHeightHandler ()
		{
			if (cb_getHeight == null)
				cb_getHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetHeight);
			return cb_getHeight;
		}

		static float n_GetHeight (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Height;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read through InvokeVirtualSingleMethod. JNI float and C# float are both 32-bit IEEE
		/// values, so the number arrives without rounding.
		/// </summary>
		public virtual unsafe float Height {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getHeight' and count(parameter)=0]"
			[Register ("getHeight", "()F", "GetGetHeightHandler")]
			get {
				const string __id = "getHeight.()F";
				try {
					float __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getHeightSavedUnit;
#pragma warning disable 0169
		/// <summary>
		/// The delegate for the int-returning HeightSavedUnit callback, built once and then
		/// returned from the static field.
		/// </summary>
		static Delegate GetGetHeightSavedUnitHandler ()
		{
			if (cb_getHeightSavedUnit == null)
				cb_getHeightSavedUnit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeightSavedUnit);
			return cb_getHeightSavedUnit;
		}

		static int n_GetHeightSavedUnit (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HeightSavedUnit;
		}
#pragma warning restore 0169

		/// <summary>
		/// Kept apart from Height. Neither getter converts Height by this value, so any pairing of
		/// number and unit is left to the caller.
		/// </summary>
		public virtual unsafe int HeightSavedUnit {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getHeightSavedUnit' and count(parameter)=0]"
			[Register ("getHeightSavedUnit", "()I", "GetGetHeightSavedUnitHandler")]
			get {
				const string __id = "getHeightSavedUnit.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getHeightUpdateTime;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the long-returning HeightUpdateTime callback. The Func type parameters must
		/// follow the "()J" signature.
		/// </summary>
		static Delegate GetGetHeightUpdateTimeHandler ()
		{
			if (cb_getHeightUpdateTime == null)
				cb_getHeightUpdateTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetHeightUpdateTime);
			return cb_getHeightUpdateTime;
		}

		static long n_GetHeightUpdateTime (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HeightUpdateTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads getHeightUpdateTime() on each access and returns the 64-bit value untouched.
		/// </summary>
		public virtual unsafe long HeightUpdateTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getHeightUpdateTime' and count(parameter)=0]"
			[Register ("getHeightUpdateTime", "()J", "GetGetHeightUpdateTimeHandler")]
			get {
				const string __id = "getHeightUpdateTime.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getLastSyncDate;
#pragma warning disable 0169
		/// <summary>
		/// The delegate is created lazily, so no JNI wrapper is built for LastSyncDate unless the
		/// runtime asks for this handler.
		/// </summary>
		static Delegate GetGetLastSyncDateHandler ()
		{
			if (cb_getLastSyncDate == null)
				cb_getLastSyncDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastSyncDate);
			return cb_getLastSyncDate;
		}

		static long n_GetLastSyncDate (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastSyncDate;
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java long returned by getLastSyncDate(). Nothing here converts it into a DateTime.
		/// </summary>
		public virtual unsafe long LastSyncDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getLastSyncDate' and count(parameter)=0]"
			[Register ("getLastSyncDate", "()J", "GetGetLastSyncDateHandler")]
			get {
				const string __id = "getLastSyncDate.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getMailAddress;
#pragma warning disable 0169
		/// <summary>
		/// Handler for MailAddress. It returns an IntPtr because a Java string crosses JNI as a
		/// reference, not as a value.
		/// </summary>
		static Delegate GetGetMailAddressHandler ()
		{
			if (cb_getMailAddress == null)
				cb_getMailAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMailAddress);
			return cb_getMailAddress;
		}

		static IntPtr n_GetMailAddress (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MailAddress);
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java string is converted to a managed string on every read. Callers that read it
		/// often pay one JNI call and one conversion each time.
		/// </summary>
		public virtual unsafe string MailAddress {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getMailAddress' and count(parameter)=0]"
			[Register ("getMailAddress", "()Ljava/lang/String;", "GetGetMailAddressHandler")]
			get {
				const string __id = "getMailAddress.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getPhoneNo;
#pragma warning disable 0169
		/// <summary>
		/// Handler for PhoneNo, whose callback returns a jstring handle like the other
		/// string-valued callbacks in this class.
		/// </summary>
		static Delegate GetGetPhoneNoHandler ()
		{
			if (cb_getPhoneNo == null)
				cb_getPhoneNo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPhoneNo);
			return cb_getPhoneNo;
		}

		static IntPtr n_GetPhoneNo (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.PhoneNo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns getPhoneNo() unmodified. No formatting or validation of the text is done on the
		/// managed side.
		/// </summary>
		public virtual unsafe string PhoneNo {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getPhoneNo' and count(parameter)=0]"
			[Register ("getPhoneNo", "()Ljava/lang/String;", "GetGetPhoneNoHandler")]
			get {
				const string __id = "getPhoneNo.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getWeight;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for the float-returning Weight callback. It is built on first use and then
		/// reused.
		/// </summary>
		static Delegate GetGetWeightHandler ()
		{
			if (cb_getWeight == null)
				cb_getWeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetWeight);
			return cb_getWeight;
		}

		static float n_GetWeight (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Weight;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read through InvokeVirtualSingleMethod like Height. The 32-bit float is passed back as
		/// it is.
		/// </summary>
		public virtual unsafe float Weight {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getWeight' and count(parameter)=0]"
			[Register ("getWeight", "()F", "GetGetWeightHandler")]
			get {
				const string __id = "getWeight.()F";
				try {
					float __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getWeightSavedUnit;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the int-returning WeightSavedUnit callback, created once and kept in the
		/// static field.
		/// </summary>
		static Delegate GetGetWeightSavedUnitHandler ()
		{
			if (cb_getWeightSavedUnit == null)
				cb_getWeightSavedUnit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWeightSavedUnit);
			return cb_getWeightSavedUnit;
		}

		static int n_GetWeightSavedUnit (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WeightSavedUnit;
		}
#pragma warning restore 0169

		/// <summary>
		/// A separate int from Weight. No conversion between the two takes place in this class.
		/// </summary>
		public virtual unsafe int WeightSavedUnit {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getWeightSavedUnit' and count(parameter)=0]"
			[Register ("getWeightSavedUnit", "()I", "GetGetWeightSavedUnitHandler")]
			get {
				const string __id = "getWeightSavedUnit.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getWeightUpdateTime;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the last property. Its long result follows the "()J" in
		/// getWeightUpdateTime's Register attribute.
		/// </summary>
		static Delegate GetGetWeightUpdateTimeHandler ()
		{
			if (cb_getWeightUpdateTime == null)
				cb_getWeightUpdateTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetWeightUpdateTime);
			return cb_getWeightUpdateTime;
		}

		static long n_GetWeightUpdateTime (IntPtr jnienv, IntPtr native__this)
		{
			JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo __this = global::Java.Lang.Object.GetObject<JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.UserProfileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WeightUpdateTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads getWeightUpdateTime() on each access and returns the 64-bit value unchanged.
		/// </summary>
		public virtual unsafe long WeightUpdateTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='UserProfileInfo']/method[@name='getWeightUpdateTime' and count(parameter)=0]"
			[Register ("getWeightUpdateTime", "()J", "GetGetWeightUpdateTimeHandler")]
			get {
				const string __id = "getWeightUpdateTime.()J";
				try {
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

	}
}
