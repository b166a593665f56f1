// Stand-in for android.widget.RadioGroup: one checked RadioButton at a time.
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener checkedChangeListener;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => checkedChangeListener = listener;
        public interface IOnCheckedChangeListener : IJavaObject { void OnCheckedChanged(RadioGroup group, int checkedId); }
        public int CheckedRadioButtonId { get; private set; } = -1;

        /// <summary>
        /// Without a RadioButton of this id nothing changes; Android still records the id.
        /// </summary>
        public void Check(int id) => (FindViewById(id) as RadioButton)?.SetChecked(true);
        /// <summary>
        /// Raises no CheckedChange here, unlike Android, whose clearCheck reports id -1 to the
        /// listener.
        /// </summary>
        public void ClearCheck() { foreach (var r in Children.OfType<RadioButton>()) r.Checked = false; CheckedRadioButtonId = -1; }

        internal void ChildChecked(CompoundButton b)
        {
            if (!b.Checked) return;
            foreach (var r in Children.OfType<RadioButton>().Where(r => r != b)) r.Checked = false;
            CheckedRadioButtonId = b.Id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(b.Id));
            checkedChangeListener?.OnCheckedChanged(this, b.Id);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }
}
