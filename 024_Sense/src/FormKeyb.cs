/*
 * Hosts a keyboard view with its own shift and insert buttons. SetKeyboard swaps the active
 * keyboard: it removes the old keyboard and every keyboard chained to it through With_Keyboard,
 * then inserts the new one and its chain at child index 0, so they sit beneath the buttons.
 * Subclasses react to the swap through AfterSetKeyboard.
 */
using System.Text;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Graphics;

using Encoding = System.Text.Encoding;

namespace Sense
{
    public class FormKeyb:FormBase
    {
        private ClassKeyboard actkeyboard;
        public ButtonKeyb btShift;
        public ButtonKeyb btInsert;

        public FormKeyb(ClassAppBase app, int theme):base(app, theme)
        {
            InitializeComponent();

            ActKeyboard = null;
        }

        public ClassKeyboard ActKeyboard { get => actkeyboard; set => actkeyboard = value; }

        protected virtual void AfterSetKeyboard()
        {

        }

        public virtual void SetAlphaKeyboard()
        {

        }

        /// <summary>
        /// The old chain is hidden before ActKeyboard changes. A keyboard still attached to another
        /// AbsoluteLayout is detached first, because an Android view can only have one parent.
        /// </summary>
        public void SetKeyboard(ClassKeyboard _keyb)
        {
            HideKeyboard(ActKeyboard);

            ActKeyboard= _keyb;

            if (_keyb.Parent != null)
            {
                ((AbsoluteLayout)_keyb.Parent).RemoveView(_keyb);
            }
            this.AddView(_keyb, 0);

            _keyb.Refresh(-1);

            ShowWith(_keyb.With_Keyboard);

            AfterSetKeyboard();
        }

        /// <summary>
        /// Walks the With_Keyboard chain recursively and attaches each keyboard the same way
        /// SetKeyboard attaches the first one.
        /// </summary>
        private void ShowWith(ClassKeyboard _keyb)
        {
            if (_keyb != null)
            {
                if (_keyb.Parent != null)
                {
                    ((AbsoluteLayout)_keyb.Parent).RemoveView(_keyb);
                }
                this.AddView(_keyb, 0);
                _keyb.Refresh(-1);
                ShowWith(_keyb.With_Keyboard);
            }
        }

        /// <summary>
        /// Mirrors ShowWith by walking the same chain, so keyboards added together are also removed
        /// together.
        /// </summary>
        private void HideKeyboard(ClassKeyboard _keyb)
        {
            if (_keyb != null)
            {
                this.RemoveView(_keyb);
                HideKeyboard(_keyb.With_Keyboard);
            }
        }


        public void Invalidate()
        {

        }

        private void InitializeComponent()
        {
            this.btShift = new ButtonKeyb(theApp);
            this.btInsert = new ButtonKeyb(theApp);
             
            // btShift
            this.btShift.Name = "btShift";
            // btInsert
            this.btInsert.Name = "btInsert";

            this.AddView(this.btShift);
            this.AddView(this.btInsert);
        }
    }
}
