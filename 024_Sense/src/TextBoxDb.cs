/*
 * Binds an Android text field to one ClassDbField inside a FormDb dialog, and moves values between
 * the two. The constructor and SetProperties wire the field to its dialog, page bitmask, tab
 * index, keyboard, label and optional successor field. On gaining focus the field switches the
 * dialog to its page, tells the dialog which field was entered and installs a keyboard. On losing
 * focus it parses the text into strVal or lVal and, if the value differs from the old one, marks
 * the dialog changed and calls Calc. Key and touch handlers send Enter, close, paging and
 * tab-order moves to the dialog or to sibling fields. DbField must be set before focus events
 * arrive, because the handlers dereference it inside catch-alls that would otherwise silently skip
 * their work.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Timers;

namespace Sense
{
    /// <summary>
    /// Extends TextBoxMasked and overrides SetValue, AfterInput, OnGotFocus, OnLostFocus and
    /// EmptyText. A new instance starts hidden and becomes visible through ShowField, Show or
    /// Focus.
    /// </summary>
    public class TextBoxDb : TextBoxMasked
    {
        /// <summary>
        /// Read only by the delayed Enter path for the field named tbKluppe; if it is false when
        /// the timer fires, no enter click happens.
        /// </summary>
        public bool bCanPressEnter = false;

        /// <summary>
        /// Backing store for BackColor2; unlike BackColor, assigning it does not repaint the view.
        /// </summary>
        private Color backcolor2 = Color.White;
        /// <summary>
        /// When false, this field is never picked as a target by GetFocusNextField, SetFocusNext or
        /// SetFocusPrev.
        /// </summary>
        private bool canAfterInput = true;
        /// <summary>
        /// Values above 1 are copied into DecimalPlaces at the start of OnLostFocus; the default 1
        /// leaves DecimalPlaces as the DbField setter left it.
        /// </summary>
        int lengthfielddecimals = 1;

        /// <summary>
        /// ParentDialog must be non-null: almost every handler below reads it, and most of them
        /// without a null check.
        /// </summary>
        public TextBoxDb(ClassAppBase app, FormDb dlg) : base(app)
        {
            this.ParentDialog = dlg;

            this.KeyPress += TextBoxDb_KeyPress;

            this.Visible = false;
        }
        /// <summary>
        /// Acts only on key-down events. Digits, semicolon and period go through OnKluppeKeyDown,
        /// which either fills KluppeField or forwards the character to OnKeyPress. Every other key
        /// is left unhandled so the EditText processes it normally.
        /// </summary>
        private async void TextBoxDb_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.Event.Action == KeyEventActions.Down)
            {
                switch (e.KeyCode)
                {
                    case Keycode.Enter:

                        // For tbKluppe, focus first moves to CentralField, and the enter click is
                        // deferred by about 100 ms, so this field's focus-loss handling is
                        // triggered before btEnter_Click runs.
                        if (Name == "tbKluppe")
                        {
                            ParentDialog.CentralField.Focus();
                            Timer enterTimer = new Timer();
                            enterTimer.Start();
                            enterTimer.Interval = 100;
                            enterTimer.Enabled = true;
                            // System.Timers raises Elapsed on a pool thread, so the click is
                            // posted to the UI thread. The timer is stopped first so the click
                            // fires once, and it is disposed after the post.
                            enterTimer.Elapsed += delegate (object senderTimer, ElapsedEventArgs eTimer)
                            {
                                enterTimer.Stop();
                                theApp.RunOnUiThread(() =>
                                {
                                    if (this.bCanPressEnter)
                                    {
                                        ParentDialog.btEnter_Click(sender, null);
                                    }
                                });
                                enterTimer.Dispose();
                            };
                            enterTimer.Start();
                        }
                        else
                        {
                            // Fields other than tbKluppe trigger the enter click at once, without
                            // moving focus.
                            ParentDialog.btEnter_Click(sender, null);
                        }

                        // Marking Enter handled keeps the EditText from inserting a newline or
                        // running its own editor action.
                        e.Handled = true;
                        break;
                    
                    case Keycode.Num1:
                        await OnKluppeKeyDown(Keycode.Num1);
                        e.Handled = true;
                        break;
                    case Keycode.Num2:
                        await OnKluppeKeyDown(Keycode.Num2);
                        e.Handled = true;
                        break;
                    case Keycode.Num3:
                        await OnKluppeKeyDown(Keycode.Num3);
                        e.Handled = true;
                        break;
                    case Keycode.Num4:
                        await OnKluppeKeyDown(Keycode.Num4);
                        e.Handled = true;
                        break;
                    case Keycode.Num5:
                        await OnKluppeKeyDown(Keycode.Num5);
                        e.Handled = true;
                        break;
                    case Keycode.Num6:
                        await OnKluppeKeyDown(Keycode.Num6);
                        e.Handled = true;
                        break;
                    case Keycode.Num7:
                        await OnKluppeKeyDown(Keycode.Num7);
                        e.Handled = true;
                        break;
                    case Keycode.Num8:
                        await OnKluppeKeyDown(Keycode.Num8);
                        e.Handled = true;
                        break;
                    case Keycode.Num9:
                        await OnKluppeKeyDown(Keycode.Num9);
                        e.Handled = true;
                        break;
                    case Keycode.Num0:
                        await OnKluppeKeyDown(Keycode.Num0);
                        e.Handled = true;
                        break;
                    case Keycode.Semicolon:
                        await OnKluppeKeyDown(Keycode.Semicolon);
                        e.Handled = true;
                        break;
                    case Keycode.Period:
                        await OnKluppeKeyDown(Keycode.Period);
                        e.Handled = true;
                        break;

                    // Unhandled keys fall through to the default EditText behaviour.
                    default:
                        e.Handled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Reads HasFocus each time; the backing field only caches the last value read.
        /// </summary>
        public bool Focused
        {
            get
            {
                focused = this.HasFocus;
                return focused;
            }
        }

        bool focused = false;

        private Color disabledforecolor;
        /// <summary>
        /// Stored only; nothing in this class applies it to the view.
        /// </summary>
        public Color DisabledForeColor
        {
            get { return disabledforecolor; }
            set
            {
                disabledforecolor = value;
            }
        }

        private Color forecolor;
        /// <summary>
        /// Applied immediately through SetTextColor.
        /// </summary>
        public Color ForeColor
        {
            get { return forecolor; }
            set
            {
                forecolor = value;
                this.SetTextColor(forecolor);
            }
        }

        private Color backcolor;
        /// <summary>
        /// Applied immediately through SetBackgroundColor.
        /// </summary>
        public Color BackColor
        {
            get { return backcolor; }
            set
            {
                backcolor = value;
                this.SetBackgroundColor(backcolor);
            }
        }
        public Color BackColor2
        {
            get { return backcolor2; }
            set
            {
                backcolor2 = value;
            }
        }

        private Color selectedforecolor;
        /// <summary>
        /// Stored only; unlike SelectedBackColor, it is not pushed to the view.
        /// </summary>
        public Color SelectedForeColor
        {
            get { return selectedforecolor; }
            set
            {
                selectedforecolor = value;
            }
        }

        private Color selectedbackcolor;
        /// <summary>
        /// Sets the selection highlight colour of the view.
        /// </summary>
        public Color SelectedBackColor
        {
            get { return selectedbackcolor; }
            set
            {
                selectedbackcolor = value;
                this.SetHighlightColor(selectedbackcolor);
            }
        }

        int tabindex;
        /// <summary>
        /// Ordering key for all tab navigation. Only strictly larger (next) or smaller (previous)
        /// values count as candidates, so two fields with the same TabIndex cannot reach each other
        /// by tabbing.
        /// </summary>
        public int TabIndex
        {
            get { return tabindex; }
            set
            {
                tabindex = value;
            }
        }

        public void Show()
        {
            this.Visible = true;
        }
        public void Hide()
        {
            this.Visible = false;
        }

        /// <summary>
        /// DbField is assigned first, and its setter configures validation type, maximum length and
        /// decimal places. The tabindex parameter shadows the field and is stored through the
        /// property.
        /// </summary>
        public void SetProperties(ClassDbField field, uint plane, ClassKeyboard keyb, MyLabel lab, TextBoxDb after, int tabindex)
        {
            this.DbField = field;
            this.Page = plane;
            this.Keyboard = keyb;
            this.Label = lab;
            this.AfterInputField = after;
            this.TabIndex = tabindex;
        }

        private TextBoxDb afterinputfield;
        /// <summary>
        /// Explicit successor after input. When null, AfterInput falls back to CentralField and
        /// then to tab order.
        /// </summary>
        public TextBoxDb AfterInputField
        {
            get { return afterinputfield; }
            set { afterinputfield = value; }
        }

        public int LengthFieldDecimals
        {
            get { return lengthfielddecimals; }
            set { lengthfielddecimals = value; }
        }

        private MyLabel label;
        /// <summary>
        /// Shown, hidden and widened together with the field in ShowField; may be null.
        /// </summary>
        public MyLabel Label
        {
            get { return label; }
            set { label = value; }
        }

        private ClassKeyboard keyboard;
        /// <summary>
        /// When null, OnGotFocus installs the dialog's default keyboard instead.
        /// </summary>
        public ClassKeyboard Keyboard
        {
            get { return keyboard; }
            set { keyboard = value; }
        }

        /// <summary>
        /// Bitmask. The low 16 bits are the pages on which ShowField shows the field; Page / 65536
        /// holds pages on which it is left as is instead of hidden. Example: Page 65538 shows on
        /// page 2, and ShowField(1) neither shows nor hides it.
        /// </summary>
        private uint page;
        public uint Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// Excludes the field from tab-order searches when false.
        /// </summary>
        public bool CanAfterInput
        {
            get { return canAfterInput; }
            set { canAfterInput = value; }
        }

        private ClassDbField dbfield;
        /// <summary>
        /// A non-null field copies its Type to ValidateFor and its Length to MaxLength, and for
        /// Numeric its After to DecimalPlaces. Assigning null keeps the previous validation
        /// settings.
        /// </summary>
        public ClassDbField DbField
        {
            get { return dbfield; }
            set
            {
                dbfield = value;
                if (this.dbfield != null)
                {
                    ValidateFor = this.dbfield.Type;
                    MaxLength = this.dbfield.Length;
                    if (this.dbfield.Type == ValidationType.Numeric)
                    {
                        DecimalPlaces = this.dbfield.After;
                    }
                }

            }
        }

        /// <summary>
        /// Stores the value, then reads it back in its formatted form. If formatting yields an
        /// empty string, lVal is reset to null and the placeholder from EmptyText is shown instead
        /// of the text.
        /// </summary>
        public override void SetValue(long? value)
        {
            DbField.lVal = value;
            if (this.DbField.GetNoSpacesValue() == "")
            {
                this.DbField.lVal = null;
            }

            if (this.DbField.GetNoSpacesValue() == "")
            {
                EmptyText();
                return;
            }
            Text = this.DbField.GetNoSpacesValue();
        }

        /// <summary>
        /// Same flow as the numeric overload, but writes to strVal.
        /// </summary>
        public override void SetValue(string value)
        {
            DbField.strVal = value;
            if (this.DbField.GetNoSpacesValue() == "")
            {
                this.DbField.strVal = null;
            }
            if (this.DbField.GetNoSpacesValue() == "")
            {
                EmptyText();
                return;
            }
            Text = this.DbField.GetNoSpacesValue();
        }

        /// <summary>
        /// Last page this field switched the dialog to or was shown for. OnGotFocus uses it when
        /// Page has more than one low bit set; it is 0 until set.
        /// </summary>
        private uint actpage = 0;
        TestFlags fieldtest;
        bool fieldpreset;
        /// <summary>
        /// Selects the mode of OnKluppeKeyDown: filling KluppeField, or forwarding characters to
        /// this field.
        /// </summary>
        bool kluppeaktiv;
        /// <summary>
        /// Target that OnKluppeKeyDown fills while KluppeAktiv is true; it must be non-null then.
        /// </summary>
        TextBoxDb kluppefield;

        /// <summary>
        /// Applies SetFocusNext's search without focusing anything, and returns this when no
        /// candidate exists. Its second pass accepts only fields whose Page equals Page &lt;&lt; 1
        /// exactly, where SetFocusNext accepts any shared bit. GetAfterInputField uses it.
        /// </summary>
        private TextBoxDb GetFocusNextField(bool bArrowRight)
        {
            // Smallest TabIndex above our own found so far; int.MaxValue means no candidate yet.
            int iCountTabIndex = int.MaxValue;
            TextBoxDb tbTarget = this;

            for (int j = 1;j <= 2; j++) //erster Durchgang: Gleiche Page, zweiter Durchgang: andere Page, wenn Auto_next_page an ist
            {
                // Without bArrowRight, the next page is searched only when nothing qualified on
                // the current one. With bArrowRight the second pass always runs, so a next-page
                // field with a smaller TabIndex replaces the first-pass winner.
                if (j == 2 && !bArrowRight && iCountTabIndex != int.MaxValue)
                    break;

                for (int I = 0; I < ParentDialog.ChildCount; I++)
                {
                    var v = ParentDialog.GetChildAt(I);

                    if (v.GetType() == typeof(Sense.TextBoxDb) || v.GetType() == typeof(Sense.TextBoxFi))
                    {
                        var t = (Sense.TextBoxDb)v;

                        if (t.CanAfterInput)
                        {
                            bool pageOk;
                            if (j == 1)
                                pageOk = t.Visible;
                            else
                                pageOk = t.Page == (Page << 1) && ParentDialog.AutoNextPlane; //im zweiten Durchgang nach der nächsten Page suchen wenn an

                            // A candidate must follow this field in tab order and be enabled and
                            // writable. On the first pass it must be visible; on the second pass
                            // visibility is not checked.
                            if ((t.TabIndex > TabIndex) && pageOk && t.Enabled && !t.ReadOnly)
                            {
                                // With SetNextEmptyField on and no arrow key, the first scan
                                // accepts only fields whose DbField is empty. Example: own
                                // TabIndex 5, field 7 filled, field 9 empty: Tab picks 9, arrow
                                // right picks 7.
                                if ((!ParentDialog.SetNextEmptyField || t.DbField.IsEmpty) || bArrowRight) //SetNextEmptyField wenn an und leer, oder bArrowRight
                                {
                                    if (t.TabIndex < iCountTabIndex)
                                    {
                                        iCountTabIndex = t.TabIndex;
                                        tbTarget = t;
                                    }
                                }
                            }
                        }
                    }
                }
                // If nothing qualified, the scan repeats without the emptiness rule. When all
                // later fields are filled, the nearest one is taken anyway.
                if (tbTarget == this)
                {
                    for (int I = 0; I < ParentDialog.ChildCount; I++)
                    {
                        var v = ParentDialog.GetChildAt(I);

                        if (v.GetType() == typeof(Sense.TextBoxDb) || v.GetType() == typeof(Sense.TextBoxFi))
                        {
                            var t = (Sense.TextBoxDb)v;

                            if (t.CanAfterInput)
                            {
                                bool pageOk;
                                if (j == 1)
                                    pageOk = t.Visible;
                                else
                                    pageOk = t.Page == (Page << 1) && ParentDialog.AutoNextPlane; //im zweiten Durchgang nach der nächsten Page suchen wenn an

                                if (t.TabIndex > TabIndex && pageOk && t.Enabled && !t.ReadOnly)
                                {
                                    if (t.TabIndex < iCountTabIndex)
                                    {
                                        iCountTabIndex = t.TabIndex;
                                        tbTarget = t;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns this when no candidate was found in either pass.
            if (iCountTabIndex != int.MaxValue)
                return tbTarget;
            return this;
        }

        /// <summary>
        /// sucht Feld mit nächstgrößerem TabIndex
        /// wenn nicht bArrowRight und SetNextEmptyField an ist, werden zuerst leere Felder gesucht
        /// </summary>
        private bool SetFocusNext(bool bArrowRight)
        {
            // Smallest qualifying TabIndex so far; int.MaxValue means none found.
            int iCountTabIndex = int.MaxValue;
            TextBoxDb tbTarget = this;

            for (int j = 1; j <= 2; j++) //erster Durchgang: Gleiche Page, zweiter Durchgang: andere Page, wenn Auto_next_page an ist
            {
                if (j == 2 && !bArrowRight && iCountTabIndex != int.MaxValue)
                    break;

                for (int I = 0; I < ParentDialog.ChildCount; I++)//Child kann EditText, RelativeLayout oder LinearLayout sein
                {
                    var v = ParentDialog.GetChildAt(I);

                    if (v.GetType() == typeof(Sense.TextBoxDb) || v.GetType() == typeof(Sense.TextBoxFi))
                    {
                        var t = (Sense.TextBoxDb)v;

                        if (t.CanAfterInput)
                        {
                            bool pageOk;
                            // The second pass matches fields sharing any bit with Page shifted
                            // left once. Example: Page 2 looks for fields whose Page contains bit
                            // 4, such as 4 or 12.
                            if (j == 1)
                                pageOk = t.Visible;
                            else
                                pageOk = (t.Page & (Page << 1)) > 0 && ParentDialog.AutoNextPlane; //im zweiten Durchgang nach der nächsten Page suchen wenn an

                            if ((t.TabIndex > TabIndex) && pageOk && t.Enabled && !t.ReadOnly)
                            {
                                // Empty-field preference as in GetFocusNextField; bArrowRight
                                // bypasses it.
                                if ((!ParentDialog.SetNextEmptyField || t.DbField.IsEmpty) || bArrowRight) //SetNextEmptyField wenn an und leer, oder bArrowRight
                                {
                                    if (t.TabIndex < iCountTabIndex)
                                    {
                                        iCountTabIndex = t.TabIndex;
                                        tbTarget = t;
                                    }
                                }
                            }
                        }
                    }
                }
                // Fallback scan without the emptiness rule; it runs only while no target has been
                // chosen.
                if (tbTarget == this)
                {
                    for (int I = 0; I < ParentDialog.ChildCount; I++)
                    {
                        var v = ParentDialog.GetChildAt(I);

                        if (v.GetType() == typeof(Sense.TextBoxDb) || v.GetType() == typeof(Sense.TextBoxFi))
                        {
                            var t = (Sense.TextBoxDb)v;

                            if (t.CanAfterInput)
                            {
                                bool pageOk;
                                if (j == 1)
                                    pageOk = t.Visible;
                                else
                                    pageOk = (t.Page & (Page << 1)) > 0 && ParentDialog.AutoNextPlane; //im zweiten Durchgang nach der nächsten Page suchen wenn an

                                if (t.TabIndex > TabIndex && pageOk && t.Enabled && !t.ReadOnly)
                                {
                                    if (t.TabIndex < iCountTabIndex)
                                    {
                                        iCountTabIndex = t.TabIndex;
                                        tbTarget = t;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (iCountTabIndex != int.MaxValue)
            {
                // Uses this class's Focus, which also shows the target if it is hidden.
                tbTarget.Focus();
                return true;
            }
            // False tells AfterInput to keep focus on this field.
            return false;
        }

        /// <summary>
        /// Mirror of SetFocusNext that picks the largest TabIndex below our own. It has no
        /// empty-field preference. On the first pass the candidate must share a page bit with this
        /// field; on the second pass it must share a bit with Page &gt;&gt; 1, so Page 1 finds
        /// nothing there.
        /// </summary>
        private bool SetFocusPrev()
        {
            int tiValue = int.MinValue;
            TextBoxDb tbTarget = this;

            for (int j = 1; j <= 2; j++) //erster Durchgang: Gleiche Page, zweiter Durchgang: andere Page, wenn Auto_next_page an ist
            {
                // The previous page is searched only when the current page gave no candidate.
                if (j == 2 && tiValue != int.MinValue)
                    break;

                for (int I = 0; I < ParentDialog.ChildCount; I++)
                {
                    var v = ParentDialog.GetChildAt(I);

                    if (v.GetType() == typeof(Sense.TextBoxDb) || v.GetType() == typeof(Sense.TextBoxFi))
                    {
                        var t = (Sense.TextBoxDb)v;

                        if (t.CanAfterInput)
                        {
                            bool pageOk;
                            if (j == 1)
                                pageOk = t.Visible && (t.Page & Page) > 0;
                            else
                                pageOk = (t.Page & (Page >> 1)) > 0 && ParentDialog.AutoNextPlane; //im zweiten Durchgang nach der vorherigen Page suchen wenn an

                            if ((t.TabIndex < TabIndex) && pageOk && t.Enabled && !t.ReadOnly)
                            {
                                if (t.TabIndex > tiValue)
                                {
                                    tiValue = t.TabIndex;
                                    tbTarget = t;
                                }
                            }
                        }
                    }
                }
            }
            if (tiValue != int.MinValue)
            {
                tbTarget.Focus();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses where focus goes after input. An enabled AfterInputField is used if set, and a
        /// disabled one leaves focus unchanged. Without one it tries CentralField, then the next
        /// field in tab order, and finally refocuses this field. The dialog is focused first on
        /// every path except a successful SetFocusNext, which focuses its target directly.
        /// </summary>
        public async override System.Threading.Tasks.Task AfterInput()
        {
            {
                if (AfterInputField == null)
                {
                    if (ParentDialog.CentralField != null)
                    {
                        await ParentDialog.Focus();
                        ParentDialog.CentralField.Focus();
                    }
                    else if (!SetFocusNext(false))
                    {
                        await ParentDialog.Focus();
                        this.Focus();
                    }
                }
                else if (AfterInputField.Enabled)
                {
                    await ParentDialog.Focus();
                    AfterInputField.Focus();
                }
            }
        }

        /// <summary>
        /// Returns the target AfterInput would pick, without moving focus. It differs in two cases:
        /// a disabled AfterInputField gives this, and the tab search uses GetFocusNextField's
        /// exact-page match.
        /// </summary>
        public TextBoxDb GetAfterInputField()
        {
            if (AfterInputField == null)
            {
                if (ParentDialog.CentralField != null)
                {
                    return ParentDialog.CentralField;
                }
                return GetFocusNextField(false);
            }
            else
            {
                if (AfterInputField.Enabled)
                    return AfterInputField;
                return this;
            }
        }

        /// <summary>
        /// A touch on an already focused field notifies the dialog and selects one character at the
        /// end. If the text does not end with a space, one is appended first. Example: "12" becomes
        /// "12 " and "12 " stays as is; both select range 2 to 3. Errors are swallowed, and the
        /// base handler always runs.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                if (e.Action == MotionEventActions.Down && Focused)
                {
                    ParentDialog.FieldEnteredEx(this.DbField.Name);
                    if (Text.EndsWith(' '))
                    {
                        Caret = Text.Length - 1;
                    }
                    else
                    {
                        Caret = Text.Length;
                        Text += " ";
                    }
                    SetSelection(Caret, Caret + 1);
                }
            }
            catch
            {

            }
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Does nothing unless the dialog is the app's active form. Focusing the same field again
        /// (LastFocused) returns right after the base call, so page switching and keyboard setup
        /// run once per entry.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnGotFocus(EventArgs e)
        {
            try
            {
                if (ParentDialog.theApp.activeForm != ParentDialog)
                    return;

                await base.OnGotFocus(e);

                if (ParentDialog.LastFocused == this)
                    return;

                ParentDialog.LastFocused = this;

                // Only the low 16 page bits matter here. If the dialog shows none of them, a
                // single-bit page (a power of two from 1 to 32768) becomes the dialog page. A
                // multi-bit page falls back to actpage. Example: Page 6 has two bits, so actpage
                // is used.
                uint showpage = Page % 65536;
                if ((ParentDialog.Page & showpage) == 0)
                {
                    if (showpage == 1 || showpage == 2 || showpage == 4 || showpage == 8 || showpage == 16 || showpage == 32 || showpage == 64 || showpage == 128 ||
                        showpage == 256 || showpage == 512 || showpage == 1024 || showpage == 2048 || showpage == 4096 || showpage == 8192 ||
                        showpage == 16384 || showpage == 32768)
                    {
                        ParentDialog.Page = showpage;
                        actpage = showpage;
                    }
                    else
                    {
                        ParentDialog.Page = actpage;
                    }
                    ParentDialog.ShowPage();
                }

                // The active-form check is repeated after the awaited FieldEntered, so no keyboard
                // is installed if another form became active meanwhile.
                await ParentDialog.FieldEntered(this.DbField.Name);
                ParentDialog.ActField = this;

                if (ParentDialog.theApp.activeForm != ParentDialog)
                    return;


                // Installs the field's own keyboard, or the dialog default, with Shift turned on.
                ClassKeyboard aktkeyb;
                if (this.Keyboard != null)
                {
                    this.Keyboard.Shift = true;
                    ParentDialog.SetKeyboard(this.Keyboard);
                    aktkeyb = this.Keyboard;
                }
                else
                {
                    ParentDialog.Keyboard.Shift = true;
                    ParentDialog.SetKeyboard(ParentDialog.Keyboard);
                    aktkeyb = ParentDialog.Keyboard;
                }

                // Posted so the scroll reset runs after the pending layout pass.
                if (this.TextAlign == HorizontalAlignment.Left)
                    Post(() => { this.ScrollX = 0; });

                ParentDialog.ShowPageEx(aktkeyb);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the commit and recalculation logic of OnLostFocus directly, passing null event
        /// args.
        /// </summary>
        public async Task ClearFocus()
        {
            await OnLostFocus(null);
        }
        /// <summary>
        /// Commits the text into DbField, calls the base handler, then recalculates if the value
        /// changed. Any exception ends the method silently.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnLostFocus(EventArgs e)
        {
            try
            {
                if (lengthfielddecimals > 1)
                {
                    DecimalPlaces = lengthfielddecimals;
                }

                // Blank text stores null. Other text is stored and replaced by its formatted form.
                if (DbField.Type == ValidationType.Text)
                {
                    if (Text.Trim() == "")
                        DbField.strVal = null;
                    else
                    {
                        DbField.strVal = Text;
                        Text = DbField.GetNoSpacesValue();
                    }
                }

                if (DbField.Type == ValidationType.Numeric)
                {
                    if (Text.Trim() == "")
                        DbField.lVal = null;
                    else
                    {
                        try
                        {
                            // With implied decimals and no point typed, the text is left-padded
                            // with zeros and a point is inserted After digits from the right.
                            // Example with After 2: "5" becomes ".05" and "1234" becomes "12.34".
                            if (DbField.After > 0)
                            {
                                if (!PointInput && Text.IndexOf('.') < 0)
                                {
                                    Text = Text.Trim();
                                    while (Text.Length < DbField.After)
                                        Text = "0" + Text;
                                    Text = Text.Insert(Text.Length - DbField.After, ".");
                                }



                                // de-DE number format with the decimal separator forced to ".", so
                                // the inserted or typed point is read as the decimal mark.
                                NumberFormatInfo provider = new System.Globalization.CultureInfo("de-DE", false).NumberFormat;
                                provider.NumberDecimalSeparator = ".";

                                double dVal = 0;
                                string strTmp = "";
                                for (int i = 0; i < Text.Length; i++)
                                    strTmp += " ";
                                if (Text == strTmp)
                                {
                                    dVal = 0;
                                }
                                else
                                {
                                    dVal = Convert.ToDouble(Text, provider);
                                }
                                // Scales by 10 for each decimal place; adding 0.5 before
                                // truncation rounds non-negative values to the nearest whole
                                // number. Example: 12.34 gives 1234, even if the product comes out
                                // slightly below it.
                                for (int i = 1; i <= DbField.After; i++)
                                    dVal *= 10.0;
                                DbField.lVal = (long)(dVal + 0.5);
                            }
                            else
                                DbField.lVal = long.Parse(Text);
                            Text = DbField.GetNoSpacesValue();
                        }
                        catch
                        {
                        }
                    }
                }

                // The base handler runs after the value is committed and before the change check
                // below.
                await base.OnLostFocus(e);


                // Recalculation runs only when the committed value differs from the old one.
                // Changes in whitespace alone are ignored for text fields, and null and "" are
                // treated as equal.
                if (DbField.Type == ValidationType.Text)
                {
                    string check = DbField.strVal;
                    string checkold = DbField.strValOld;
                    if (check == null)
                        check = "";
                    if (checkold == null)
                        checkold = "";
                    if (check.Trim() != checkold.Trim())
                    {
                        ParentDialog.bChanged = true;
                        await ParentDialog.Calc(DbField.Name);
                    }
                }
                if (DbField.Type == ValidationType.Numeric)
                {
                    // Comparison of nullable longs: null against a value counts as a change, null
                    // against null does not.
                    if (DbField.lVal != DbField.lValOld)
                    {
                        ParentDialog.bChanged = true;
                        await ParentDialog.Calc(DbField.Name);
                    }
                }
                // DateTime values are not parsed here; only the change check runs for them.
                if (DbField.Type == ValidationType.DateTime)
                {
                    if (DbField.dtVal != DbField.dtValOld)
                    {
                        ParentDialog.bChanged = true;
                        await ParentDialog.Calc(DbField.Name);
                    }
                }
                // Right-aligned fields get the caret moved to the end after layout.
                if (TextAlign == HorizontalAlignment.Right)
                {
                    this.Post(() => { this.SetSelection(this.Text.Length); });
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// While KluppeAktiv is true, a digit, H or Q enables and focuses KluppeField and fills it
        /// with the character twice. The second copy is selected so the next keystroke overwrites
        /// it; example: 7 gives "77". It returns true only on this path. Semicolon and period do
        /// nothing in this mode, and otherwise characters are forwarded to OnKeyPress.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OnKluppeKeyDown(Keycode keyCode)
        {
            if (KluppeAktiv)
            {
                if (keyCode == Keycode.Num1)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("11");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num2)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("22");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num3)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("33");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num4)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("44");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num5)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("55");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num6)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("66");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num7)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("77");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num8)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("88");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num9)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("99");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Num0)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("00");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.H)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("HH");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }
                else if (keyCode == Keycode.Q)
                {
                    KluppeField.Enabled = true;
                    KluppeField.Focus();
                    KluppeField.SetValue("QQ");
                    KluppeField.SetSelection(1, 2);
                    return true;
                }


            }
            else
            {
                // Forwards the key as a character to the masked input; the method then returns
                // false.
                switch (keyCode)
                {
                    case Keycode.Num1:
                        await this.OnKeyPress('1');
                        break;
                    case Keycode.Num2:
                        await this.OnKeyPress('2');
                        break;
                    case Keycode.Num3:
                        await this.OnKeyPress('3');
                        break;
                    case Keycode.Num4:
                        await this.OnKeyPress('4');
                        break;
                    case Keycode.Num5:
                        await this.OnKeyPress('5');
                        break;
                    case Keycode.Num6:
                        await this.OnKeyPress('6');
                        break;
                    case Keycode.Num7:
                        await this.OnKeyPress('7');
                        break;
                    case Keycode.Num8:
                        await this.OnKeyPress('8');
                        break;
                    case Keycode.Num9:
                        await this.OnKeyPress('9');
                        break;
                    case Keycode.Num0:
                        await this.OnKeyPress('0');
                        break;
                    case Keycode.Semicolon:
                        await this.OnKeyPress(';');
                        break;
                    case Keycode.Period:
                        await this.OnKeyPress('.');
                        break;

                }
            }

            return false;
        }

        /// <summary>
        /// Intercepts navigation keys before the EditText sees them. Back plays a key sound and
        /// closes the dialog, and Enter or F4 presses the dialog's enter button. Exceptions are
        /// swallowed and the key reported as handled.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            try
            {


                switch (keyCode)
                {
                    case Keycode.Back:
                        ParentDialog.theApp.PlayKeyboard();
                        ParentDialog.btClose_Click(this, null);
                        return true;
                    case Keycode.Enter:
                    case Keycode.F4:
                        ParentDialog.btEnter_Click(this, null);
                        return true;
                    // LastFocused is cleared so that OnGotFocus fully runs again even if focus
                    // lands back on this field. AfterInput is waited on synchronously.
                    case Keycode.Tab:
                    case Keycode.LastChannel:
                        ParentDialog.LastFocused = null;
                        AfterInput().Wait();
                        return true;
                    case Keycode.MetaLeft:
                        SetFocusPrev();
                        return true;
                    case Keycode.MetaRight:
                        // If the whole text is selected, the key moves to the next field in tab
                        // order and ignores AfterInputField. Otherwise it behaves like Tab.
                        if (SelectionLength == Text.Length)
                        {
                            SetFocusNext(true);
                            return true;
                        }
                        else
                        {
                            AfterInput().Wait();
                            return true;
                        }
                    // A paginated keyboard with a page_up key gets paged instead, never below page
                    // 1, and the key is consumed. Otherwise the dialog moves to the previous
                    // record and the key still reaches the base handler.
                    case Keycode.DpadUp:
                        if (ParentDialog.ActKeyboard != null && ParentDialog.ActKeyboard.Pagination)
                        {
                            for (int j = 0; j < ParentDialog.ActKeyboard.keys.Length; j++)
                            {
                                if (ParentDialog.ActKeyboard.keys[j].Control == "page_up")
                                {
                                    if (ParentDialog.ActKeyboard.act_page > 1)
                                    {
                                        ParentDialog.ActKeyboard.act_page -= 1;
                                        ParentDialog.ActKeyboard.Refresh(-1);
                                    }
                                    return true;
                                }
                            }
                        }
                        ParentDialog.MovePrev().Wait();
                        break;

                    // Same as DpadUp, paging toward tot_pages and otherwise moving the dialog to
                    // the next record.
                    case Keycode.DpadDown:
                        if (ParentDialog.ActKeyboard != null && ParentDialog.ActKeyboard.Pagination)
                        {
                            for (int j = 0; j < ParentDialog.ActKeyboard.keys.Length; j++)
                            {
                                if (ParentDialog.ActKeyboard.keys[j].Control == "page_down")
                                {
                                    if (ParentDialog.ActKeyboard.act_page < ParentDialog.ActKeyboard.tot_pages)
                                    {
                                        ParentDialog.ActKeyboard.act_page += 1;
                                        ParentDialog.ActKeyboard.Refresh(-1);
                                    }
                                    return true;
                                }
                            }
                        }
                        ParentDialog.MoveNext().Wait();
                        break;
                }
                return base.OnKeyDown(keyCode, e);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Shows the field when its low page bits overlap showpage, and hides it only when its
        /// parent bits do not overlap either. A field or label whose right edge lies within 0.5% of
        /// the app width is stretched to the edge. Example: width 1000 and Right 996 give 0.996, so
        /// Width becomes 1000 minus Left.
        /// </summary>
        public void ShowField(uint showpage)
        {
            uint parentpage = Page / 65536;
            if ((Page % 65536 & showpage) > 0)
            {
                if ((float)Right / (float)ParentDialog.theApp.iWidth >= 0.995)
                {
                    Width = ParentDialog.theApp.iWidth - Left;
                }
                actpage = showpage;
                Show();
                if (Label != null)
                {
                    if ((float)Label.Right / (float)ParentDialog.theApp.iWidth >= 0.995)
                    {
                        Label.Width = ParentDialog.theApp.iWidth - Label.Left;
                    }
                    Label.Show();
                }
            }
            else if ((parentpage & showpage) == 0)
            {
                Hide();
                if (Label != null)
                    Label.Hide();
            }
        }

        /// <summary>
        /// Placeholder for an empty value: one space when MaxLength is 1, two spaces otherwise.
        /// OnLostFocus trims it and stores null.
        /// </summary>
        protected override void EmptyText()
        {
            try
            {
                if (this.MaxLength == 1)
                {
                    this.Text = " ";
                }
                else
                    this.Text = "  ";
            }
            catch { }
        }

        /// <summary>
        /// Hides the base Focus. It shows a hidden field first, and clears SelectAllOnTimer only
        /// while base.Focus runs, then sets it to true whatever it was before.
        /// </summary>
        public void Focus()
        {
            if (!Visible)
                Show();
            SelectAllOnTimer = false;
            base.Focus();
            SelectAllOnTimer = true;
        }

        /// <summary>
        /// Stored only; not read anywhere in this class.
        /// </summary>
        public TestFlags FieldTest
        {
            get
            {
                return fieldtest;
            }

            set
            {
                fieldtest = value;
            }
        }

        /// <summary>
        /// Stored only; not read anywhere in this class.
        /// </summary>
        public bool FieldPreset
        {
            get
            {
                return fieldpreset;
            }

            set
            {
                fieldpreset = value;
            }
        }

        public bool KluppeAktiv
        {
            get
            {
                return kluppeaktiv;
            }

            set
            {
                kluppeaktiv = value;
            }
        }

        public TextBoxDb KluppeField
        {
            get
            {
                return kluppefield;
            }

            set
            {
                kluppefield = value;
            }
        }

    }

}
