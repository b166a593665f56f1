/*
 * Splits one numeric entry between this box and a paired length box. After each key press, certain
 * digit-and-dot shapes at a set caret position move their leading part into the length box and
 * clear or shorten this box. On losing focus, an integer above 199 is split by hundreds between
 * the two boxes, then the parent form recalculates. SetProperties must run first, because both
 * handlers use the length box it stores.
 */
using System.Threading.Tasks;
using Android.Widget;
using System.Globalization;
using System;

namespace Sense
{
    public class TextBoxFi : TextBoxDb
    {
        TextBoxDb lengthfield;
        public TextBoxFi(ClassAppBase app, FormDb dlg) : base(app, dlg)
        {
        }
        /// <summary>
        /// Stores len and copies its field's After count into LengthFieldDecimals, so len must not
        /// be null.
        /// </summary>
        public void SetProperties(ClassDbField f, uint plane, ClassKeyboard keyb, MyLabel lab, TextBoxDb after, TextBoxDb len, int tabindex)
        {
            SetProperties(f, plane, keyb, lab, after, tabindex);
            this.lengthfield = len;
            DecimalPlaces = 1;
            lengthfield.LengthFieldDecimals = lengthfield.DbField.After;
        }

        public override async Task<bool> OnKeyPress(char keychar)
        {
            // The base handler runs first, so Text already includes keychar when the shapes below
            // are tested.
            var returnvalue = await base.OnKeyPress(keychar);
            #region Konstansteinstellungen
            try {
                NumberFormatInfo numberFormatInfo =
                new CultureInfo("de-DE", false).NumberFormat;
                numberFormatInfo.NumberDecimalSeparator = ".";
                Convert.ToDouble(Text, numberFormatInfo);
            } catch {
            }
#endregion

            // For "3." with the caret at 2, the length box gets "3. ", this box is cleared, and
            // the length box's caret moves to 2.
            if (SelectionStart == 2 && 
                ( Text[0] >= '0' && Text[0] <= '9') 
                && Text[1] == '.')
            {
                lengthfield.Text = Text[0] + "" + Text[1] + " ";
                SetValue(0);
                lengthfield.SelectAllOnTimer = false;
                lengthfield.DecimalPlaces = 1;
                lengthfield.Focus();
                lengthfield.SetSelection(2, 3);
                lengthfield.Caret = 2;
                lengthfield.SelectAllOnTimer = true;
                return true;
            }

            // A complete "d.d" such as "3.5" is copied whole to the length box, and focus comes
            // back here.
            if (SelectionStart == 3 
                && (Text[0] >= '0' && Text[0] <= '9') 
                && Text[1] == '.'
                && (Text[2] >= '0' && Text[2] <= '9'))
            {
                lengthfield.Text = Text;
                lengthfield.DecimalPlaces = 1;
                lengthfield.Focus();
                SetValue(0);
                Focus();
               return true; ;
            }

            // Two digits and a dot, such as "12.", work like the one-digit case, with the caret at
            // 3.
            if (SelectionStart == 3 
                && (Text[0] >= '0' && Text[0] <= '9') 
                && (Text[1] >= '0' && Text[1] <= '9') 
                && Text[2] == '.')
            { 
                lengthfield.Text = Text[0] + "" + Text[1] + "" + Text[2] + " ";
                SetValue(0);
                lengthfield.SelectAllOnTimer = false;
                lengthfield.DecimalPlaces = 1;
                lengthfield.Focus();
                lengthfield.SetSelection(3, 4);
                lengthfield.Caret = 3;
                lengthfield.SelectAllOnTimer = true;
                // If the base did not handle the key and KluppeAktiv is set, the key is passed on
                // to the length box.
                if (returnvalue == false && KluppeAktiv)
                {
                    await lengthfield.OnKeyPress(keychar);
                    return true;
                }
                return true;
            }


            // Four fully selected digits such as "1234" put "12" in the length box and leave 34
            // here.
            if (SelectionStart == 0  
                && SelectionLength == 4
                && (Text[0] >= '0' &&  Text[0] <= '9')
                && (Text[1] >= '0' && Text[1] <= '9')
                && (Text[2] >= '0' && Text[2] <= '9')
                && (Text[3]>= '0' && Text[3] <= '9'))
            {
                lengthfield.Text = Text.Substring(0,2);
                lengthfield.DecimalPlaces = 1;
                lengthfield.Focus();
                SetValue(long.Parse(Text.Substring(2, 2)));
                Focus();
                return true;
            }
            return true;
        }
        protected override async Task  OnLostFocus(EventArgs e)
        {
            string text = Text.TrimEnd(' ');
            if (text.Length < 3 )
            {
                await base.OnLostFocus(e);
                return;
            }
            // A "d.d" entry was already copied on key press, so the base handling is skipped.
            if (Text[0] >= '0' && Text[0] <= '9' && Text[1] == '.'
                & (Text[2] >= '0' && Text[2] <= '9')) return;

            // Text that is not an integer, such as a decimal value, goes to the base handler
            // unsplit.
            try
            {
                // For "245" the integer division gives 2, so the length box gets 20 when After is
                // 1, or 200 when it is 2. This box keeps "45".
                if (int.TryParse(Text, out int whole) && whole > 199)
                {
                    if (lengthfield.DbField.After == 1) lengthfield.SetValue(int.Parse(Text) / 100 * 10);
                    if (lengthfield.DbField.After == 2) lengthfield.SetValue(Int32.Parse(Text) / 100 * 100);
                    Text = (int.Parse(Text) % 100).ToString();
                    // Parent must be a FormDb, and the recalculation is keyed by the length
                    // field's name.
                    await ((FormDb)Parent).Calc(lengthfield.DbField.Name);
                    await base.OnLostFocus(e);
                    return;
                }
                await base.OnLostFocus(e);
            }
            catch { 
            }
        }

    }
}
