/*
 * Binds a Java equipment record so C# can read and set its fields (data id, data value, device
 * type, serial id, user id, registered flag), and so Java can reach C# overrides. Each member has
 * two halves: a managed accessor that invokes the Java method by its "name.signature" key through
 * _members, and a static n_ callback that Java calls, built by a Get…Handler factory. Each
 * Register attribute ties the Java method name and JNI signature to that factory. Strings cross
 * the boundary as JNI references, while ints pass directly.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']"
	[global::Android.Runtime.Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/EquipmentInfo", DoNotGenerateAcw=true)]
	public class EquipmentInfo : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/field[@name='EQUIP_INFO_CODE_REGISTERED_FLAG']"
		[Register ("EQUIP_INFO_CODE_REGISTERED_FLAG")]
		public const int EquipInfoCodeRegisteredFlag = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/field[@name='EQUIP_INFO_VALUE_REGISTERED']"
		[Register ("EQUIP_INFO_VALUE_REGISTERED")]
		public const int EquipInfoValueRegistered = (int) 1;

		/// <summary>
		/// Adopts a Java reference that already exists; GetObject in the n_ callbacks relies on a
		/// constructor of this shape to wrap a Java instance that has no managed peer yet.
		/// </summary>
		protected EquipmentInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Shared by every accessor and method below, which look up Java methods by keys such as
		/// "getDataId.()I"; each key must match the Java method name and signature exactly, or the
		/// call cannot resolve.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/co/omron/healthcare/seltaza_connect/wrapper/EquipmentInfo", typeof (EquipmentInfo));

		internal static IntPtr class_ref {
			// Returns the Java class handle held by _members, so the class is not looked up by
			// name again.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base type the member table, which is how the inherited Java.Lang.Object
			// machinery finds this class's peer information.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the Java class this wrapper binds, taken from the same _members entry as
			// class_ref.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type registered in _members, which is EquipmentInfo.
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/constructor[@name='EquipmentInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EquipmentInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set at this point means a Java object is attached to this wrapper,
			// so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance builds the Java object with the no-argument signature,
				// SetHandle takes over its local reference, and FinishCreateInstance completes the
				// binding, in that order.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Holds the getDataId callback delegate; it stays null until GetGetDataIdHandler first
		/// runs and is reused after that.
		/// </summary>
		static Delegate cb_getDataId;
#pragma warning disable 0169
		static Delegate GetGetDataIdHandler ()
		{
			// CreateDelegate wraps n_GetDataId so Java can invoke it as a native method; storing
			// it in the static field keeps a single delegate reachable for later calls.
			if (cb_getDataId == null)
				cb_getDataId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDataId);
			return cb_getDataId;
		}

		/// <summary>
		/// Runs when Java calls getDataId: it finds the managed wrapper for native__this without
		/// taking ownership of the reference, then reads DataId, which runs any C# override.
		/// </summary>
		static int n_GetDataId (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DataId;
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the setDataId callback delegate in the same create-once way as cb_getDataId.
		/// </summary>
		static Delegate cb_setDataId_I;
#pragma warning disable 0169
		static Delegate GetSetDataId_IHandler ()
		{
			if (cb_setDataId_I == null)
				cb_setDataId_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDataId_I);
			return cb_setDataId_I;
		}

		/// <summary>
		/// Java passes the int argument as p0, which is stored through the DataId setter, so a C#
		/// override of the setter receives it.
		/// </summary>
		static void n_SetDataId_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DataId = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getDataId' and count(parameter)=0]"
		protected virtual unsafe int DataId {
			[Register ("getDataId", "()I", "GetGetDataIdHandler")]
			get {
				try {
					// The key "getDataId.()I" names a Java method that takes no arguments and
					// returns int; the call uses virtual dispatch, so a Java subclass override
					// also applies.
					int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("getDataId.()I", this, null);
					return __ret;
				} finally {
				}
			}
			[Register ("setDataId", "(I)V", "GetSetDataId_IHandler")]
			set {
				try {
					// The "(I)V" signature means one int in and nothing back, so a one-slot
					// argument array on the stack is enough.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setDataId.(I)V", this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Caches the getDataValue callback delegate after its first creation.
		/// </summary>
		static Delegate cb_getDataValue;
#pragma warning disable 0169
		static Delegate GetGetDataValueHandler ()
		{
			if (cb_getDataValue == null)
				cb_getDataValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDataValue);
			return cb_getDataValue;
		}

		/// <summary>
		/// Reads DataValue from the managed wrapper and converts the result into a new Java string
		/// reference, which becomes the return value to Java.
		/// </summary>
		static IntPtr n_GetDataValue (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.DataValue);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the setDataValue callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setDataValue_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDataValue_Ljava_lang_String_Handler ()
		{
			if (cb_setDataValue_Ljava_lang_String_ == null)
				cb_setDataValue_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDataValue_Ljava_lang_String_);
			return cb_setDataValue_Ljava_lang_String_;
		}

		static void n_SetDataValue_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string argument into a managed string without taking over its
			// reference, because the argument still belongs to the Java caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DataValue = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getDataValue' and count(parameter)=0]"
		protected virtual unsafe string DataValue {
			[Register ("getDataValue", "()Ljava/lang/String;", "GetGetDataValueHandler")]
			get {
				try {
					// The returned object is a local reference to a Java string.
					global::Java.Interop.JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDataValue.()Ljava/lang/String;", this, null);
					// GetString with TransferLocalRef reads the text and releases the local
					// reference in one step, so the getter needs no DeleteLocalRef of its own.
					return JNIEnv.GetString (__ret.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setDataValue", "(Ljava/lang/String;)V", "GetSetDataValue_Ljava_lang_String_Handler")]
			set {
				// NewString creates a local Java reference that this setter owns until the finally
				// block.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setDataValue.(Ljava/lang/String;)V", this, __args);
				} finally {
					// The finally block deletes the local reference even if the Java call throws,
					// so repeated writes do not fill the JNI local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Caches the getDeviceType callback delegate after its first creation.
		/// </summary>
		static Delegate cb_getDeviceType;
#pragma warning disable 0169
		static Delegate GetGetDeviceTypeHandler ()
		{
			if (cb_getDeviceType == null)
				cb_getDeviceType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceType);
			return cb_getDeviceType;
		}

		static IntPtr n_GetDeviceType (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed DeviceType result into a new Java string reference for the
			// caller.
			return JNIEnv.NewString (__this.DeviceType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getDeviceType' and count(parameter)=0]"
		public virtual unsafe string DeviceType {
			[Register ("getDeviceType", "()Ljava/lang/String;", "GetGetDeviceTypeHandler")]
			get {
				try {
					// DeviceType is read-only here; writing goes through the separate protected
					// SetDeviceType method, which calls setDeviceType.
					global::Java.Interop.JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDeviceType.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__ret.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Caches the getRegisteredFlag callback delegate after its first creation.
		/// </summary>
		static Delegate cb_getRegisteredFlag;
#pragma warning disable 0169
		static Delegate GetGetRegisteredFlagHandler ()
		{
			if (cb_getRegisteredFlag == null)
				cb_getRegisteredFlag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRegisteredFlag);
			return cb_getRegisteredFlag;
		}

		static int n_GetRegisteredFlag (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int from RegisteredFlag, or from its override, goes back to Java unchanged.
			return __this.RegisteredFlag;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getRegisteredFlag' and count(parameter)=0]"
		public virtual unsafe int RegisteredFlag {
			[Register ("getRegisteredFlag", "()I", "GetGetRegisteredFlagHandler")]
			get {
				try {
					// Returns a raw int; the class constants EquipInfoCodeRegisteredFlag (0) and
					// EquipInfoValueRegistered (1) sit beside it, but nothing here limits the
					// result to those values.
					int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("getRegisteredFlag.()I", this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Caches the getSerialId callback delegate after its first creation.
		/// </summary>
		static Delegate cb_getSerialId;
#pragma warning disable 0169
		static Delegate GetGetSerialIdHandler ()
		{
			if (cb_getSerialId == null)
				cb_getSerialId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialId);
			return cb_getSerialId;
		}

		static IntPtr n_GetSerialId (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed SerialId result into a new Java string reference for the
			// caller.
			return JNIEnv.NewString (__this.SerialId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getSerialId' and count(parameter)=0]"
		public virtual unsafe string SerialId {
			[Register ("getSerialId", "()Ljava/lang/String;", "GetGetSerialIdHandler")]
			get {
				try {
					// As with the other string getters, TransferLocalRef frees the returned
					// reference after the text is copied.
					global::Java.Interop.JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSerialId.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__ret.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Caches the getUserId callback delegate after its first creation.
		/// </summary>
		static Delegate cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUserId);
			return cb_getUserId;
		}

		static int n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UserId;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='getUserId' and count(parameter)=0]"
		public virtual unsafe int UserId {
			[Register ("getUserId", "()I", "GetGetUserIdHandler")]
			get {
				try {
					// Calls getUserId with the "()I" signature: no arguments, int result.
					int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("getUserId.()I", this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Caches the isRegistEquipment callback delegate after its first creation.
		/// </summary>
		static Delegate cb_isRegistEquipment;
#pragma warning disable 0169
		static Delegate GetIsRegistEquipmentHandler ()
		{
			if (cb_isRegistEquipment == null)
				cb_isRegistEquipment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_IsRegistEquipment);
			return cb_isRegistEquipment;
		}

		static int n_IsRegistEquipment (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Although the name reads like a yes/no test, the Java method's signature "()I"
			// returns an int, and that int passes back to Java unchanged.
			return __this.IsRegistEquipment ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='isRegistEquipment' and count(parameter)=0]"
		[Register ("isRegistEquipment", "()I", "GetIsRegistEquipmentHandler")]
		protected virtual unsafe int IsRegistEquipment ()
		{
			try {
				// The result is the int from isRegistEquipment; no conversion to bool happens
				// here.
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("isRegistEquipment.()I", this, null);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Caches the setDeviceType callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setDeviceType_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDeviceType_Ljava_lang_String_Handler ()
		{
			if (cb_setDeviceType_Ljava_lang_String_ == null)
				cb_setDeviceType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDeviceType_Ljava_lang_String_);
			return cb_setDeviceType_Ljava_lang_String_;
		}

		static void n_SetDeviceType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Sends the copied string into SetDeviceType, so a C# override sees calls that come
			// from Java.
			__this.SetDeviceType (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='setDeviceType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setDeviceType", "(Ljava/lang/String;)V", "GetSetDeviceType_Ljava_lang_String_Handler")]
		protected virtual unsafe void SetDeviceType (string p0)
		{
			// Creates the Java string argument as a local reference; the finally block below
			// releases it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDeviceType.(Ljava/lang/String;)V", this, __args);
			} finally {
				// The reference is released whether or not setDeviceType throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Caches the setEquipmentId callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setEquipmentId_I;
#pragma warning disable 0169
		static Delegate GetSetEquipmentId_IHandler ()
		{
			if (cb_setEquipmentId_I == null)
				cb_setEquipmentId_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetEquipmentId_I);
			return cb_setEquipmentId_I;
		}

		static void n_SetEquipmentId_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int from Java goes straight to SetEquipmentId, with no conversion needed for
			// primitive arguments.
			__this.SetEquipmentId (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='setEquipmentId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEquipmentId", "(I)V", "GetSetEquipmentId_IHandler")]
		protected virtual unsafe void SetEquipmentId (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The single int argument is packed into one stack slot to match the "(I)V"
				// signature.
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEquipmentId.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Caches the setRegisteredFlag callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setRegisteredFlag_I;
#pragma warning disable 0169
		static Delegate GetSetRegisteredFlag_IHandler ()
		{
			if (cb_setRegisteredFlag_I == null)
				cb_setRegisteredFlag_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetRegisteredFlag_I);
			return cb_setRegisteredFlag_I;
		}

		static void n_SetRegisteredFlag_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's int argument to SetRegisteredFlag unchanged.
			__this.SetRegisteredFlag (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='setRegisteredFlag' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setRegisteredFlag", "(I)V", "GetSetRegisteredFlag_IHandler")]
		protected virtual unsafe void SetRegisteredFlag (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the flag as a plain int; any value goes through, including ones other
				// than 0 and 1.
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setRegisteredFlag.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Caches the setSerialId callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setSerialId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSerialId_Ljava_lang_String_Handler ()
		{
			if (cb_setSerialId_Ljava_lang_String_ == null)
				cb_setSerialId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSerialId_Ljava_lang_String_);
			return cb_setSerialId_Ljava_lang_String_;
		}

		static void n_SetSerialId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string without taking over its reference, then hands the copy to
			// SetSerialId.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSerialId (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='setSerialId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setSerialId", "(Ljava/lang/String;)V", "GetSetSerialId_Ljava_lang_String_Handler")]
		protected virtual unsafe void SetSerialId (string p0)
		{
			// Same pattern as SetDeviceType: create a local Java string, call, then release it in
			// finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSerialId.(Ljava/lang/String;)V", this, __args);
			} finally {
				// The release runs even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Caches the setUserId callback delegate after its first creation.
		/// </summary>
		static Delegate cb_setUserId_I;
#pragma warning disable 0169
		static Delegate GetSetUserId_IHandler ()
		{
			if (cb_setUserId_I == null)
				cb_setUserId_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetUserId_I);
			return cb_setUserId_I;
		}

		static void n_SetUserId_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.EquipmentInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's int argument to SetUserId unchanged.
			__this.SetUserId (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='EquipmentInfo']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setUserId", "(I)V", "GetSetUserId_IHandler")]
		protected virtual unsafe void SetUserId (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Calls the Java setUserId through virtual dispatch, with the id in the single
				// argument slot.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setUserId.(I)V", this, __args);
			} finally {
			}
		}

	}
}
