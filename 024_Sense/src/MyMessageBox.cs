/*
 * Builds two message dialogs on top of MyDialog: one asks a question with four answer buttons, and
 * the other shows a notice with one button. Each constructor creates its views and applies the
 * same bold, pixel-sized text style. It places the views in absolute coordinates scaled by the
 * app's X, Y and font factors, choosing one of two layouts from the app's orientation. It then
 * adds the views to the inherited layout and wires the clicks. Every click handler plays the app's
 * key sound and stores a DialogResult in the inherited ret field; the code here only writes ret.
 */
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang.Annotation;
using Java.Text;
using Java.Util;
using Java.Util.Logging;
using Mono.Data.Sqlite;
using System;
using static Android.Provider.MediaStore;

namespace Sense
{
    /// <summary>
    /// Question dialog whose four buttons map, from left to right, to DialogResult Yes, No, Ignore
    /// and Cancel.
    /// </summary>
    public class Form4Question : MyDialog
    {
       

        /// <summary>
        /// strText becomes the centered body text, and strJa, strNein, strAlle and strAbbrechen
        /// label the buttons from left to right. A focus from 1 to 4 picks which button gets a red
        /// frame; any other value leaves all four buttons with their default background.
        /// </summary>
        public Form4Question(ClassAppBase app, string strCaption, string strText, string strJa, string strNein, string strAlle, string strAbbrechen, int focus)
            : base(app, strCaption)
        {
            TextView txhead = new TextView(theApp);
            Button btok = new Button(theApp);
            Button btnein = new Button(theApp);
            Button btall = new Button(theApp);
            Button btabbruch = new Button(theApp);


            txhead.Gravity = GravityFlags.CenterHorizontal;
            // Clearing the transformation method shows each label exactly as passed, not through
            // the button's default text transformation. Zero padding leaves the whole button area
            // for the label.
            btok.TransformationMethod = null;
            btnein.TransformationMethod = null;
            btall.TransformationMethod = null;
            btabbruch.TransformationMethod = null;
            btok.SetPadding(0, 0, 0, 0);
            btnein.SetPadding(0, 0, 0, 0);
            btall.SetPadding(0, 0, 0, 0);
            btabbruch.SetPadding(0, 0, 0, 0);

            // Sizes are in raw pixels, 21 times fFactorFont, so a factor of 1.5 gives 31.5 px; the
            // same value is used for all five views.
            txhead.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);
            btok.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);
            btnein.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);
            btall.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);
            btabbruch.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);

            txhead.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            btok.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            btnein.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            btall.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            btabbruch.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);


            // Quer selects the shorter form, 250 units high with a 35-unit top band; every other
            // orientation uses the taller 350-unit form with a 50-unit band. Each coordinate is a
            // design value times fFactorX or fFactorY, truncated by the int cast, e.g. 115 * 1.3 =
            // 149.5 becomes 149.
            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                //Gesamtformular
                layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(35 * theApp.fFactorY));

                // AbsoluteLayout.LayoutParams takes width, height, x, y. The text area is 490 wide
                // from x 10, leaving a 10-unit margin on each side of the 510 form, and runs from
                // y 55 to 185, where the button row starts.
                txhead.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(130 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(55 * theApp.fFactorY));
            
                // The four 115-wide buttons sit at x 10, 135, 260 and 385, so the gaps are 10
                // units and the last button ends at 500, mirroring the left margin. The row spans
                // y 185 to 235 in the 250-high form.
                btok.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btnein.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(135 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btall.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(260 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btabbruch.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(385 * theApp.fFactorX), (int)(185 * theApp.fFactorY));

            }
            else
            {
                //Gesamtformular
                layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(350 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(50 * theApp.fFactorY));

                // Portrait keeps the same horizontal grid but uses taller bands: text from y 70 to
                // 250, and buttons from 250 to 310 in the 350-high form.
                txhead.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(180 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(70 * theApp.fFactorY));

                btok.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btnein.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(135 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btall.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(260 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btabbruch.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(115 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(385 * theApp.fFactorX), (int)(250 * theApp.fFactorY));

            }
            layout.AddView(txhead);
            layout.AddView(btok);
            layout.AddView(btnein);
            layout.AddView(btall);
            layout.AddView(btabbruch);


            layout.SetBackgroundColor(Android.Graphics.Color.White);

            btok.SetTextColor(Android.Graphics.Color.White);
            btnein.SetTextColor(Android.Graphics.Color.White);
            btall.SetTextColor(Android.Graphics.Color.White);
            btabbruch.SetTextColor(Android.Graphics.Color.White);

            txhead.SetTextColor(Android.Graphics.Color.Black);


            // gdFocus fills with the app's key colour and adds a 4-pixel red stroke; the int cast
            // turns the colour into the integer form SetColor takes.
            Android.Graphics.Drawables.GradientDrawable gdFocus = new Android.Graphics.Drawables.GradientDrawable();
            gdFocus.SetColor((int)theApp.BackColorKey);
            gdFocus.SetStroke(4, Android.Graphics.Color.Red);
            // One gdNoFocus instance serves as the background of the three buttons that are not
            // framed.
            Android.Graphics.Drawables.GradientDrawable gdNoFocus = new Android.Graphics.Drawables.GradientDrawable();
            gdNoFocus.SetColor((int)theApp.BackColorKey);

            // The four checks are separate ifs, and at most one can match a given focus. The
            // matching branch gives gdFocus to its button and gdNoFocus to the other three, so
            // exactly one button is framed for values 1 to 4.
            if (focus == 1)
            {
                btok.SetBackgroundDrawable(gdFocus);
                btnein.SetBackgroundDrawable(gdNoFocus);
                btall.SetBackgroundDrawable(gdNoFocus);
                btabbruch.SetBackgroundDrawable(gdNoFocus);
            }
            if (focus == 2)
            {
                btok.SetBackgroundDrawable(gdNoFocus);
                btnein.SetBackgroundDrawable(gdFocus);
                btall.SetBackgroundDrawable(gdNoFocus);
                btabbruch.SetBackgroundDrawable(gdNoFocus);
            }
            if (focus == 3)
            {
                btnein.SetBackgroundDrawable(gdNoFocus);
                btok.SetBackgroundDrawable(gdNoFocus);
                btall.SetBackgroundDrawable(gdFocus);
                btabbruch.SetBackgroundDrawable(gdNoFocus);
            }
            if (focus == 4)
            {
                btnein.SetBackgroundDrawable(gdNoFocus);
                btok.SetBackgroundDrawable(gdNoFocus);
                btall.SetBackgroundDrawable(gdNoFocus);
                btabbruch.SetBackgroundDrawable(gdFocus);

            }

            // Handlers are attached once per constructed dialog. Each handler only overwrites ret,
            // so the last button tapped determines the stored result.
            txhead.Text = strText;
            btok.Text = strJa;
            btok.Click += btYes_Click;
            btnein.Text = strNein;
            btnein.Click += btNo_Click;
            btall.Text = strAlle;
            btall.Click += klickAlle_Click;
            btabbruch.Text = strAbbrechen;
            btabbruch.Click += btAbbrechen_Click;
        }


        /// <summary>
        /// The Alle button is reported as DialogResult.Ignore, so code reading ret tells the "all"
        /// answer apart from Yes and No only by that value.
        /// </summary>
        void klickAlle_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Ignore;
        }

        void btNo_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.No;
        }

        void btYes_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Yes;
        }

        /// <summary>
        /// The Abbrechen button, rightmost in the row, reports DialogResult.Cancel after the key
        /// sound plays.
        /// </summary>
        void btAbbrechen_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Cancel;
        }
    }



    /// <summary>
    /// Notice dialog with a single button that reports DialogResult.Ok.
    /// </summary>
    public class FormAttention : MyDialog
    {
      

        /// <summary>
        /// Uses the same text styling, form sizes and text area as Form4Question, but the button
        /// gets a plain colour background and no focus frame.
        /// </summary>
        public FormAttention(ClassAppBase app, string strCaption, string strText, string strOk)
            : base(app, strCaption)
        {
            TextView txhead = new TextView(theApp);
            Button btok = new Button(theApp);


            txhead.Gravity = GravityFlags.CenterHorizontal;
            btok.TransformationMethod = null;
            btok.SetPadding(0, 0, 0, 0);

            txhead.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);
            btok.SetTextSize(Android.Util.ComplexUnitType.Px, 21 * theApp.fFactorFont);


            txhead.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);
            btok.SetTypeface(Android.Graphics.Typeface.DefaultBold, Android.Graphics.TypefaceStyle.Bold);


            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                //Gesamtformular
                layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(35 * theApp.fFactorY));

                txhead.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(130 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(55 * theApp.fFactorY));

                // The single button is 180 wide at x 165, so it ends at 345 and leaves 165 units
                // on each side of the 510 form, which centers it.
                btok.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(165 * theApp.fFactorX), (int)(185 * theApp.fFactorY));

            }
            else
            {
           
                //Gesamtformular
                layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(350 * theApp.fFactorY));
                panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(50 * theApp.fFactorY));

                txhead.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(180 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(70 * theApp.fFactorY));

                // Portrait keeps the same centered x position and only moves the button to y 250
                // with height 60.
                btok.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(180 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(165 * theApp.fFactorX), (int)(250 * theApp.fFactorY));

        
            }
            layout.AddView(txhead);
            layout.AddView(btok);



            layout.SetBackgroundColor(Android.Graphics.Color.White);

            btok.SetTextColor(Android.Graphics.Color.White);


            txhead.SetTextColor(Android.Graphics.Color.Black);


            // SetBackgroundColor replaces the default button background with the key colour,
            // matching the unframed buttons of the question dialog.
            btok.SetBackgroundColor(theApp.BackColorKey);





            txhead.Text = strText;
            btok.Text = strOk;
            btok.Click += btOk_Click;

        }





        /// <summary>
        /// This is the only handler attached, so Ok is the only result this dialog can store.
        /// </summary>
        void btOk_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Ok;
        }
    }
}
