/*
 * Exposes a Java class's build constants to C# as compile-time consts: application id, build type,
 * debug flag, flavor, version code and version name. It also holds the plumbing that ties the
 * managed object to its Java peer. The static _members table, keyed by the Java class path,
 * supplies the class handle for class_ref and ThresholdClass and the managed type for
 * ThresholdType. The public constructor asks Java to create a new instance and adopts its handle,
 * while the internal constructor wraps a Java reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		/// <summary>
		/// Wraps an existing Java object handle instead of creating one; transfer says whether this
		/// wrapper takes over the reference or leaves it with the caller.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static IntPtr class_ref {
			// Reads the Java class handle from the shared _members table, so every caller gets the
			// same class reference without looking the class up by name again.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Tells the Java.Lang.Object base which Java class this wrapper binds; it is the same
			// handle that class_ref returns.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Paired with ThresholdClass, this gives the managed type that _members was registered
			// with, which is BuildConfig.
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "jp.co.omron.healthcare.seltaza_connect.wrapper";
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const bool Debug = (bool) false;
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[Register ("FLAVOR")]
		public const string Flavor = (string) "";
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[Register ("VERSION_CODE")]
		public const int VersionCode = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[Register ("VERSION_NAME")]
		public const string VersionName = (string) "1.0";
		/// <summary>
		/// One static table for the class that maps the Java class path to this managed type; every
		/// handle lookup and JNI call in the class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/co/omron/healthcare/seltaza_connect/wrapper/BuildConfig", typeof (BuildConfig));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor ran with a null handle, so a non-zero handle here means a Java
			// object is already attached; creating another would replace it, so the constructor
			// stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creation takes three steps in this order: StartCreateInstance builds the Java
				// object through its no-argument "()V" constructor, SetHandle adopts the returned
				// local reference, and FinishCreateInstance completes the binding with this
				// wrapper.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
