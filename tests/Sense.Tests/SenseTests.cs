/*
 * Exercises the example app end to end through ExampleRun, which exposes the host driver, the
 * started app, its first FormCustomer and the storage root. Covered here are form switching, a
 * storage folder that cannot be made, message boxes, datasets on the device database, keyboard
 * entry, bound fields, a paged key list and the grid. Each test builds its own ExampleRun inside a
 * using block, so every run ends with Dispose even when an assertion fails. Message-box tasks stay
 * incomplete until a button is pressed, so the tests press first and only then read Result.
 */
using System;
using Rectangle = System.Drawing.Rectangle;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Sense.Example;
using Xunit;

namespace Sense.Tests
{
    public class SenseTests
    {
        [Fact]
        public async Task Start_ShowsTheExampleForm_AndSwitchesForms()
        {
            using (ExampleRun run = new ExampleRun())
            {
                // On start the example form is the active form and the only child of the content
                // root, and the orientation is Quer.
                Assert.IsType<FormCustomer>(run.App.activeForm);
                Assert.Same(run.Form, run.Driver.Current.ContentRoot.Children.Single());
                Assert.Equal(ClassAppBase.Orientation.Quer, run.App.orientation);

                FormCustomer first = run.Form;
                FormCustomer second = new FormCustomer(run.App);
                // The first form is kept in first so the test can check that SwitchToForm moves
                // the old active form into oldForm.
                await run.App.SwitchToForm(second);
                Assert.Same(second, run.App.activeForm);
                Assert.Same(first, run.App.oldForm);
            }
        }

