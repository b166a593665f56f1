/*
 * Shows a non-cancelable card dialog with a title, a message and one button per DialogOption. The
 * constructor makes the window transparent and sets its animations, and OnCreate sets the layout.
 * Show(vertical) must be called after Title, Message and Options are assigned: it shows the dialog
 * first so the layout's views exist, then fills the texts, animates the card and builds the
 * buttons. A button tap only runs that option's handler, so the dialog stays open until something
 * calls TryClose or Dismiss.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.CardView.Widget;
using Express.Droid.Views;
using Express.Interfaces.Dialog;
using Express.Models;
using MvvmCross;
using Object = Java.Lang.Object;

namespace Express.Droid.CustomControls
{
    public class OptionsDialog : Dialog, IOptionsDialog
    {
        /// <summary>
        /// Margin in pixels used when the input_margin dimension cannot be read.
        /// </summary>
        const int FALLBACK_MARGIN_VALUE = 20;


        public string Title { get; set; }
        public string Message { get; set; }
        public IEnumerable<DialogOption> Options { get; set; }
        public EventHandler TapOutsideHandler { get; set; }

        /// <summary>
        /// Dismisses every time and reports success.
        /// </summary>
        public bool TryClose()
        {
            this.Dismiss();
            return true;
        }

        public string ConfirmTitle { get; set; }
        public string DenyTitle { get; set; }
        public bool IsDestructive { get; set; }


        public void Show(bool vertical = false)
        {
            base.Show();

            var root = FindViewById<RelativeLayout>(Resource.Id.root_layout);
            // The tap-outside handler and the fade-in go together: with no handler, the backdrop
            // neither reacts to taps nor fades in.
            if (root != null && this.TapOutsideHandler != null)
            {
                root.Click += this.TapOutsideHandler;

                var fadeInAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.fadein);
                root.StartAnimation(fadeInAnimation);
            }

            var card = FindViewById<CardView>(Resource.Id.card);
            if (card != null)
            {
                var slideInAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.slide_up);
                card.StartAnimation(slideInAnimation);
            }

            FindViewById<TextView>(Resource.Id.dialog_message).Text = Title;
            FindViewById<TextView>(Resource.Id.dialog_submessage).Text = Message;

            var container = FindViewById<LinearLayout>(Resource.Id.button_container);
            container.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
            // Options must not be null. Each option appends a new Button, so any buttons already
            // in the container stay there.
            foreach (var buttonOption in Options)
            {
                var button = new Button(this.Context, null, 0, Resource.Style.ButtonOnCustomDialog);
                // Style precedence is highlighted over destructive over the default, since each
                // check replaces the button created before it.
                if (buttonOption.IsDestructive)
                {
                    button = new Button(this.Context, null, 0,
                        Resource.Style.ButtonOnCustomDialogDestructive);
                }

                if (buttonOption.IsHighlighted)
                {
                    button = new Button(this.Context, null, 0,
                        Resource.Style.ButtonOnCustomDialogPrimary);
                }

                button.Text = buttonOption.Title;
                // Passes the option itself as sender, so a shared handler can tell options apart.
                button.Click += (object sender, EventArgs e) =>
                {
                    buttonOption.SelectionHandler.Invoke(buttonOption, e);
                };

                // Weight 1 gives each button an equal share of a horizontal row.
                var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent, weight: 1);

                int paddingValue = FALLBACK_MARGIN_VALUE;

                try
                {
                    // A missing dimension throws, is logged through Serilog, and leaves the 20 px
                    // fallback in place.
                    paddingValue = this.Context.Resources.GetDimensionPixelSize(Resource.Dimension.input_margin);
                }
                catch (Exception)
                {
                    Mvx.IoCProvider.Resolve<Serilog.ILogger>().Error($"Android - OptionsDialog -- can't find Resource.Dimension.input_margin -- using FALLBACK_MARGIN_VALUE");
                }

                layoutParams.SetMargins(paddingValue, paddingValue, paddingValue, paddingValue);

                button.LayoutParameters = layoutParams;

                container.AddView(button);
            }
        }




        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Back presses and outside touches do not dismiss the dialog; closing is left to
            // option handlers and TryClose.
            this.SetCancelable(false);

            this.SetContentView(Resource.Layout.options_dialog);
        }


        public OptionsDialog(Context context, int themeResId) : base(context, themeResId)
        {
            Window?.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Window?.SetWindowAnimations(Resource.Style.DialogAnimation);
        }
    }
}
