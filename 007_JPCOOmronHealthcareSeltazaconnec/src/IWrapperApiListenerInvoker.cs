/*
 * Lets C# call a Java object that implements the WrapperApiListener interface. The constructor
 * checks that the handle is an instance of that interface, then keeps a global reference to the
 * object's runtime class in class_ref. InputText and NoInputText each look up their method id
 * against that class once, cache it, then call into Java. Dispose releases the global class
 * reference. The static n_ callbacks route calls the other way, from Java to a managed
 * IWrapperApiListener.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	[global::Android.Runtime.Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/WrapperApiListener", DoNotGenerateAcw=true)]
	internal class IWrapperApiListenerInvoker : global::Java.Lang.Object, global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener, global::Android.Runtime.IJavaObject, IDisposable {

		/// <summary>
		/// Keyed by the interface path; java_class_ref reads the interface class handle from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/co/omron/healthcare/seltaza_connect/wrapper/WrapperApiListener", typeof (IWrapperApiListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Unlike the class bindings, this returns the object's runtime class held in class_ref
			// rather than the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's class, owned by this invoker and released in
		/// Dispose.
		/// </summary>
		IntPtr class_ref;
		
		public static global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Rejects a handle whose object does not implement the interface; the exception
			// message names the object's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "jp.co.omron.healthcare.seltaza_connect.wrapper.WrapperApiListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global reference before the base Dispose runs, and zeroing the field
			// makes a second Dispose skip the delete.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor stores the handle, so a wrong type throws
		/// before any wrapper state exists.
		/// </summary>
		public IWrapperApiListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference; it is promoted to a global reference so it
			// stays valid across calls, and the local one is freed right away.
			var __c = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (__c);
			JNIEnv.DeleteLocalRef (__c);
		}

		static Delegate cb_inputText;
#pragma warning disable 0169
		static Delegate GetInputTextHandler ()
		{
			if (cb_inputText == null)
				cb_inputText = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InputText);
			return cb_inputText;
		}

		static void n_InputText (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls land here and run InputText on the managed listener found for
			// native__this.
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InputText ();
		}
#pragma warning restore 0169

		IntPtr id_inputText;
		public void InputText ()
		{
			// The method id is looked up against the runtime class on first use and cached per
			// instance.
			if (id_inputText == IntPtr.Zero)
				id_inputText = JNIEnv.GetMethodID (class_ref, "inputText", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_inputText);
		}

		static Delegate cb_noInputText;
#pragma warning disable 0169
		static Delegate GetNoInputTextHandler ()
		{
			if (cb_noInputText == null)
				cb_noInputText = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NoInputText);
			return cb_noInputText;
		}

		static void n_NoInputText (IntPtr jnienv, IntPtr native__this)
		{
			global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener __this = global::Java.Lang.Object.GetObject<global::JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NoInputText ();
		}
#pragma warning restore 0169

		IntPtr id_noInputText;
		public void NoInputText ()
		{
			// Same lazy lookup for noInputText, with the signature "()V": no arguments and no
			// result.
			if (id_noInputText == IntPtr.Zero)
				id_noInputText = JNIEnv.GetMethodID (class_ref, "noInputText", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_noInputText);
		}

	}
}
