// Stand-in for android.widget.TextView: holds its text, hint, colour; raises text-change events; touches go to its movement method.
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public Android.Graphics.PaintFlags PaintFlags { get => Paint.Flags; set => Paint.Flags = value; }
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public int MaxEms { get; private set; }
        public void SetMaxEms(int maxEms) => MaxEms = maxEms;
        /// <summary>
        /// An empty body: the resource ids are ignored and CompoundDrawables keeps its old value,
        /// unlike Android, which loads and shows those drawables.
        /// </summary>
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) { }
        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        public void SetRawInputType(Android.Text.InputTypes type) => InputType = type;
        public bool ShowSoftInputOnFocus { get; set; } = true;

        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                var nv = value ?? "";
                if (filters != null)
                    foreach (var f in filters)
                    {
                        var r = f.FilterFormatted(new Java.Lang.String(nv), 0, nv.Length, new SpannedString(""), 0, 0);
                        if (r != null) nv = r.ToString();
                    }
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, nv.Length));
                text = nv;
                // Watchers get only OnTextChanged and AfterTextChanged; their BeforeTextChanged is
                // never called, unlike Android, which calls it before each change.
                foreach (var w in watchers) w.OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                // Watchers get a fresh copy, so their edits to it leave the text unchanged, unlike
                // an EditText on Android, whose Editable is its own text.
                var editable = new SpannableStringBuilder(text);
                foreach (var w in watchers) w.AfterTextChanged(editable);
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            }
        }
        public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint();
        public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(Text); set => Text = value?.ToString(); }
        public virtual string Hint { get; set; }
        string error;
        bool errorChanged;
        public virtual string Error { get => error; set { error = value; errorChanged = true; } }
        /// <summary>Text changed by key input (the host's typing): as on a device, an error that the change itself did not set again is cleared.</summary>
        public void TypeText(string t) { errorChanged = false; Text = t; if (!errorChanged) Error = null; }
        public virtual InputTypes InputType { get; set; }
        /// <summary>The android:inputType value of the layout (stand-in record).</summary>
        public string InputTypeName { get; set; }
        /// <summary>The style resource last applied with SetTextAppearance.</summary>
        public int TextAppearance { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual float TextSize { get; set; } = 14;
        public Android.Graphics.Typeface Typeface { get; set; }
        public int CurrentTextColor { get; private set; } = Android.Graphics.Color.Black;
        public int Length() => Text.Length;
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public int MaxLines { get; set; }
        public bool SingleLine { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        /// <summary>A touch goes to the movement method; a tap on a text field takes the focus (as its release does on Android).</summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (MovementMethod != null && MovementMethod.OnTouchEvent(this, new SpannableString(Text), e)) return true;
            if (!(this is EditText) || !Enabled) return base.OnTouchEvent(e);
            if (e.Action == MotionEventActions.Up) RequestFocus();
            return true;
        }

        public void SetText(string t, BufferType type) => Text = t;
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetText(Java.Lang.ICharSequence t, BufferType type) => Text = t?.ToString();
        public void SetText(char[] chars, int start, int len) => Text = new string(chars, start, len);
        public void Append(string t) => Text = Text + t;
        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;
        /// <summary>
        /// Keeps only the default colour, unlike Android, which keeps the whole list and switches
        /// colour with the view's state.
        /// </summary>
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => CurrentTextColor = colors.DefaultColor;
        /// <summary>
        /// The unit is ignored and the size is kept as given, unlike Android, which converts it to
        /// pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) => Typeface = tf;
        public void SetError(string error, Android.Graphics.Drawables.Drawable icon) => Error = error;
        public void SetSingleLine(bool single) => SingleLine = single;
        public void SetSingleLine() => SingleLine = true;
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public bool SelectAllOnFocus { get; private set; }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
        public int HighlightColor { get; private set; }
        public void SetHighlightColor(int color) => HighlightColor = color;
        public bool IsCursorVisible { get; private set; } = true;
        public void SetCursorVisible(bool visible) => IsCursorVisible = visible;
        public void SelectAll() => SetSelection(0, (Text ?? "").Length);
        public void SetMaxLines(int lines) => MaxLines = lines;
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public Android.Graphics.Drawables.Drawable[] CompoundDrawables { get; private set; } = new Android.Graphics.Drawables.Drawable[4];
        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) => CompoundDrawables = new[] { left, top, right, bottom };
        public void SetCompoundDrawables(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) => CompoundDrawables = new[] { left, top, right, bottom };
        public void SetSelection(int index) { SelectionStart = SelectionEnd = index; }
        /// <summary>
        /// There is no range check, unlike an EditText on Android, which throws when the selection
        /// lies beyond the text.
        /// </summary>
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }

        readonly System.Collections.Generic.List<ITextWatcher> watchers = new System.Collections.Generic.List<ITextWatcher>();
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        IInputFilter[] filters;
        public void SetFilters(IInputFilter[] f) => filters = f;

        /// <summary>What the keyboard's action key does (Done/Go/Send …).</summary>
        public virtual void OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            // With no handler nothing happens, unlike Android, whose default moves the focus on
            // Next and hides the keyboard on Done.
            if (EditorAction != null) { var e = new EditorActionEventArgs(false, action, null); EditorAction(this, e); }
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }
}
