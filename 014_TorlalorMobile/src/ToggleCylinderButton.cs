/*
 * Wrapper that inflates a layout holding a toggle button and a progress bar, and maps the toggle's
 * checked state and the bar's visibility onto two boolean properties. Every constructor calls one
 * initializer. It inflates the layout, caches the children, hides the bar, then applies XML
 * attributes for the initial selection and the on and off captions.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid;

namespace Torlalor.Mobile
{
    /// <summary>
    /// Style the toggle button.
    /// </summary>
    class ToggleCylinderButton : RelativeLayout
    {
        private ProgressBar _selectedProgressBar;
        private ToggleButton _toggle;

        public ToggleCylinderButton(Context context)
                : base(context)
        {
            Initialize(context, null);
        }

        public ToggleCylinderButton(Context context, Android.Util.IAttributeSet attrs)
                : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public ToggleCylinderButton(Context context, Android.Util.IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        public Boolean Checked
        {
            set { _toggle.Checked = value; }
            get { return _toggle.Checked; }
        }

        /// <summary>
        /// This hides the inherited View member of the same name, so code holding this object as a
        /// View reaches the base property instead. The getter is true only for Visible, and false
        /// maps to Invisible, which keeps the bar's space in the layout.
        /// </summary>
        public Boolean Selected
        {
            set { _selectedProgressBar.Visibility = value ? ViewStates.Visible : ViewStates.Invisible; }
            get { return _selectedProgressBar.Visibility == ViewStates.Visible; }
        }

        private void Initialize(Context context, Android.Util.IAttributeSet attrs)
        {
            Android.Views.View.Inflate(this.Context, Resource.Layout.TorlalorToggleCylinderButton, this);

            _selectedProgressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            _toggle = FindViewById<ToggleButton>(Resource.Id.tgl_cylinder);
            // Start unselected so the attribute check below changes the state only when the
            // attribute is present.
            _selectedProgressBar.Visibility = ViewStates.Invisible;

            if (context != null && attrs != null)
            {
                Android.Content.Res.TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.ToggleCylinderButton);
                int selectedIndex = Resource.Styleable.ToggleCylinderButton_isCylinderSelected;
                // HasValue keeps the hidden default when isCylinderSelected is absent. With it set
                // to true, the bar becomes Visible and Selected reads true.
                if (a.HasValue(selectedIndex))
                {
                    bool selected = a.GetBoolean(selectedIndex, false);
                    _selectedProgressBar.Visibility = selected ? ViewStates.Visible : ViewStates.Invisible;
                }

                // cylinderText supplies the unchecked caption and cylinderTextOn supplies the
                // checked one.
                _toggle.TextOff = a.GetString(Resource.Styleable.ToggleCylinderButton_cylinderText);
                _toggle.TextOn = a.GetString(Resource.Styleable.ToggleCylinderButton_cylinderTextOn);
            }
        }
    }
}
