/*
 * Builds a yes/no question dialog on top of MyDialog. The question text and two buttons are placed
 * with absolute coordinates taken from a 510-unit-wide design and scaled by the app's X, Y and
 * font factors. Landscape and portrait orientations get different heights. Each button click plays
 * the key sound and stores Yes or No in the inherited ret field. The bFocus setter marks one
 * button with a red outline.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Drawing;

namespace Sense
{
    public class FormQuestion:MyDialog
    {
        Button btYes;
        Button btNo;

        int bfocus;

        /// <summary>
        /// strJa and strNein become the yes and no button captions. iFocus selects the highlighted
        /// button: 1 is yes, 2 is no, and any other value highlights neither.
        /// </summary>
        public FormQuestion(ClassAppBase app, string strCaption, string strText, string strJa, string strNein, int iFocus):base(app , strCaption)
        {
            TextView txFrage = new TextView(theApp);
            btYes = new Button(theApp);
            btNo = new Button(theApp);

            txFrage.Gravity = GravityFlags.CenterHorizontal;  // Horizontal zentriert
            // Clearing the transformation method turns off Android's default all-caps rendering of
            // button text.
            btYes.TransformationMethod = null; // es muss klein bleiben
            btNo.TransformationMethod = null; // es muss klein bleiben
            btYes.SetPadding(0, 0, 0, 0);
            btNo.SetPadding(0, 0, 0, 0);

            // Sizes are in raw pixels: 21 design units multiplied by fFactorFont, so with a factor
            // of 1.5 the text is 31.5 px.
            txFrage.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);
            btYes.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);
            btNo.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);

            txFrage.SetTypeface(Android.Graphics.Typeface.DefaultBold, TypefaceStyle.Bold);
            btYes.SetTypeface(Android.Graphics.Typeface.DefaultBold, TypefaceStyle.Bold);
            btNo.SetTypeface(Android.Graphics.Typeface.DefaultBold, TypefaceStyle.Bold);

            // Fensterlayout einstellen
            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                // This is the landscape ("Quer") layout. The AbsoluteLayout.LayoutParams arguments
                // are width, height, x and y. Both buttons are 180 units wide, at x 50 and x 280,
                // leaving a 50-unit margin on each side of the 510-unit window. With fFactorX 2,
                // the no button starts at 560 px and is 360 px wide.
                layout.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(35 * theApp.fFactorY));
                txFrage.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(130 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(55 * theApp.fFactorY));
                btYes.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(50 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btNo.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(280 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
            }
            else
            {
                // Portrait keeps the same widths and x positions but uses a taller window, header,
                // text area and buttons.
                layout.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(350 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(50 * theApp.fFactorY));
                txFrage.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(180 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(70 * theApp.fFactorY));
                btYes.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(50 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btNo.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(280 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
            }

            layout.AddView(txFrage);
            layout.AddView(btYes);
            layout.AddView(btNo);

            // Button text is white because the button background comes from BackColorKey, set
            // through bFocus at the end of the constructor.
            layout.SetBackgroundColor(Android.Graphics.Color.White);
            btYes.SetTextColor(Android.Graphics.Color.White);
            btNo.SetTextColor(Android.Graphics.Color.White);
            txFrage.SetTextColor(Android.Graphics.Color.Black);

            txFrage.Text = strText;
            btYes.Text = strJa;
            btYes.Click += btYes_Click;
            btNo.Text = strNein;
            btNo.Click += btNo_Click;
            // This must run after both buttons exist, because the setter sets their backgrounds.
            bFocus = iFocus;
        }


        /// <summary>
        /// Plays the key sound and records No as the dialog result.
        /// </summary>
        void btNo_Click(object sender, System.EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = MyDialog.DialogResult.No;
        }

        /// <summary>
        /// Plays the key sound and records Yes as the dialog result.
        /// </summary>
        void btYes_Click(object sender, System.EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = MyDialog.DialogResult.Yes;
        }

        /// <summary>
        /// The property is write-only. Each assignment builds two new drawables filled with
        /// BackColorKey, and only the focused one gets a 4 px red stroke.
        /// </summary>
        public int bFocus
        {
            set
            {
                this.bfocus = value;
                GradientDrawable mFocusDrawable = new GradientDrawable();
                mFocusDrawable.SetColor(theApp.BackColorKey);
                mFocusDrawable.SetStroke(4, Android.Graphics.Color.Red);

                GradientDrawable mUnFocusDrawable = new GradientDrawable();
                mUnFocusDrawable.SetColor(theApp.BackColorKey);

                // For example, bfocus 2 gives the no button the red outline and leaves the yes
                // button plain.
                if (bfocus == 1)
                {
                    (this.btYes).SetBackgroundDrawable(mFocusDrawable);
                    (this.btNo).SetBackgroundDrawable(mUnFocusDrawable);
                }
                else if (bfocus == 2)
                {
                    (this.btNo).SetBackgroundDrawable(mFocusDrawable);
                    (this.btYes).SetBackgroundDrawable(mUnFocusDrawable);
                }
                else
                {
                    (this.btNo).SetBackgroundDrawable(mUnFocusDrawable);
                    (this.btYes).SetBackgroundDrawable(mUnFocusDrawable);
                }
            }
        }
    }
}
