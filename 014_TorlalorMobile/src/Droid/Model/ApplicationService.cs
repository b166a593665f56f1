/*
 * Provides the application service on Android by reading the version name from the package manager
 * and closing the app through the main activity.
 */
using System;
using Android.App;
using Torlalor.Mobile.Droid.Activities;
using Android.Content;
using Environment = System.Environment;

namespace Torlalor.Mobile.Droid.Model
{
    class ApplicationService :  Torlalor.Mobile.Model.IApplicationService
    {
	    public string Version
	    {                     
	        get
	        {
	            var context = MainActivity.Instance;
	            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
	        }
	    }

	    public void Close()
	    {
	       // FinishAffinity finishes MainActivity.Instance and the activities below it in the
	       // current task that share its affinity.
	       MainActivity.Instance.FinishAffinity();
	    }
	}
}
