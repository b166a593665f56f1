/*
 * Builds a customer entry form. The constructor defines the Customer dataset, builds the keyboard
 * and places two label and text box pairs; InitDialog then fills the fields from the first stored
 * row. The Enter, Up and Down handlers move the dataset's position before saving or reading, so
 * Dataset and its Index are the state every method shares. The text boxes find their fields by
 * name through Dataset.Field, which needs Fields assigned first.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;

namespace Sense.Example
{
    /// <summary>
    /// One form over one table (Customer: Name, text of 20; Number, numeric of 6 digits) with the
    /// on-screen keyboard: Enter saves the fields as a new row, Up/Down page through the rows.
    /// </summary>
    public class FormCustomer : FormDb
    {
        public MyLabel lbName;
        public MyLabel lbNumber;
        public TextBoxDb tbName;
        public TextBoxDb tbNumber;
        public ClassKeyboard keyboard;

        public FormCustomer(ClassAppBase app) : base(app, 0)
        {
            Name = "FormCustomer";
            lbHeader.Text = "Customers";

            Dataset = new ClassDbDataset();
            Dataset.TableName = "Customer";
            Dataset.Fields = new ClassDbField[]
            {
                new ClassDbField("Name", ValidationType.Text, 20, (int)FieldsFlags.f_index),
                new ClassDbField("Number", ValidationType.Numeric, 6, 0, 0)
            };

            // The keyboard is 1024 by 200 pixels and starts at y 400; Keys lays out its keys to
            // fit inside that width.
            keyboard = new ClassKeyboard(app, 0, 400, 1024, 200, Keys(), null);
            Keyboard = keyboard;

            lbName = new MyLabel(app) { Name = "lbName", Text = "Name", Bounds = new Rectangle(20, 60, 200, 40) };
            lbNumber = new MyLabel(app) { Name = "lbNumber", Text = "Number", Bounds = new Rectangle(20, 110, 200, 40) };
            tbName = new TextBoxDb(app, this) { Name = "tbName", Bounds = new Rectangle(230, 60, 400, 40) };
            tbNumber = new TextBoxDb(app, this) { Name = "tbNumber", Bounds = new Rectangle(230, 110, 200, 40) };
            // Each text box is passed the other box, so tbName and tbNumber refer to each other.
            tbName.SetProperties(Dataset.Field("Name"), 1, keyboard, lbName, tbNumber, 0);
            tbNumber.SetProperties(Dataset.Field("Number"), 1, keyboard, lbNumber, tbName, 1);

            AddView(lbName);
            AddView(lbNumber);
            AddView(tbName);
            AddView(tbNumber);
            Page = 1;
        }

        // A row of letter keys (shifted: capitals), a row of digit keys and the control keys (Shift, Del, Enter, Up, Down).
        static ClassKey[] Keys()
        {
            string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string digits = "1234567890";
            // 26 letters, 10 digits and 5 control keys give 41 slots; adding a key without raising
            // this count makes keys[k++] throw IndexOutOfRangeException.
            ClassKey[] keys = new ClassKey[letters.Length + digits.Length + 5];
            int k = 0;
            for (int i = 0; i < letters.Length; i++)
                keys[k++] = new ClassKey(i * 39, 0, 39, 60, letters[i].ToString().ToLower(), letters[i].ToString(), 0);
            for (int i = 0; i < digits.Length; i++)
                keys[k++] = new ClassKey(i * 60, 70, 60, 60, digits[i].ToString(), null, 0);
            keys[k++] = new ClassKey(620, 70, 80, 60, "Shift", "btShift", null, 0);
            keys[k++] = new ClassKey(710, 70, 80, 60, "Del", "btDel", null, 0);
            keys[k++] = new ClassKey(800, 70, 100, 60, "Enter", "btEnter", null, 0);
            keys[k++] = new ClassKey(910, 70, 50, 60, "Up", "btUp", null, 0);
            keys[k++] = new ClassKey(965, 70, 50, 60, "Down", "btDown", null, 0);
            return keys;
        }

        public override async Task InitDialog()
        {
            await base.InitDialog();
            SetKeyboard(keyboard);
            ShowPage();
            Dataset.Reset(null);
            if (!Dataset.Eof)
                await Read();
            tbName.Focus();
        }

        public override async void btEnter_Click(object sender, EventArgs e)
        {
            // With 3 rows, Index becomes 3, one past the last row, before SaveDs runs.
            Dataset.Index = Dataset.RecordCount;
            await SaveDs();
            ClearFields();
            tbName.Focus();
        }

        public override void btUp_Click(object sender, EventArgs e)
        {
            Dataset.MovePrev();
            if (!Dataset.Eof)
                _ = Read();
        }

        public override void btDown_Click(object sender, EventArgs e)
        {
            Dataset.MoveNext();
            if (!Dataset.Eof)
                _ = Read();
        }
    }
}
