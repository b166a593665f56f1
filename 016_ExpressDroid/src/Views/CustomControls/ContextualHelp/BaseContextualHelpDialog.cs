/*
 * Base for contextual help tip views. Each constructor calls the abstract Initialize, where
 * subclasses inflate a layout and assign ConfirmButton and TurnOffTipsTextView; turning tips off
 * writes the setting and hides both controls.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using MvvmCross;
using Express.Interfaces;

namespace Express.Droid.Views.CustomControls.ContextualHelp
{
    public abstract class BaseContextualHelpDialog : LinearLayout
    {
        /// <summary>
        /// Runs inside the base constructors, so a subclass override runs before that subclass's
        /// own constructor body.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Resolved on first access to SettingsService, so constructing the view needs no IoC
        /// lookup.
        /// </summary>
        private readonly Lazy<ISettingsService> _lazySettingsService = new Lazy<ISettingsService>(() => Mvx.IoCProvider.Resolve<ISettingsService>());

        public BaseContextualHelpDialog(Context context) : base(context)
        {
            Initialize();
        }

        public BaseContextualHelpDialog(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BaseContextualHelpDialog(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public virtual Button ConfirmButton { get; set; }

        public TextView TurnOffTipsTextView { get; set; }

        public virtual string Text { get; set; }

        protected ISettingsService SettingsService => _lazySettingsService.Value;

        public virtual int PositionX { get; set; }

        public virtual int PositionY { get; set; }

        public virtual void OnTurnOffTipsClick()
        {
            SettingsService.EnableScreenTips = false;
            ConfirmButton.Visibility = Android.Views.ViewStates.Gone;
            TurnOffTipsTextView.Visibility = Android.Views.ViewStates.Invisible;
        }
    }
}