        [Fact]
        public void Start_ReportsAStorageFolderItCannotCreate()
        {
            // A fresh GUID folder under the temp path keeps this run's storage apart from other
            // runs and from earlier leftovers.
            string storage = Path.Combine(Path.GetTempPath(), "sense-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(storage, "sdcard"));
            // The database folder name is taken by an empty file, so creating that folder under
            // sdcard has to fail.
            File.WriteAllText(Path.Combine(storage, "sdcard", "Ixrira"), "");   // a file where the folder goes
            try
            {
                AndroidHost.AppDriver driver = AndroidHost.AppDriver.Start(typeof(ExampleApp).Assembly, storage);

                Assert.False(((ExampleApp)driver.Current).DbOk);
                // The failure is expected to be reported on screen with the folder's name, not
                // thrown out of Start.
                Assert.Contains("Ixrira", driver.Show());
            }
            finally
            {
                // The finally block removes the temporary storage even when Start or an assertion
                // throws.
                Directory.Delete(storage, true);
            }
        }

        [Fact]
        public void MessageBoxes_ReturnThePressedButton()
        {
            using (ExampleRun run = new ExampleRun())
            {
                Task<DialogResult> yesNo = run.App.ShowMessageYesNo("Save?");
                // The task is still open while the dialog shows, because only a pressed button
                // completes it.
                Assert.False(yesNo.IsCompleted);
                run.Press("NEIN");
                // The button labelled NEIN completes the task with DialogResult.No, and the dialog
                // then closes.
                Assert.Equal(DialogResult.No, yesNo.Result);
                Assert.Null(run.Driver.Dialog);

                Task ok = run.App.ShowMessageOk("Saved");
                run.Press("OK");
                Assert.True(ok.IsCompleted);

                Task<DialogResult> three = run.App.ShowMessage3Buttons("Keep?", "Yes", "No", "Cancel", 1);
                run.Press("Cancel");
                Assert.Equal(DialogResult.Cancel, three.Result);

                Task<DialogResult> four = run.App.ShowMessage4Buttons("Replace?", "Yes", "No", "All", "Cancel", 1);
                run.Press("All");
                // The third of the four buttons, All, maps to DialogResult.Ignore rather than to a
                // result of its own.
                Assert.Equal(DialogResult.Ignore, four.Result);
            }
        }

        [Fact]
        public void Database_IsOpenedOnTheDeviceStorage_AndADatasetUsesAnAddedColumnByName()
        {
            using (ExampleRun run = new ExampleRun())
            {
                Assert.True(run.App.DbOk);
                // The database file is created under the storage root at
                // sdcard/Ixrira/SenseExample.db3.
                Assert.True(File.Exists(Path.Combine(run.Storage, "sdcard", "Ixrira", "SenseExample.db3")));
                ClassDbField name = new ClassDbField("Name", ValidationType.Text, 20, 0), qty = new ClassDbField("Qty", ValidationType.Numeric, 4, 0, 0);
                ClassDbDataset ds = new ClassDbDataset { TableName = "VerifyItem", Fields = new[] { name, qty } };
                ds.Reset(null);
                name.strVal = "Valve";
                qty.lVal = 3;
                ds.SaveDs();
                // AddColumn returns true when it adds a column and false when that column already
                // exists, as the second call shows.
                Assert.True(ClassDbAppBase.AddColumn("VerifyItem", "Note", "NVARCHAR(30)"));
                Assert.False(ClassDbAppBase.AddColumn("VerifyItem", "Note", "NVARCHAR(30)"));

                // the added column lands after identity_id
                ds = new ClassDbDataset { TableName = "VerifyItem", Fields = new[] { name, qty, new ClassDbField("Note", ValidationType.Text, 30, 0) } };
                ds.Reset(null);
                ds.Read();
                // The row saved before the column existed reads back null in Note.
                Assert.Null(ds.Field("Note").strVal);
                ds.Field("Note").strVal = "fresh";
                ds.SaveDs();
                ds.Reset(null);
                // Load returns the Note field carrying the value just saved, "fresh".
                Assert.Equal("fresh", ds.Load("Note").strVal);
                ds.ClearTable(null);
                ds.Insert();   // writes the loaded rows back
                ds.Read();
                // lVal is a long, which is why 3L is used, and the rows written back by Insert
                // still carry all three values.
                Assert.Equal(("Valve", 3L, "fresh"), (name.strVal, qty.lVal, ds.Field("Note").strVal));
            }
        }

        [Fact]
        public void Dataset_InsertsMovesReadsSavesAndDeletesRows()
        {
            using (ExampleRun run = new ExampleRun())
            {
                ClassDbDataset ds = new ClassDbDataset();
                ds.TableName = "Parts";
                ds.Fields = new ClassDbField[] { new ClassDbField("Part", ValidationType.Text, 10, 1), new ClassDbField("Qty", ValidationType.Numeric, 4, 0, 0) };
                ds.Reset(null);
                // A new table starts empty, so Eof is true right after Reset.
                Assert.True(ds.Eof);

                foreach (string part in new[] { "Valve", "Bolt" })
                {
                    // Setting Index to RecordCount points past the last row, so each SaveDs adds a
                    // row: Valve with Qty 5, then Bolt with Qty 4.
                    ds.Index = ds.RecordCount;
                    ds.Field("Part").strVal = part;
                    ds.Field("Qty").lVal = part.Length;
                    ds.SaveDs();
                }
                ds.Reset(null);
                Assert.Equal(2, ds.RecordCount);
                ds.Read();
                Assert.Equal("Bolt", ds.Field("Part").strVal);   // sorted by Part (flag 1)
                ds.MoveNext();
                ds.Read();
                // After Bolt, MoveNext reaches Valve, whose Qty is its length, 5.
                Assert.Equal(5, ds.Field("Qty").lVal);

                ds.Field("Qty").lVal = 9;
                ds.SaveDs();
                // A filter string given to Reset limits the rows; reading the Valve row back shows
                // the saved 9.
                ds.Reset("Part = 'Valve'");
                ds.Read();
                Assert.Equal(9, ds.Field("Qty").lVal);

                ds.DeleteDs();
                ds.Reset(null);
                // DeleteDs removes the current Valve row, which leaves only Bolt.
                Assert.Equal(1, ds.RecordCount);
            }
        }

        [Fact]
        public void Dataset_InsertDsKeepsTheRowsWhenCopyingThemBackFails()
        {
            using (ExampleRun run = new ExampleRun())
            {
                ClassDbField part = new ClassDbField("Part", ValidationType.Text, 10, 0);
                ClassDbDataset ds = new ClassDbDataset { TableName = "Stock", Fields = new[] { part } };
                ds.Reset(null);
                foreach (string name in new[] { "Valve", "Bolt" })
                {
                    // With no sort flag, the rows stay in insertion order: Valve at 0, Bolt at 1.
                    ds.Index = ds.RecordCount;
                    part.strVal = name;
                    ds.SaveDs();
                }
                // a column this dataset does not list makes the copy back fail
                Assert.True(ClassDbAppBase.AddColumn("Stock", "Note", "NVARCHAR(30)"));
                ds.Reset(null);
                // Index 1 is Bolt's position, so InsertDs inserts before it while the table has a
                // column this dataset does not list.
                ds.Index = 1;   // before Bolt

                ds.InsertDs();

                ds.Reset("Part = 'Valve'");
                // Valve is still there once the failed copy back is over.
                Assert.Equal(1, ds.RecordCount);
            }
        }

        [Fact]
        public void Keyboard_TypesIntoTheFields_NumericFieldRefusesLetters()
        {
            using (ExampleRun run = new ExampleRun())
            {
                run.Form.tbName.Focus();
                run.Driver.Pump();
                // A field starts shifted, so A comes out upper case; pressing Shift makes the two
                // n keys lower case, giving Ann.
                run.Key("A");     // a field starts shifted
                run.Key("Shift");
                run.Key("n");
                run.Key("n");
                Assert.Equal("Ann", run.Form.tbName.Text.Trim());

                run.Form.tbNumber.Focus();
                run.Driver.Pump();
                run.Key("4");
                run.Key("A");
                run.Key("2");
                // The numeric field drops the A, so typing 4, A, 2 leaves 42.
                Assert.Equal("42", run.Form.tbNumber.Text.Trim());
            }
        }

        [Fact]
        public void Keyboard_DelLeavesAReadOnlyFieldAlone()
        {
            using (ExampleRun run = new ExampleRun())
            {
                run.Form.tbName.Focus();
                run.Driver.Pump();
                run.Key("A");
                run.Form.tbName.ReadOnly = true;
                run.Key("Del");   // the key event reaches the field from a background task
                // Wait gives the background delivery of Del time to reach the field before the
                // text is checked.
                run.Driver.Wait(500);
                Assert.Equal("A", run.Form.tbName.Text.Trim());
            }
        }

        [Fact]
        public async Task DateField_ShowsTheTypedDate()
        {
            using (ExampleRun run = new ExampleRun())
            {
                // This date field is built only for this test and placed on the form next to the
                // existing fields.
                ClassDbField born = new ClassDbField("Born", ValidationType.DateTime, 0);
                TextBoxDb tbBorn = new TextBoxDb(run.App, run.Form) { Name = "tbBorn", Bounds = new Rectangle(230, 160, 200, 40) };
                tbBorn.SetProperties(born, 1, run.Form.keyboard, null, null, 2);
                run.Form.AddView(tbBorn);
                run.Form.ShowPage();
                tbBorn.Focus();
                run.Driver.Pump();
                // OnKeyPress is called once for each character, so the dots are typed the same way
                // as the digits.
                foreach (char c in "24.12.2024")
                    await tbBorn.OnKeyPress(c);

                Assert.Equal("24.12.2024", tbBorn.Text.Trim());
            }
        }

        [Fact]
        public void RemainderField_CommitsAnEditedDecimalValueWhenLeft()
        {
            using (ExampleRun run = new ExampleRun())
            {
                // Rest is numeric with one decimal, so lVal 125 shows as 12.5 and 12.7 commits as
                // 127.
                ClassDbField length = new ClassDbField("Length", ValidationType.Numeric, 3, 1, 0), rest = new ClassDbField("Rest", ValidationType.Numeric, 2, 1, 0);
                TextBoxDb tbLength = new TextBoxDb(run.App, run.Form) { Name = "tbLength", Bounds = new Rectangle(230, 160, 200, 40) };
                TextBoxFi tbRest = new TextBoxFi(run.App, run.Form) { Name = "tbRest", Bounds = new Rectangle(230, 210, 200, 40) };
                // The two fields are linked to each other through SetProperties, and tbRest is the
                // field being left.
                tbLength.SetProperties(length, 1, run.Form.keyboard, null, tbRest, 2);
                tbRest.SetProperties(rest, 1, run.Form.keyboard, null, null, tbLength, 3);
                run.Form.AddView(tbLength);
                run.Form.AddView(tbRest);
                run.Form.ShowPage();
                rest.lVal = 125;
                tbRest.Text = rest.GetNoSpacesValue();
                tbRest.Focus();
                run.Driver.Pump();
                tbRest.Text = "12.7";   // the shown 12.5 edited
                // Moving the focus to tbLength leaves tbRest, and that is what commits the edited
                // text into rest.lVal.
                tbLength.Focus();
                run.Driver.Pump();

                Assert.Equal(127, rest.lVal);
            }
        }

        [Fact]
        public void Keyboard_PagesThroughAListOfValues()
        {
            using (ExampleRun run = new ExampleRun())
            {
                string[] names = Enumerable.Range(1, 5).Select(i => "Name" + i).ToArray();
                // The two unlabelled keys with Index 0 and 1 are the list slots, and the other two
                // page up and page down.
                ClassKey[] keys =
                {
                    new ClassKey(0, 0, 100, 50, "", "", 0) { Index = 0 },
                    new ClassKey(100, 0, 100, 50, "", "", 0) { Index = 1 },
                    new ClassKey(200, 0, 60, 50, "<", "page_up", null, 0),
                    new ClassKey(260, 0, 60, 50, ">", "page_down", null, 0)
                };
                // Five names go into a list with two slots, so a page shows Name1 and Name2, then
                // Name3 and Name4.
                ClassKeyboard list = new ClassKeyboard(run.App, 0, 400, 400, 50, keys, names, names, "tbName", 2, 3, null);
                run.Form.SetKeyboard(list);
                // The two slot keys come first in keys, so the first two key buttons hold the
                // names on show.
                Func<string[]> shown = () => ExampleRun.All(list).OfType<ClassKeyButton>().Take(2).Select(b => b.Text).ToArray();
                Assert.Equal(new[] { "Name1", "Name2" }, shown());

                ExampleRun.All(list).OfType<ClassKeyButton>().First(b => b.Text == ">").PerformClick();
                Assert.Equal(new[] { "Name3", "Name4" }, shown());
                ExampleRun.All(list).OfType<ClassKeyButton>().First(b => b.Text == "<").PerformClick();
                Assert.Equal(new[] { "Name1", "Name2" }, shown());
            }
        }

        [Fact]
        public async Task BoundFields_SaveToTheDataset_AndFillFromIt()
        {
            using (ExampleRun run = new ExampleRun())
            {
                run.Form.tbName.Focus();
                run.Driver.Pump();
                // Typing goes through OnKeyPress; only the final Enter goes through the on-screen
                // key.
                foreach (char c in "Eva") await run.Form.tbName.OnKeyPress(c);
                run.Form.tbNumber.Focus();
                run.Driver.Pump();
                foreach (char c in "17") await run.Form.tbNumber.OnKeyPress(c);
                // Enter pressed while the number field has the focus (its focus moves to the key, and the keyboard is re-added)
                run.Key("Enter");

                // The name field is empty again after Enter, which means the save emptied the
                // form.
                Assert.Equal("", run.Form.tbName.Text.Trim());
                run.Form.Dataset.Reset(null);
                Assert.Equal(1, run.Form.Dataset.RecordCount);
                // Read fills the bound fields from the saved row, so Eva and 17 come back.
                await run.Form.Read();
                Assert.Equal("Eva", run.Form.tbName.Text.Trim());
                Assert.Equal("17", run.Form.tbNumber.Text.Trim());
            }
        }

        [Fact]
        public void Grid_FillsRows_AndSelectsOne()
        {
            using (ExampleRun run = new ExampleRun())
            {
                MyGrid grid = new MyGrid(run.App) { Bounds = new Rectangle(20, 200, 600, 150), Font = new Font("Tahoma", 16, Android.Graphics.TypefaceStyle.Normal) };
                grid.HeaderStyle.Font = new Font("Tahoma", 16, Android.Graphics.TypefaceStyle.Bold);
                grid.Columns.Add(new MyGrid.Column { HeaderText = "Name", Width = 300 });
                grid.Columns.Add(new MyGrid.Column { HeaderText = "Number", Width = 200 });
                grid.Rows.Add(new MyGrid.Row(new[] { "Ann", "1" }));
                grid.Rows.Add(new MyGrid.Row(new[] { "Bob", "2" }));
                run.Form.AddView(grid);
                grid.Refresh();
                // selected starts at -1, so the check below fails if SelectionChanged never fires.
                int selected = -1;
                grid.SelectionChanged += (s, e) => selected = grid.ActiveRowIndex;

                Assert.Equal(2, grid.listview.Count);
                // Clicking row 1 selects Bob, and the handler then records ActiveRowIndex 1.
                grid.listview.ClickRow(1);

                Assert.Equal(1, selected);
                Assert.Contains("Bob", run.Driver.Show());
            }
        }

        [Fact]
        public void Grid_DrawsAColumnsHeaderPicture()
        {
            using (ExampleRun run = new ExampleRun())
            {
                // The picture is 20 x 10, inside a header cell of 100 width and 30 height.
                Android.Graphics.Bitmap picture = Android.Graphics.Bitmap.CreateBitmap(20, 10, Android.Graphics.Bitmap.Config.Argb8888);
                MyGrid grid = new MyGrid(run.App) { Bounds = new Rectangle(20, 200, 600, 150), Font = new Font("Tahoma", 16, Android.Graphics.TypefaceStyle.Normal), ColumnHeaderHeight = 30 };
                grid.HeaderStyle.Font = new Font("Tahoma", 16, Android.Graphics.TypefaceStyle.Bold);
                grid.Columns.Add(new MyGrid.Column { HeaderText = "", Width = 100, HeaderBitmap = picture });
                run.Form.AddView(grid);
                grid.Refresh();
                MyGridLabel header = ExampleRun.All(grid).OfType<MyGridLabel>().Single();
                Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(Android.Graphics.Bitmap.CreateBitmap(header.Width, header.Height, Android.Graphics.Bitmap.Config.Argb8888));

                // The expected position is (100 - 20) / 2 = 40 across and (30 - 10) / 2 = 10 down.
                header.Draw(canvas);

                // centred in the 100 x 30 cell
                Assert.Equal((picture, 40f, 10f), canvas.DrawnBitmaps.Single());
            }
        }
    }
}
