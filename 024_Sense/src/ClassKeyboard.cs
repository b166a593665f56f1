/*
 * Provides an on-screen keyboard view for a form. It also provides a small font holder, a default
 * sans-serif typeface and a three-button question dialog. Each keyboard constructor stores the key
 * geometry, scaled by the app's fFactorX/fFactorY. It then calls PaintKeyboard, which creates one
 * ClassKeyButton per ClassKey, adds it as a child in key order and hooks its Click. Refresh pairs
 * child i with keys[i] to set labels, gravity, bounds, gap closing and pressed/unpressed
 * backgrounds. Paged labels depend on the shared act_page and page_length. Taps go through
 * bt_Click into keyb_event, which routes them by the key's Control, Jump, Index or character text
 * to the app's active form.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Database.Sqlite;
using System.Xml.Serialization;
using System.Xml;
using Java.Lang;
using System.Threading.Tasks;
using Android.Media;
using System.Runtime;

namespace Sense
{
    /// <summary>
    /// Absolute-layout keyboard whose keys are described by a ClassKey array; the buttons are
    /// created here, but the actions they trigger are carried out on theApp.activeForm.
    /// </summary>
    public class ClassKeyboard : AbsoluteLayout
    {
        /// <summary>
        /// Copied from the pressed key's IndexText when a key writes Text1 into a named text box.
        /// </summary>
        private int indextext;
        private int left;
        private int top;
        private int width;
        private int height;
        /// <summary>
        /// Starts at -1; this class only stores it and exposes it through PressedKey.
        /// </summary>
        private int pressedkey = -1;

        /// <summary>
        /// One-based current page; page_down and page_up keep it between 1 and tot_pages.
        /// </summary>
        public int act_page;
        public int tot_pages;
        /// <summary>
        /// Number of paged slots per page, used as the stride into text_array and the value arrays.
        /// </summary>
        public int page_length;
        public string[] text_array;
        /// <summary>
        /// Only one of value_long_array and value_text_array is set, depending on the constructor;
        /// the other stays null, so keyb_event runs just one of its two value branches.
        /// </summary>
        public long[] value_long_array;
        public string[] value_text_array;

        /// <summary>
        /// Name of the form's TextBoxDb that receives values from paged (Index) keys.
        /// </summary>
        private string editbox;
        private bool pressed;
        /// <summary>
        /// Starts true, so keys that have a Text2 show it until btShift toggles the flag.
        /// </summary>
        private bool shift = true;
        /// <summary>
        /// Toggled by a btInsert key; no other code in this class reads it.
        /// </summary>
        private bool insert = true;
        private bool pagination = true;

        /// <summary>
        /// Each element gets its bt button assigned in PaintKeyboard; Refresh reads bt of every
        /// key, so this must run before any Refresh.
        /// </summary>
        public ClassKey[] keys;
        private ClassKeyboard with_keyboard;
        private bool panel;
        private ClassKeyboard behind;
        private ClassAppBase theApp;
        /// <summary>
        /// Pixel margin on every side of each button; a button's width and height shrink by 2 *
        /// KeySpace.
        /// </summary>
        public int KeySpace = 1;

        /// <summary>
        /// Non-paged keyboard: tot_pages stays 0, so TouchUp does nothing, and text_array is null,
        /// so paged keys show empty labels.
        /// </summary>
        public ClassKeyboard(ClassAppBase app, int x, int y, int cx, int cy, ClassKey[] keys_array, ClassKeyboard with)
            : base(app)
        {
            this.theApp = app;
            // AbsoluteLayout.LayoutParams takes width, height, x, y; for example, cx 800 with
            // fFactorX 1.5 gives a 1200 px wide view.
            this.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(cx * theApp.fFactorX), (int)(cy * theApp.fFactorY), (int)(x * theApp.fFactorX), (int)(y * theApp.fFactorY));
            // The unscaled design coordinates are kept; only the layout parameters carry the
            // scaled pixels.
            this.left = x;
            this.top = y;
            this.width = cx;
            this.height = cy;
            this.keys = keys_array;
            this.tot_pages = 0;
            this.with_keyboard = with;
            this.panel = false;

            // Must come after keys is assigned, since it iterates that array.
            PaintKeyboard();
        }

        /// <summary>
        /// Paged keyboard whose slots carry numeric values; starts on page 1 with pages as the page
        /// count.
        /// </summary>
        public ClassKeyboard(ClassAppBase app, int x, int y, int cx, int cy, ClassKey[] keys_array, string[] key_text_array, long[] key_long_array, string control, int length, int pages, ClassKeyboard with)
            : base(app)
        {
            this.theApp = app;
            this.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(cx * theApp.fFactorX), (int)(cy * theApp.fFactorY), (int)(x * theApp.fFactorX), (int)(y * theApp.fFactorY));
            this.left = x;
            this.top = y;
            this.width = cx;
            this.height = cy;
            this.keys = keys_array;
            this.page_length = length;
            this.act_page = 1;
            this.tot_pages = pages;
            this.text_array = key_text_array;
            this.value_long_array = key_long_array;
            this.value_text_array = null;
            this.editbox = control;
            this.with_keyboard = with;
            this.panel = false;

            PaintKeyboard();
        }

        /// <summary>
        /// Same as the numeric constructor, but slots carry string values, which allows the "&lt;
        /// ABC &gt;" entry handled in keyb_event.
        /// </summary>
        public ClassKeyboard(ClassAppBase app, int x, int y, int cx, int cy, ClassKey[] keys_array, string[] key_text_array, string[] key_textvalue_array, string control, int length, int pages, ClassKeyboard with)
            : base(app)
        {
            this.theApp = app;
            this.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(cx * theApp.fFactorX), (int)(cy * theApp.fFactorY), (int)(x * theApp.fFactorX), (int)(y * theApp.fFactorY));
            this.left = x;
            this.top = y;
            this.width = cx;
            this.height = cy;
            this.keys = keys_array;
            this.page_length = length;
            this.act_page = 1;
            this.tot_pages = pages;
            this.text_array = key_text_array;
            this.value_long_array = null;
            this.value_text_array = key_textvalue_array;
            this.editbox = control;
            this.with_keyboard = with;
            this.panel = false;

            PaintKeyboard();
        }


        public int IndexText
        {
            get { return indextext; }
            set { indextext = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public string EditBox
        {
            get { return editbox; }
            set { editbox = value; }
        }

        public bool Pressed
        {
            get { return pressed; }
            set { pressed = value; }
        }

        public int PressedKey
        {
            get { return pressedkey; }
            set { pressedkey = value; }
        }

        public bool Shift
        {
            get { return shift; }
            set { shift = value; }
        }

        public bool Insert
        {
            get { return insert; }
            set { insert = value; }
        }

        public ClassKeyboard With_Keyboard
        {
            get { return with_keyboard; }
            set { with_keyboard = value; }
        }

        public bool Pagination
        {
            get { return pagination; }
            set { this.pagination = value; }
        }



        /// <summary>
        /// Builds one button per key in key order, so child index i matches keys[i]; this ordering
        /// is what Refresh relies on.
        /// </summary>
        private void PaintKeyboard()
        {
            this.SetBackgroundColor(Color.Black);
            
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                keys[i].bt = new ClassKeyButton(theApp);
                // Example: Left 10, Width 40, fFactorX 1.5, KeySpace 1 give x = 15 + 1 = 16 and
                // width = 60 - 2 = 58.
                keys[i].bt.Bounds = new Rectangle((int)(keys[i].Left * theApp.fFactorX + KeySpace), (int)(keys[i].Top * theApp.fFactorY + KeySpace), (int)(keys[i].Width * theApp.fFactorX - KeySpace * 2), (int)(keys[i].Height * theApp.fFactorY - KeySpace * 2));
                this.AddView(keys[i].bt);
                // Index lets the click handler find the ClassKey behind the button.
                keys[i].bt.Index = i;
                keys[i].bt.Click += new EventHandler(bt_Click);
            }
            // Styles and labels all keys once after every button exists.
            Refresh(-1);
        }

        /// <summary>
        /// Async void adapter so the event can await keyb_event; exceptions from it are not
        /// returned to the caller.
        /// </summary>
        async void bt_Click(object sender, EventArgs e)
        {
            await keyb_event(sender);
        }

        /// <summary>
        /// Swipe hook: only acts when there is more than one page; positive y calls the form's up
        /// handler, negative y the down handler, and zero does nothing.
        /// </summary>
        public void TouchUp(int y)
        {
            if (tot_pages > 1)
            {
                if (y > 0)
                {
                    theApp.activeForm.btUp_Click(null, null);
                }
                if (y < 0)
                {
                    theApp.activeForm.btDown_Click(null, null);
                }
            }
        }

        /// <summary>
        /// The form argument is ignored; it just forwards to Refresh(iKey).
        /// </summary>
        public void Refresh(int iKey, FormKeyb form)
        {
            this.Refresh(iKey);
        }

        /// <summary>
        /// With iKey -1 every child is restyled and the view is invalidated at the end; with a
        /// specific index only that child is processed and the method returns right after it.
        /// </summary>
        public void Refresh(int iKey = -1)
        {
            for (int i = 0; i < this.ChildCount; i++)
            {
                if (iKey == -1 || iKey == i)
                {
                    // Exact type comparison, so children of any subclass of ClassKeyButton are
                    // skipped.
                    if (this.GetChildAt(i).GetType() == System.Type.GetType("Sense.ClassKeyButton"))
                    {
                        string strText;
                        // Index > -1 marks a paged slot whose label comes from text_array at
                        // (act_page - 1) * page_length + Index; for example, page 3, length 12,
                        // Index 4 read element 28, and past the array's end the label is empty.
                        if (keys[i].Index > -1)
                        {
                            if (text_array == null)
                            {
                                strText = "";
                            }
                            // If pagination then take the nth subset of text_array
                            else if ((act_page - 1) * page_length + keys[i].Index < text_array.GetLength(0))
                            {
                                strText = text_array[(act_page - 1) * page_length + keys[i].Index];
                            }
                            else
                            {
                                strText = "";
                            }
                        }
                        else if (Shift && (keys[i].Text2 != null))
                        {
                            // Non-paged keys show Text2 only while Shift is on and Text2 exists;
                            // otherwise they show Text1.
                            strText = keys[i].Text2;
                        }
                        else
                        {
                            strText = keys[i].Text1;
                        }

                        // Checked in order icon, TEXT_ALIGN_LEFT, TEXT_ALIGN_BOTTOM, so an icon
                        // key ignores the alignment flags and puts its text at the bottom under
                        // the icon.
                        if (keys[i].Icon != null)
                        {
                            ((ClassKeyButton)this.GetChildAt(i)).Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                        }
                        else if ((keys[i].Flags & ClassKey.KeyFlags.TEXT_ALIGN_LEFT) > 0)
                        {
                            ((ClassKeyButton)this.GetChildAt(i)).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                        }
                        else if ((keys[i].Flags & ClassKey.KeyFlags.TEXT_ALIGN_BOTTOM) > 0)
                        {
                            ((ClassKeyButton)this.GetChildAt(i)).Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                        }
                        else
                        {
                            ((ClassKeyButton)this.GetChildAt(i)).Gravity = GravityFlags.Center;
                        }
                        // Guards the Trim below against a null Text1, Text2 or array entry.
                        if (strText == null)
                        {
                            strText = "";
                        }
                        ((ClassKeyButton)this.GetChildAt(i)).TransformationMethod = null;
                        ((ClassKeyButton)this.GetChildAt(i)).Text = strText.Trim();

                        ((ClassKeyButton)this.GetChildAt(i)).Bounds = new Rectangle((int)(keys[i].Left * theApp.fFactorX + KeySpace), (int)(keys[i].Top * theApp.fFactorY + KeySpace), (int)(keys[i].Width * theApp.fFactorX - KeySpace * 2), (int)(keys[i].Height * theApp.fFactorY - KeySpace * 2));

                        // These locals shadow the fields of the same names; they track the nearest
                        // key to the left and the nearest key above, by largest Right and largest
                        // Bottom.
                        int left = -1, top = -1;
                        int iLeft = -1, iTop = -1;

                        // A key counts as a left neighbour when it starts left of this key and one
                        // of this key's top or bottom edges lies within its vertical span; "above"
                        // uses the same test with the axes swapped.
                        for (int j = 0; j < keys.GetLength(0); j++)
                        {
                            if (i != j)
                            {
                                if (keys[j].bt.Right > left && keys[j].bt.Left < keys[i].bt.Left)
                                {
                                    if ((keys[j].bt.Top <= keys[i].bt.Top && keys[j].bt.Bottom >= keys[i].bt.Top) ||
                                        (keys[j].bt.Top <= keys[i].bt.Bottom && keys[j].bt.Bottom >= keys[i].bt.Bottom))
                                    {
                                        left = keys[j].bt.Right;
                                        iLeft = j;
                                    }
                                }

                                if (keys[j].bt.Bottom > top && keys[j].bt.Top < keys[i].bt.Top)
                                {
                                    if ((keys[j].bt.Left <= keys[i].bt.Left && keys[j].bt.Right >= keys[i].bt.Left) ||
                                        (keys[j].bt.Left <= keys[i].bt.Right && keys[j].bt.Right >= keys[i].bt.Right))
                                    {
                                        top = keys[j].bt.Bottom;
                                        iTop = j;
                                    }
                                }
                            }
                        }
                        // Any gap under 5 px, including an overlap, puts the left edge exactly 3
                        // px past the neighbour's right edge; for example, neighbour Right 59 and
                        // this Left 61 give Left 62 and iAdJust 1, so Width drops by 1.
                        if (iLeft != -1 && keys[i].bt.Left - keys[iLeft].bt.Right < 5) // Durch Rundung evtl entstandenen Zwischenraum verdecken
                        {
                            int iAdJust = keys[i].bt.Left;
                            keys[i].bt.Left = keys[iLeft].bt.Right + 3;               //             Einfach rutschen durch Rundung kann zu moir√©-Effekten
                            iAdJust = keys[i].bt.Left - iAdJust;                      //             Darum 2 px mehr
                            keys[i].bt.Width = keys[i].bt.Width - iAdJust;
                        }
                        // Same adjustment vertically against the nearest key above, with the
                        // change subtracted from Height.
                        if (iTop != -1 && keys[i].bt.Top - keys[iTop].bt.Bottom < 5)
                        {
                            int iAdJust = keys[i].bt.Top;
                            keys[i].bt.Top = keys[iTop].bt.Bottom + 3;
                            iAdJust = keys[i].bt.Top - iAdJust;
                            keys[i].bt.Height = keys[i].bt.Height - iAdJust;
                        }



                        // Not focusable, so tapping a key does not take focus away from the form's
                        // active field.
                        keys[i].bt.Focusable = false;
                        keys[i].bt.SetPadding(0, 0, 0, 0);

                        // Text size in pixels is Font.Size * 1.4 * fFactorFont; for example, size
                        // 10 with factor 1.0 gives 14 px.
                        keys[i].bt.SetTextSize(ComplexUnitType.Px, keys[i].TextFont.Size * 1.4f * theApp.fFactorFont);
                        keys[i].bt.SetTypeface(keys[i].TextFont.Typeface, keys[i].TextFont.Style);

                        // Icon keys get a two-layer background: a solid colour as layer 0 and the
                        // icon as layer 1, which the insets below refer to.
                        if (keys[i].Icon != null)
                        {
                            keys[i].bt.SetTextColor(keys[i].TextColor);

                            Drawable icon = Resources.GetDrawable(keys[i].Icon.Value);

                            // Unpressed uses BgrColor2 and pressed uses BgrColor, matching the
                            // text-key branch.
                            LayerDrawable ld_unpressed = new LayerDrawable(new Drawable[] { new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { (int)keys[i].BgrColor2, (int)keys[i].BgrColor2 }), icon });
                            // A missing pressed icon is set to the normal icon and stored back in
                            // the ClassKey, so later refreshes take it as already set.
                            if (keys[i].Icon_Pressed == null)
                            {
                                keys[i].Icon_Pressed = keys[i].Icon;
                            }
                            LayerDrawable ld_pressed = new LayerDrawable(new Drawable[]{
                                        new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { (int)keys[i].BgrColor, (int)keys[i].BgrColor}),
                                        Resources.GetDrawable(keys[i].Icon_Pressed.Value)});
                            // Here w is the scaled height and h the scaled width; the icon is
                            // inset on the longer axis by half the difference to make it square,
                            // for example height 60, width 40 give t = 10 top and bottom.
                            if ((keys[i].Flags & ClassKey.KeyFlags.ICON_SQUARE) != 0)
                            {
                                int w = (int)(keys[i].Height * theApp.fFactorY);
                                int h = (int)(keys[i].Width * theApp.fFactorX);
                                if (w > h)
                                {
                                    int t = (int)((w - h) / 2);
                                    ld_unpressed.SetLayerInset(1, 0, t, 0, t);
                                    ld_pressed.SetLayerInset(1, 0, t, 0, t);
                                }
                                else
                                {
                                    int l = (int)((h - w) / 2);
                                    ld_unpressed.SetLayerInset(1, l, 0, l, 0);
                                    ld_pressed.SetLayerInset(1, l, 0, l, 0);
                                }
                            }
                            else if ((keys[i].Flags & ClassKey.KeyFlags.ICON_FULL) != 0)
                            {
                                // ICON_FULL stretches the icon over the whole button.
                                ld_unpressed.SetLayerInset(1, 0, 0, 0, 0);
                                ld_pressed.SetLayerInset(1, 0, 0, 0, 0);
                            }
                            else
                            {
                                // inset left, top, right, bottom
                                int h = (int)(keys[i].Height * theApp.fFactorY * 0.8);
                                // By default the icon uses the top 80 % of the height and the
                                // bottom 20 % (o) is kept free for the bottom-aligned text.
                                int o = (int)(keys[i].Height * theApp.fFactorY * 0.2);
                                int w = (int)(keys[i].Width * theApp.fFactorX);
                                if (h > w)
                                {
                                    int t = (int)((h - w) / 2);
                                    ld_unpressed.SetLayerInset(1, 0, t, 0, t + o);
                                    ld_pressed.SetLayerInset(1, 0, t, 0, t + o);
                                }
                                else
                                {
                                    // Example: height 50, width 100, factors 1 give h 40, o 10, w
                                    // 100, l 30, so the icon gets a 40 x 40 box above a 10 px
                                    // strip.
                                    int l = (int)((w - h) / 2);
                                    ld_unpressed.SetLayerInset(1, l, 0, l, o);
                                    ld_pressed.SetLayerInset(1, l, 0, l, o);
                                }
                            }
                            // StateListDrawable uses the first matching entry and an empty state
                            // set matches everything, so the pressed entry must be added first.
                            StateListDrawable slD = new StateListDrawable();
                            slD.AddState(new int[] { Android.Resource.Attribute.StatePressed }, ld_pressed);
                            slD.AddState(new int[] { }, ld_unpressed);
                            keys[i].bt.SetBackgroundDrawable(slD);
                        }
                        else
                        {
                            // Text keys use plain colour backgrounds: BgrColor while pressed,
                            // BgrColor2 otherwise.
                            keys[i].bt.SetTextColor(keys[i].TextColor);

                            StateListDrawable slD = new StateListDrawable();
                            slD.AddState(new int[] { Android.Resource.Attribute.StatePressed }, new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { (int)keys[i].BgrColor, (int)keys[i].BgrColor }));
                            slD.AddState(new int[] { }, new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { (int)keys[i].BgrColor2, (int)keys[i].BgrColor2 }));
                            keys[i].bt.SetBackgroundDrawable(slD);
                        }
                    }

                    // A single-key refresh stops here after invalidating; the full refresh
                    // invalidates once after the loop.
                    if (iKey == i)
                    {
                        this.Invalidate(); // ggf bei jedem Key
                        return;
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Dispatches a tap in a fixed order: optional click sound, then Control, then Jump, then
        /// paged Index, then a plain character; each branch returns, so only one action runs per
        /// tap.
        /// </summary>
        private async Task keyb_event(object sender)
        {
            ClassKeyButton button = (ClassKeyButton)sender;
            Console.WriteLine("Button.Control: " + keys[button.Index].Control);
            // Sound is played only for keys without Text2 whose Control is none of the listed
            // navigation and editing names.
            if ((keys[button.Index].Text2 == null) && (keys[button.Index].Control != "btLeft") && (keys[button.Index].Control != "btRight") && (keys[button.Index].Control != "btUp") && (keys[button.Index].Control != "btDown")
                    && (keys[button.Index].Control != "btDel") && (keys[button.Index].Control != "btTab") && (keys[button.Index].Control != "btCtrl"))
            {   // Sonderzeichen?
                theApp.PlayKeyboard();  // Ton nur f√ºr Buchstaben
            }

            // page_down and page_up move act_page within 1..tot_pages and relabel all keys; bt123
            // and btSonder are passed to the form; any other name is looked up among the form's
            // direct children.
            if (keys[button.Index].Control != null)
            {

                if (keys[button.Index].Control == "page_down")
                {
                    if (act_page < tot_pages)
                    {
                        act_page++;
                        this.Refresh();
                    }
                    return;
                }
                if (keys[button.Index].Control == "page_up")
                {
                    if (act_page > 1)
                    {
                        act_page--;
                        this.Refresh();
                    }
                    return;
                }
                if (keys[button.Index].Control == "bt123")
                {
                    theApp.activeForm.bt123_Click(null, null);
                    return;
                }
                if (keys[button.Index].Control == "btSonder")
                {
                    theApp.activeForm.btSonder_Click(null, null);
                    return;
                }

                // The first child whose Name matches wins, and the method returns after it.
                for (int i = 0; i < theApp.activeForm.ChildCount; i++)
                {
                    View control = theApp.activeForm.GetChildAt(i);

                    // Exact type match on ButtonKeyb; btShift and btInsert flip this keyboard's
                    // own flags instead of clicking the form button.
                    if (control.GetType() == System.Type.GetType("Sense.ButtonKeyb") && ((ButtonKeyb)control).Name == keys[button.Index].Control)
                    {
                        if (((ButtonKeyb)control).Name == "btShift")
                        {
                            this.Shift = !this.Shift;
                            // Labels depend on Shift, so all keys are relabelled.
                            this.Refresh();
                        }
                        else if (((ButtonKeyb)control).Name == "btInsert")
                        {
                            this.Insert = !this.Insert;
                        }
                        else
                        {
                            ((ButtonKeyb)control).PerformClick();
                        }
                        return;
                    }

                    if (control.GetType() == System.Type.GetType("Sense.TextBoxDb") || control.GetType() == System.Type.GetType("Sense.TextBoxFi"))
                    {
                        // A matching text box gets Text1 as text or, for numeric validation, as an
                        // Int32, so "01" is stored as 1.
                        if (((TextBoxDb)control).Name == keys[button.Index].Control)
                        {
                            if (keys[button.Index].Text1 != null)
                            {
                                if (((TextBoxDb)control).ValidateFor == ValidationType.Text) //Damit Pl√§tze auf Board 1 = '01' nicht so eingetragen wird
                                {
                                    ((TextBoxDb)control).SetValue(keys[button.Index].Text1);
                                }
                                if (((TextBoxDb)control).ValidateFor == ValidationType.Numeric)
                                {
                                    ((TextBoxDb)control).SetValue(Convert.ToInt32(keys[button.Index].Text1));
                                }
                                // After setting the value: copy IndexText, mark the form changed,
                                // run Calc for the field, then await AfterInput, in that order.
                                this.IndexText = keys[button.Index].IndexText;

                                 ((FormDb)theApp.activeForm).bChanged = true;

                                await ((FormDb)theApp.activeForm).Calc(((TextBoxDb)control).DbField.Name);  // purer Trick&Hack fuettErlaubt
                                await ((TextBoxDb)control).AfterInput();
                            }
                            // Returns once the name matches, even when Text1 is null and nothing
                            // is written.
                            return;
                        }
                    }
                }
                // A Control name with no matching child does nothing.
                return;
            }

            // Jump keys focus the named TextBoxDb; if it already has focus, FieldEnteredEx is
            // called before Focus.
            if (keys[button.Index].Jump != null)
            {
                for (int i = 0; i < theApp.activeForm.ChildCount; i++)
                {
                    View control = theApp.activeForm.GetChildAt(i);
                    if (control is TextBoxDb && ((TextBoxDb)control).Name == keys[button.Index].Jump)
                    {
                        if (((TextBoxDb)control).Focused)
                        {
                            ((FormDb)theApp.activeForm).FieldEnteredEx(((TextBoxDb)control).DbField.Name);
                        }
                        ((TextBoxDb)control).Focus();
                        return;
                    }
                }
                return;
            }

            // Paged keys write the value at (act_page - 1) * page_length + Index into the text box
            // named by editbox; a null label at that position means an empty slot and the tap is
            // ignored.
            if (keys[button.Index].Index != -1)
            {
                for (int i = 0; i < theApp.activeForm.ChildCount; i++)
                {
                    View control = theApp.activeForm.GetChildAt(i);

                    if (control is TextBoxDb && ((TextBoxDb)control).Name == editbox)
                    {
                        // Example: page 2, length 10, Index 3 select element 13, provided
                        // value_long_array has more than 13 elements.
                        if (value_long_array != null && (act_page - 1) * page_length + keys[button.Index].Index < value_long_array.GetLength(0))
                        {
                            if (text_array[(act_page - 1) * page_length + keys[button.Index].Index] == null)
                            {
                                return;
                            }
                            ((TextBoxMasked)control).SetValue(value_long_array[(act_page - 1) * page_length + keys[button.Index].Index]);

                            ((FormDb)theApp.activeForm).bChanged = true;
                            // Calc is chosen by exact type, so only TextBoxDb or TextBoxFi
                            // instances trigger it; AfterInput runs either way.
                            if (control.GetType() == System.Type.GetType("Sense.TextBoxDb"))
                            {
                                await ((FormDb)theApp.activeForm).Calc(((TextBoxDb)control).DbField.Name);  // purer Trick&Hack fuettErlaubt
                            }
                            if (control.GetType() == System.Type.GetType("Sense.TextBoxFi"))
                            {
                                await ((FormDb)theApp.activeForm).Calc(((TextBoxFi)control).DbField.Name);  // purer Trick&Hack fuettErlaubt
                            }
                            await ((TextBoxMasked)control).AfterInput();
                        }

                        if (value_text_array != null && (act_page - 1) * page_length + keys[button.Index].Index < value_text_array.GetLength(0))
                        {
                            if (text_array[(act_page - 1) * page_length + keys[button.Index].Index] == null)
                            {
                                return;
                            }
                            // The "< ABC >" value switches the form to its alphabetic keyboard
                            // instead of being written.
                            if (value_text_array[(act_page - 1) * page_length + keys[button.Index].Index] == "< ABC >")
                            {
                                ((FormDb)theApp.activeForm).SetAlphaKeyboard();
                                return;
                            }
                            ((TextBoxMasked)control).SetValue(value_text_array[(act_page - 1) * page_length + keys[button.Index].Index]);

                            ((FormDb)theApp.activeForm).bChanged = true;
                            if (control.GetType() == System.Type.GetType("Sense.TextBoxDb"))
                            {
                                await ((FormDb)theApp.activeForm).Calc(((TextBoxDb)control).DbField.Name);  // purer Trick&Hack fuettErlaubt
                            }
                            
                            
                            if (control.GetType() == System.Type.GetType("Sense.TextBoxFi"))
                            {
                                await ((FormDb)theApp.activeForm).Calc(((TextBoxFi)control).DbField.Name); // purer Trick&Hack fuettErlaubt

                            }
                            await ((TextBoxMasked)control).AfterInput();
                        }
                        return;
                    }
                }
                return;
            }

            // Remaining keys send one character to the form's ActField: the first character of
            // Text2 under Shift when it exists, else of Text1; an empty Text1 sends nothing.
            if (keys[button.Index].Text1 != "")
            {
                char ch;
                if (Shift == true && keys[button.Index].Text2 != null)
                {
                    ch = keys[button.Index].Text2[0];
                }
                else
                {
                    ch = keys[button.Index].Text1[0];
                }
                await ((FormDb)(theApp.activeForm)).ActField.OnKeyPress(ch);
            }
        }

        public bool Panel
        {
            get { return panel; }
            set { panel = value; }
        }

        public ClassKeyboard Behind
        {
            get { return behind; }
            set { behind = value; }
        }
    }
    /// <summary>
    /// Holds Typeface.SansSerif in a static field and exposes it read-only.
    /// </summary>
    public static class MyFontFamily
    {
        private static Typeface genericsansserif = Typeface.SansSerif;

        public static Typeface GenericSansSerif { get { return genericsansserif; } }
    }

    /// <summary>
    /// Font data read by Refresh: typeface and style go to SetTypeface, and size is scaled by 1.4
    /// and fFactorFont.
    /// </summary>
    public class Font
    {
        private Typeface typeface;
        private float size;
        private TypefaceStyle style;

        public Typeface Typeface
        {
            get { return typeface; }
            set { typeface = value; }
        }

        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        public TypefaceStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public Font(Typeface tf, float si, TypefaceStyle st)
        {
            this.typeface = tf;
            this.size = si;
            this.style = st;
        }

        public Font(string tf, float si, TypefaceStyle st)
        {
            // Only the name "Lucida Console" maps to the monospace typeface; any other name, null
            // included, gets sans-serif.
            if (tf == "Lucida Console")
            {
                typeface = Typeface.Monospace;
            }
            else
            {
                typeface = Typeface.SansSerif;
            }
            this.size = si;
            this.style = st;
        }
    }

    /// <summary>
    /// Yes/No/Cancel dialog built on MyDialog; each button plays the key sound and sets ret to its
    /// DialogResult.
    /// </summary>
    public class Form3Question : MyDialog
    {
        /// <summary>
        /// focus 1, 2 or 3 selects which button gets the red-bordered background; any other value
        /// leaves all three with their default background.
        /// </summary>
        public Form3Question(ClassAppBase app, string strCaption, string strText, string strJa, string strNein, string strAbbrechen, int focus)
            : base(app, strCaption)
        {
            TextView label = new TextView(theApp);
            Button btJa = new Button(theApp);
            Button btNein = new Button(theApp);
            Button btAbbrechen = new Button(theApp);

            label.Gravity = GravityFlags.CenterHorizontal;
            btJa.TransformationMethod = null;
            btNein.TransformationMethod = null;
            btAbbrechen.TransformationMethod = null;
            btJa.SetPadding(0, 0, 0, 0);
            btNein.SetPadding(0, 0, 0, 0);
            btAbbrechen.SetPadding(0, 0, 0, 0);
            label.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont); // Greater than nonexisting key with Text1=1.4 in FormKeyb
            btJa.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);
            btNein.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);
            btAbbrechen.SetTextSize(ComplexUnitType.Px, 21f * theApp.fFactorFont);
            label.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            btJa.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            btNein.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            btAbbrechen.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);

            // Quer gives a 510 x 250 layout, the other orientation 510 x 350 with a taller caption
            // panel, label and buttons.
            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                this.layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(250 * theApp.fFactorY));

                this.panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(35 * theApp.fFactorY));
                label.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(130 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(55 * theApp.fFactorY));
                // The three 123-wide buttons sit at x 30, 183 and 336, a 153 step that leaves 30
                // units between buttons, 30 on the left and 51 on the right of the 510 width.
                btJa.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(30 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btNein.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(183 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
                btAbbrechen.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(50 * theApp.fFactorY), (int)(336 * theApp.fFactorX), (int)(185 * theApp.fFactorY));
            }
            else
            {
                this.layout.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(350 * theApp.fFactorY));

                this.panel.Bounds = new Rectangle((int)(0 * theApp.fFactorX), (int)(0 * theApp.fFactorY), (int)(510 * theApp.fFactorX), (int)(50 * theApp.fFactorY));
                label.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(490 * theApp.fFactorX), (int)(180 * theApp.fFactorY), (int)(10 * theApp.fFactorX), (int)(70 * theApp.fFactorY));
                btJa.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(30 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btNein.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(183 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
                btAbbrechen.LayoutParameters = new AbsoluteLayout.LayoutParams((int)(123 * theApp.fFactorX), (int)(60 * theApp.fFactorY), (int)(336 * theApp.fFactorX), (int)(250 * theApp.fFactorY));
            }

            this.layout.AddView(label);
            this.layout.AddView(btJa);
            this.layout.AddView(btNein);
            this.layout.AddView(btAbbrechen);
            this.layout.SetBackgroundColor(Color.White);
            btJa.SetTextColor(Color.White);
            btNein.SetTextColor(Color.White);
            btAbbrechen.SetTextColor(Color.White);
            label.SetTextColor(Color.Black);

            // Focused background is the key colour with a 4 px red stroke; the single unfocused
            // drawable instance is shared by two buttons.
            GradientDrawable gdFocus = new GradientDrawable();
            gdFocus.SetColor(theApp.BackColorKey);
            gdFocus.SetStroke(4, Color.Red);
            GradientDrawable gdNoFocus = new GradientDrawable();
            gdNoFocus.SetColor(theApp.BackColorKey);

            if (focus == 1)
            {
                btJa.SetBackgroundDrawable(gdFocus);
                btNein.SetBackgroundDrawable(gdNoFocus);
                btAbbrechen.SetBackgroundDrawable(gdNoFocus);
            }
            if (focus == 2)
            {
                btJa.SetBackgroundDrawable(gdNoFocus);
                btNein.SetBackgroundDrawable(gdFocus);
                btAbbrechen.SetBackgroundDrawable(gdNoFocus);
            }
            if (focus == 3)
            {
                btNein.SetBackgroundDrawable(gdNoFocus);
                btJa.SetBackgroundDrawable(gdNoFocus);
                btAbbrechen.SetBackgroundDrawable(gdFocus);
            }
            label.Text = strText;
            btJa.Text = strJa;
            btJa.Click += new EventHandler(btYes_Click);
            btNein.Text = strNein;
            btNein.Click += new EventHandler(btNo_Click);
            btAbbrechen.Text = strAbbrechen;
            btAbbrechen.Click += new EventHandler(btCancel_Click);
        }

        private void btNo_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.No;
        }
        private void btYes_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Yes;
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();
            ret = DialogResult.Cancel;
        }
    }
}
