using Android.App;
using Android.Runtime;

namespace Zenvafen.Ralvolor.Droid
{
	// Note: This must remain a public class for the Android loader to work properly (i.e. cannot be marked Internal)
	public class Application : Android.App.Application
	{
		public Application()
		{
		}

		/// <summary>
		/// Xamarin.Android calls this constructor to wrap an instance created on the Java side.
		/// </summary>
		protected Application(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();
		}
	}
}
