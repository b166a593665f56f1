/*
 * An EditText for fixed-length masked entry placed on an absolute layout. Typed characters go
 * through OnKeyPress, which filters them with IsValidChar and writes them in insert or overwrite
 * mode, keeping the next character selected as an overwrite cursor. OnKeyDown handles deletion and
 * caret keys and protects the decimal point in numeric fields. The Caret field is copied from
 * SelectionStart at the start of each key handler, before any edit shifts the text. When the field
 * is full, or all decimal places are typed, AfterInput is awaited if AutoNext is set; AfterInput
 * and EmptyText are empty hooks for subclasses.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Runtime;
using static Android.Widget.TextView;
using static Android.Graphics.Paint;
using static Android.Views.WindowManagerFlags;
using Java.Util;

namespace Sense
{
    /// <summary>
    /// Eingabefeld mit geprüfter Zeicheneingabe
    /// </summary>
    public class TextBoxMasked: EditText
    {
        #region Constructor/Destructor
        public TextBoxMasked(ClassAppBase app)
            : base(app)
        {
            this.theApp = app;
            // This default gravity matches what the TextAlign setter uses for Left.
            this.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
            this.SetPadding(5, 0, 5, 0);
            this.SetSingleLine(true);
            this.SetSelectAllOnFocus(true);
            // InputTypes.Null together with hiding the soft input in OnGotFocus keeps the
            // on-screen keyboard out of input for this field.
            this.InputType = InputTypes.Null;
        }

        #endregion

        #region Properties
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int MaxLength
        {
            get { return maxlength; }
            set { maxlength = value; }
        }

        /// <summary>
        /// Länge des aktuellen Bereichs
        /// </summary>
        public int SelectionLength
        {
            get
            {
                selectionlength = this.SelectionEnd - this.SelectionStart;
                return selectionlength;
            }
            set
            {
                // Keeps the current start and selects that many characters from there, e.g. start
                // 3 and value 2 selects 3 to 5.
                selectionlength = value;
                SetSelection(this.SelectionStart, this.SelectionStart + selectionlength);
            }
        }


        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                // Gone and not Invisible, so a hidden field also gives up its layout space.
                Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
                // The text size is set in raw pixels at 1.4 times the font's Size, e.g. Size 10
                // gives 14 px.
                this.SetTextSize(ComplexUnitType.Px, font.Size * 1.4f);
                this.SetTypeface(font.Typeface, font.Style);
            }
        }

        public HorizontalAlignment TextAlign
        {
            get { return textalign; }
            set
            {

                textalign = value;

                // Any value other than Center or Left, which leaves only Right, aligns the text to
                // the right.
                if (textalign == HorizontalAlignment.Center)
                    this.Gravity = Android.Views.GravityFlags.Center;
                else if (textalign == HorizontalAlignment.Left)
                    this.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                else
                    this.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Right;
            }
        }

        /// <summary>
        /// Textkasten kann nicht verändert werden
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Checked by OnKeyPress and by the Del and Back handling in OnKeyDown, which then
                // consume keys without changing the text.
                readOnly = value;


            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Setzt den Fokus auf das Control
        /// </summary>
        public new void Focus()
        {
            // Made visible first, since a Gone view cannot take focus.
            Visible = true;
            RequestFocus();

        }

        protected virtual async Task OnLostFocus(System.EventArgs e)
        {

        }

        /// <summary>
        /// This method is async void, so the empty catch swallows any exception from the base call
        /// or from the awaited hooks. Both hooks receive null event args.
        /// </summary>
        protected override async void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            try
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

                if (gainFocus)
                    await OnGotFocus(null);

                else
                    await OnLostFocus(null);
            }
            catch
            {
            }
        }

        #region Properties
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                // Writes the rectangle into AbsoluteLayout parameters and caches each edge, e.g.
                // (10, 20, 100, 30) gives Right 110 and Bottom 50.
                bounds = value;
                LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
                #region 
                left = bounds.Left;
                top = bounds.Top;
                width = bounds.Width;
                height = bounds.Height;
                right = bounds.Left + bounds.Width;
                bottom = bounds.Top + bounds.Height;
                #endregion
            }
        }

        /// <summary>
        /// Height, Width, Left and Top each store their value and then rebuild Bounds from the
        /// other three, so the layout and the cached Right and Bottom stay in step.
        /// </summary>
        public int Height
        {
            get { return height; }
            set
            {
                height = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
            }
        }

        public int Left
        {
            get { return left; }
            set
            {
                left = value;
                Bounds = new Rectangle(left, bounds.Top, bounds.Width, bounds.Height);
            }
        }

        public int Top
        {
            get { return top; }
            set
            {
                top = value;
                Bounds = new Rectangle(bounds.Left, top, bounds.Width, bounds.Height);
            }
        }

        /// <summary>
        /// Bottom and Right have no setter; they change only through Bounds or the four setters
        /// above.
        /// </summary>
        public int Bottom
        {
            get { return bottom; }
        }

        public int Right
        {
            get { return right; }
        }
        #endregion


        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            try
            {
                // Draws the normal text first, then a 3 px black outline over the visible
                // rectangle, giving each box a frame. Drawing errors are ignored.
                base.OnDraw(canvas);
                Android.Graphics.Rect rect = new Android.Graphics.Rect();
                Android.Graphics.Paint mPainter = new Android.Graphics.Paint();
                mPainter.SetStyle(Android.Graphics.Paint.Style.Stroke);
                mPainter.Color = Android.Graphics.Color.Black;
                mPainter.StrokeWidth = 3;
                GetLocalVisibleRect(rect);
                canvas.DrawRect(rect, mPainter);
            }
            catch
            {
            }

        }



        #endregion



        #region Properties
        /// <summary>
        /// Prüfungsart der Eingabe
        /// </summary>
        public ValidationType ValidateFor
        {
            get { return intValidType; }
            set { intValidType = value; }
        }

        /// <summary>
        /// Anzahl Nachkommastellen
        /// </summary>
        public int DecimalPlaces
        {
            get { return decimalplaces; }
            set { decimalplaces = value; }
        }

        /// <summary>
        /// Zahleneingabe mit Dezimalpunkt
        /// </summary>
        public bool PointInput
        {
            // When true, IsValidChar inserts the point itself once the integer part is full; when
            // false, the length limits in IsValidChar and OnKeyPress apply instead.
            get { return pointinput; }
            set { pointinput = value; }
        }

        /// <summary>
        /// Aktuelle Caretposition
        /// </summary>
        public int Caret
        {
            // A stored position kept apart from SelectionStart. The key handlers copy
            // SelectionStart into it before editing and advance it after each character they
            // write.
            get { return caret; }
            set { caret = value; }
        }

        /// <summary>
        /// Einfügen aus dem Clipboard erlaubt
        /// </summary>
        public bool ClipboardEnabled
        {
            get { return clipboardenabled; }
            set { clipboardenabled = value; }
        }

        /// <summary>
        /// Einfügen eines Blanks am Feldanfang erlaubt
        /// </summary>
        public bool FirstSpaceEnabled
        {
            get { return firstspaceenabled; }
            set { firstspaceenabled = value; }
        }

        /// <summary>
        /// Leert das Textfeld
        /// </summary>
        protected virtual void EmptyText()
        {
        }

        protected virtual async Task OnGotFocus(System.EventArgs e)
        {
            try
            {
                // An empty field first gets the EmptyText hook. Then all text is selected and
                // Caret is reset to 0, so IsValidChar treats the next blank as leading. The soft
                // keyboard is hidden while the cursor stays visible.
                if (this.Text == "")
                    EmptyText();

                SelectAll();
                Caret = 0;

                InputMethodManager imm = (InputMethodManager)theApp.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
                SetCursorVisible(true);
            }
            catch
            {
            }

        }
        public virtual void SetValue(long? value)
        {
            // Nullable ToString yields an empty string for null, so a null value clears the field.
            Text = value.ToString();
        }

        public virtual void SetValue(string value)
        {
            Text = value;
        }
        public virtual async Task AfterInput() { }

        /// <summary>
        /// Prüft auf gültiges Input
        /// </summary>
        /// <param name="ch">Eingabezeichen</param>
        /// <returns>Input gültig</returns>
        private bool IsValidChar(char ch)
        {
            // Characters with codes 27, 91 and 93 are refused in every mode, and the apostrophe is
            // refused in any field not named tbKluppe.
            if ((int)ch == 27)
                return false;
            if (ch == (char)91 || ch == (char)93)
                return false;
            if (ch == '\'' && Name != "tbKluppe")
                return false;
            // A blank at Caret 0 is refused unless FirstSpaceEnabled is set. Caret is the value
            // stored by the last key handler and is not read again here.
            if (ch == ' ' && FirstSpaceEnabled == false && Caret == 0)
                return false;

            if (intValidType == ValidationType.Numeric)
            {
                // Without PointInput, a number with no point stops at MaxLength - 1 trimmed
                // characters, e.g. MaxLength 5 and text 1234 refuse any further character.
                if (!PointInput && (Text.Trim().Length == MaxLength - 1) && Text.IndexOf('.') == -1)
                    return false;

                // Also without PointInput, a point is refused once the integer part fills
                // MaxLength - DecimalPlaces characters, e.g. MaxLength 6, DecimalPlaces 2 and text
                // 1234.
                if (!PointInput && Text.Trim().Length == (MaxLength - DecimalPlaces) && ch == '.')
                    return false;


                // With decimal places allowed, a point is accepted only while the text has none;
                // with DecimalPlaces 0 it falls through to the digit test and is refused.
                if (DecimalPlaces > 0)
                {
                    if (ch == '.')
                    {
                        if (Text.IndexOf('.') != -1)
                            return false;
                        else if (Text.IndexOf('.') == -1 || Text[caret] == '.')
                            return true;
                    }
                }

                // Past this point only digits remain, and none may overwrite a point at the caret.
                if (ch < '0' || ch > '9')
                    return false;

                if ((Text.Length > caret) && (Text[caret] == '.'))
                    return false;

                // Automatic point placement is skipped when the runtime type is the one named
                // Sense.TextBoxFi.
                if (GetType() != Type.GetType("Sense.TextBoxFi"))
                {
                    if (PointInput && DecimalPlaces > 0 && Text.IndexOf('.') == -1)
                    {
                        Caret = SelectionStart;

                        // When the caret reaches MaxLength - DecimalPlaces - 1, the point is
                        // written here and the caret moves past it. E.g. with MaxLength 6,
                        // DecimalPlaces 2 and text 123, the text becomes 123. plus a blank with
                        // position 4 selected, so the typed digit lands after the point in
                        // OnKeyPress. A caret beyond that position with no point is refused.
                        if (Caret == (MaxLength - DecimalPlaces - 1))  // Punkt erst bei zweistelligen Werten setzen
                        {
                            Text = Text.Trim() + ".";
                            Caret++;
                            Text = Text + " ";
                            SetSelection(Caret, Caret + 1);
                            return true;
                        }
                        else if (Caret >= (MaxLength - DecimalPlaces - 1))
                            return false;
                    }
                }
            }

            return true;
        }

        public bool FixedEntry
        {
            get { return fixedentry; }
            set { fixedentry = value; }
        }

        /// <summary>
        /// Returns true when the key is consumed: either it was written, or it was ignored on
        /// purpose (read-only, fixed entry, codes 3, 22 and 24, backspace, tab, or a caret at
        /// MaxLength). Returns false when IsValidChar refuses the key or an exception occurs.
        /// </summary>
        public virtual async Task<bool> OnKeyPress(char keychar)
        {
            char keyChar = keychar;
            System.Console.WriteLine("OnKeyPress: " + keyChar);
            if (ReadOnly)
                return true;

            if (FixedEntry)
                return true;
            if ((int)keyChar == 3)
                return true;
            if ((int)keyChar == 22)
                return true;
            if ((int)keyChar == 24)
                return true;

            // Backspace-char weder beim Einlesen noch beim Löschen übernehmen
            if ((int)keyChar == 8)
                return true;

            if (keyChar == '\t')
                return true;

            try
            {
                // Numeric fields accept a comma as decimal separator by turning it into a point
                // before validation.
                if (intValidType == ValidationType.Numeric)
                    if (keyChar == ',')
                        keyChar = '.';

                if (IsValidChar(keyChar))
                {
                    // ParentDialog must be set. If it is null, the exception lands in the catch
                    // and the key is reported as refused.
                    ParentDialog.theApp.PlayKeyboard();

                    // If the whole text is selected from the start, the EmptyText hook runs first.
                    // The base hook does nothing, so the selected text is then cut by the
                    // selection step below.
                    if (SelectionStart == 0 && (SelectionLength == Text.Length))
                        EmptyText();

                    if (SelectionStart == MaxLength)
                        return true;

                    // Caret is read after the checks above. The blank appended when Caret is at
                    // the end keeps Substring(Caret + 1) in the overwrite step within range.
                    Caret = SelectionStart;

                    //Im Androidsystem nötig da Leerzeichen nicht als Text gewertet wird
                    if (Caret == Text.Length)
                        Text = Text + " ";

                    if (SelectionLength > 0)
                    {
                        // Cutting the selection can leave the caret at the end, so the appended
                        // blanks give both the overwrite Substring and the later SetSelection
                        // room.
                        Text = Text.Remove(SelectionStart, SelectionLength);
                        if (Caret == Text.Length)                   // mind. zwei Blanks anhängen
                            Text = Text + "  ";
                    }

                    // Insert mode: a trailing blank is dropped from a full field, the character is
                    // inserted only while the text is shorter than MaxLength, and blanks after the
                    // insert are trimmed. E.g. MaxLength 4, text 12 plus two blanks, Caret 1 and
                    // key 9 give 192 with Caret 2.
                    if (bInsert == true)
                    {
                        if (Text.Length == MaxLength && Text[MaxLength - 1] == ' ')
                            Text = Text.Substring(0, MaxLength - 1); // letztes Zeichen löschen, wenn es ein Leerzeichen ist
                        if (Text.Length < MaxLength)
                        {
                            // Leerzeichen am Ende des Textes löschen
                            Text = string.Concat(Text.Substring(0, Caret), keyChar.ToString(), Text.Substring(Caret).TrimEnd());
                            int tmpCaret = Caret;
                            Caret = tmpCaret + 1;
                        }
                    }
                    else
                    {
                        // Overwrite mode, the default because bInsert starts false: the character
                        // at Caret is replaced, e.g. text 123 plus a blank, Caret 1 and key 7 give
                        // 173 plus a blank with Caret 2.
                        Text = string.Concat(Text.Substring(0, Caret), keyChar.ToString(), Text.Substring(Caret + 1));
                        int tmpCaret = Caret;
                        Caret = tmpCaret + 1;
                    }

                    try
                    {
                        // Fields longer than one character select the next position, adding a
                        // blank at the end if needed, so the highlighted character acts as the
                        // overwrite cursor.
                        if (MaxLength > 1)
                        {
                            if (Caret == Text.Length)
                                Text = Text + " ";
                            SetSelection(Caret, Caret + 1);
                        }
                    }
                    catch
                    {
                    }

                    // AutoNext moves on through AfterInput when the field is full or the last
                    // decimal is typed. E.g. with DecimalPlaces 2, text 12.34 has its point at
                    // index 2, and Caret 5 gives 5 - 2 - 1 = 2.
                    if (Caret == MaxLength)
                    {
                        if (AutoNext == true)
                            await AfterInput();
                    }
                    else if (DecimalPlaces > 0 && Text.IndexOf('.') > -1 && Caret - Text.IndexOf('.') - 1 == DecimalPlaces)
                    {
                        if (AutoNext == true)
                            await AfterInput();
                    }

                    // Without PointInput, a value with no point also counts as complete at
                    // MaxLength - 1 trimmed characters, matching the limit in IsValidChar.
                    if (!PointInput && Text.Trim().Length == MaxLength - 1 && Text.IndexOf('.') == -1)
                        if (AutoNext == true)
                            await AfterInput();

                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Handles deletion and caret keys here and returns true to consume them. All other keys go
        /// to the base EditText, and an exception also returns true, so the key is dropped.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            try
            {
                Caret = SelectionStart;

                switch (keyCode)
                {
                    case Keycode.Back:
                    case Keycode.Del:
                        if (ReadOnly || FixedEntry)
                            return true;
                        // Without a selection, the character before the cursor is removed and the
                        // cursor moves back one. In numeric fields a point with digits after it is
                        // kept, e.g. 12.5 with the cursor at 3 does nothing.
                        int tmpPos = SelectionStart;
                        string followtext;
                        if (SelectionLength == 0)
                        {
                            if (SelectionStart > 0)
                            {
                                followtext = Text.Substring(SelectionStart, Text.Length - SelectionStart);
                                if (intValidType == ValidationType.Numeric && Text.Substring(SelectionStart - 1, 1).IndexOf('.') > -1
                                    && followtext.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }) > -1)
                                    return true;

                                Text = Text.Remove(SelectionStart - 1, 1);
                                SetSelection(tmpPos - 1, tmpPos);
                            }
                        }
                        else if (SelectionLength == 1 && SelectionStart > 0 && Text[SelectionStart] == ' ')
                        {
                            // When a single blank after the start is selected, the character
                            // before it is deleted instead, e.g. 12 plus a blank with the blank
                            // selected becomes 1 plus a blank with position 1 selected.
                            Text = Text.Remove(SelectionStart - 1, 1);
                            SetSelection(tmpPos - 1, tmpPos);
                        }
                        else
                        {
                            // Otherwise the selection is removed. Numeric fields refuse to cut
                            // part of the text when that part contains the point, and empty text
                            // becomes a single blank so there is always a character to select.
                            if (SelectionLength == 0)
                                SetSelection(SelectionStart, 1);
                            if (SelectionLength != Text.Length)
                            {
                                if (intValidType == ValidationType.Numeric && Text.Substring(SelectionStart, SelectionLength).IndexOf('.') > -1)
                                    return true;
                            }
                            Text = Text.Remove(SelectionStart, SelectionLength);
                            if (Text == "")
                                Text = " "; // führendes Blank einfügen
                            SetSelection(tmpPos, tmpPos + 1);
                        }
                        Caret = SelectionStart;
                        return true;
                    case Keycode.MetaLeft:
                        // MetaLeft and MetaRight move the stored Caret by one and reset the
                        // selection; DpadUp and DpadDown are swallowed.
                        Caret--;
                        SetSelection(Caret, 1);
                        return true;
                    case Keycode.MetaRight:
                        Caret++;
                        SetSelection(Caret, 1);
                        return true;
                    case Keycode.DpadUp:
                        return true;
                    case Keycode.DpadDown:
                        return true;
                    default:
                        return base.OnKeyDown(keyCode, e);
                }
            }
            catch
            {
            }

            return true;
        }

        public bool AutoNext
        {
            get { return autonext; }
            set { autonext = value; }
        }

        public int Style
        {
            get { return style; }
            set { style = value; }
        }


        #endregion

        #region Members
        /// <summary>
        /// OnKeyPress reaches the application's keyboard sound through this field, so it has to be
        /// set before typing.
        /// </summary>
        public FormDb ParentDialog;
        protected ClassAppBase theApp;
        private string name;
        private int maxlength;
        private int selectionlength;
        private Font font;
        private HorizontalAlignment textalign;
        private bool readOnly;
        /// <summary>
        /// Starts as an empty rectangle, so a size or position setter used before Bounds builds on
        /// zeros.
        /// </summary>
        private Rectangle bounds = new Rectangle(0, 0, 0, 0);
        private int height;
        private int width;
        private int left;
        private int top;
        private int bottom;
        private int right;
        private bool visible = true;
        private ValidationType intValidType;
        private int decimalplaces;
        private bool pointinput = true;
        private int caret;
        private bool clipboardenabled;
        private bool firstspaceenabled = true;
        /// <summary>
        /// False by default, so characters overwrite; it is protected, so only subclasses can
        /// switch to insert mode.
        /// </summary>
        protected bool bInsert;
        private bool fixedentry;
        public bool SelectAllOnTimer = true;
        /// <summary>
        /// Defaults to true, so a full field calls AfterInput unless this is turned off.
        /// </summary>
        private bool autonext = true;
        private int style = 1;
        #endregion

        /// <summary>
        /// Left is 0 and so is the default of textalign, which matches the gravity set in the
        /// constructor.
        /// </summary>
        public enum HorizontalAlignment
        {
            Left = 0,
            Right,
            Center
        };
    }

    /// <summary>
    /// Only Numeric changes behaviour in this class. Text is 0 and is the default for intValidType,
    /// and DateTime gets the same character rules as Text.
    /// </summary>
    public enum ValidationType
    {
        Text,
        Numeric,
        DateTime
    };
}
