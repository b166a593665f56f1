/*
 * Event data carrying a single Text string; it adds nothing else to EventArgs.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AppServices.Holder;

namespace AppServices.Dialog
{
    public class DialogPopUpJobDistEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}
