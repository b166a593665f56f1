using System;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// Runs actions on the UI thread of the current activity.
    /// </summary>
    internal class DispatchOnUIThread : IDispatchOnUIThread
    {
        public void Invoke(Action action)
        {
            MainActivity.Instance.RunOnUiThread(action);
        }
    }
}
