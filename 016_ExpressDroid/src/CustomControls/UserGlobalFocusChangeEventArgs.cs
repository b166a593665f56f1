/*
 * Carries a global focus change plus a flag marking whether user input caused it.
 */
using System;
using Android.Views;

namespace Express.Droid.CustomControls
{
    public class UserGlobalFocusChangeEventArgs : EventArgs
    {
        public bool IsUserInput { get; set; }
        public ViewTreeObserver.GlobalFocusChangeEventArgs FocusChange { get; set; }
    }
}
