/*
 * Builds a letter-size PDF diagnostic report for one vehicle snapshot with iTextSharp.
 * CreateReport creates the output file and attaches a page-event helper that stamps a VIN row at
 * the top and a date and page number at the bottom of every page. It then adds a fault table
 * grouped by module, followed by two parameter tables. The table builders share a set of static
 * fonts made once in the static constructor, and they style cells through small helper methods.
 * Each table is built in full before it is added. The document must be opened before any add and
 * closed inside the stream's using block so the PDF is finished before the stream is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Dorvodor.Xvds;
using Color = iTextSharp.text.BaseColor;
using Font = iTextSharp.text.Font;

namespace Torlalor.Mobile.Model
{
    public class Report
    {
        #region Fields

        /// <summary>
        /// Shared by every instance and the nested page-event class; assigned once in the static
        /// constructor and only read afterwards.
        /// </summary>
        private static Font _headerFont;
        private static Font _contentFont;
        private static Font _contentBoldFont;
        private static Font _columnHeaderFont;
        private static Font _columnHeaderFontLarge;
        private static Font _footerFont;

        #endregion
        #region Public Methods

        public void CreateReport(string path, ISnapshot snapshot)
        {
            // Margins are in points at 72 per inch: 0.375 in gives 27 points per side, 1.25 in
            // gives 90 at the top and 0.75 in gives 54 at the bottom, leaving room for what
            // TextEvents draws outside the content area.
            float leftMargin = Utilities.InchesToPoints(.375f);
            float topMargin = Utilities.InchesToPoints(1.25f);
            float bottomMargin = Utilities.InchesToPoints(.75f);

            iTextSharp.text.Document document = new iTextSharp.text.Document(PageSize.Letter, leftMargin, leftMargin,
                topMargin, bottomMargin);
            
            // File.Create truncates any existing file at this path, so no old bytes remain
            // after the new PDF.
            using (FileStream outStream = File.Create(path))
            {
                // The writer has to be bound to the document before Open; it then writes page
                // content to outStream as pages fill.
                PdfWriter writer = PdfWriter.GetInstance(document, outStream);

                // Registered before Open so OnOpenDocument and every page's OnEndPage, including
                // the first, go through this helper.
                TextEvents firstPageEvents = new TextEvents(snapshot.Vin);
                writer.PageEvent = firstPageEvents;

                document.Open();

                // draw the data tables
                DrawFaultTable(document, snapshot);
                // Both parameter tables follow the fault table in this order, each with 20 points
                // of spacing after it.
                DrawParametersTable(document, "VEHICLE DATA", snapshot.LifeData);
                DrawParametersTable(document, "TRIP DATA", snapshot.TripData);
                
                // Closing ends the last page, which fires its OnEndPage footer, and must run
                // before the using block disposes the stream.
                document.Close();
            }
        }

        /// <summary>
        /// Adds a one-column banner table, then one five-column category table per module straight
        /// to the document, so each module's table can break across pages on its own.
        /// </summary>
        private void DrawAllModulesParametersTable(iTextSharp.text.Document document, ISnapshot snapshot)
        {
            PdfPTable moduleParamTable = new PdfPTable(1);
            moduleParamTable.WidthPercentage = 100;
            moduleParamTable.DefaultCell.Border = 0;

            DrawParametersTableHeader(moduleParamTable, "MODULE PARAMETERS");

            document.Add(moduleParamTable);

            foreach (ModuleModel module in snapshot.Modules)
            {
                string moduleHeader = GetModuleDescription(module);

                PdfPTable moduleTable = CreateCategoryTable(moduleHeader, module.Parameters);
                // The last module gets 20 points below it to separate it from what follows; the
                // others get 10.
                moduleTable.SpacingAfter = snapshot.Modules.Last() == module ? 20 : 10;
                document.Add(moduleTable);
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Lays parameters out two per row in the five columns (widths 12:8:1:12:8): description
        /// and value on the left, a narrow spacer, then description and value on the right.
        /// </summary>
        private PdfPTable CreateCategoryTable(string headerText, IList<DatapointModel> parameters)
        {
            // create a table with 5 columns and max width
            PdfPTable parameterTable = new PdfPTable(new[] { 12.0f, 8.0f, 1.0f, 12.0f, 8.0f }) { WidthPercentage = 100 };

            // A heading row is repeated at the top of each page the table spans; with no heading
            // there is nothing to repeat.
            parameterTable.HeaderRows = string.IsNullOrEmpty(headerText) ? 0 : 1;

            // add the header row if it exists
            if (!string.IsNullOrEmpty(headerText))
            {
                PdfPCell headerCell = CreateModuleHeaderCell();
                headerCell.Colspan = 5;
                headerCell.Phrase = new Phrase(headerText, _columnHeaderFont);
                parameterTable.AddCell(headerCell);
            }

            // Set after the heading cell is added; the AddCell(Phrase) calls below take the
            // default cell's settings as they stand at each call.
            parameterTable.DefaultCell.Border = 0;
            parameterTable.DefaultCell.PaddingLeft = 0;
            parameterTable.DefaultCell.PaddingRight = 0;
            parameterTable.DefaultCell.PaddingTop = 0;
            parameterTable.DefaultCell.PaddingBottom = 4;

            // add the table columns
            for (int i = 0; i < parameters.Count; i++)
            {
                DatapointModel parameter = parameters[i];

                parameterTable.AddCell(new Phrase(parameter.LongDescription, _contentFont));
                // The value is right-aligned and the alignment is reset at once, so the next
                // description, on either side, is left-aligned again.
                parameterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                parameterTable.AddCell(new Phrase(parameter.ValueWithUnit, _contentFont));
                parameterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // add a dummy column between left and right sides for better readability
                if (i % 2 == 0)
                {
                    parameterTable.AddCell(string.Empty);

                    // fill the rest of the row when the last parameter is on the left side
                    if (i + 1 == parameters.Count)
                    {
                        parameterTable.AddCell(string.Empty);
                        parameterTable.AddCell(string.Empty);
                    }
                }
            }

            return parameterTable;
        }

        /// <summary>
        /// Heading text is the upper-cased module name followed by its protocol in parentheses.
        /// </summary>
        private string GetModuleDescription(IXvdsModule module)
        {
            return $"{module.Name.ToUpper()} ({module.Protocol})";
        }

        /// <summary>
        /// Same format as the overload above, but it takes the text from Description.
        /// </summary>
        private string GetModuleDescription(ModuleModel module)
        {
            return $"{module.Description.ToUpper()} ({module.Protocol})";
        }


        /// <summary>
        /// Builds a three-column table: a header row, then for each module a heading row, a module
        /// info cell in column 1, and active then inactive fault cells spanning columns 2 and 3.
        /// </summary>
        private void DrawFaultTable(iTextSharp.text.Document document, ISnapshot snapshot)
        {
            PdfPTable faultTable = CreateFaultTable();

            // The header totals count every fault in the snapshot, including any whose module
            // matches none of snapshot.Modules and so appears in no module section.
            int activeCount = snapshot.FaultCodes.Count(o => o.IsActive);
            int inactiveCount = snapshot.FaultCodes.Count(o => !o.IsActive);

            DrawFaultTableHeader(faultTable,
                "Alert Code / Diagnostic Trouble Code (DTC)",
                "Malfunction Indicator Light",
                $"{snapshot.FaultCodes.Count} Faults ({activeCount} Active / {inactiveCount} Inactive)");

            foreach (ModuleModel module in snapshot.Modules)
            {
                // Faults are matched to this module by their XvdsFault module, and each list is
                // split by IsActive.
                IEnumerable<FaultModel> moduleFaults = snapshot.FaultCodes.Where(o => o.XvdsFault.Module == module.XvdsModule);
                IEnumerable<FaultModel> activeFaults = moduleFaults.Where(o => o.IsActive);
                IEnumerable<FaultModel> inactiveFaults = moduleFaults.Where(o => !o.IsActive);

                var activeFaultCount = activeFaults.Count();
                var inactiveFaultCount = inactiveFaults.Count();

                DrawFaultModuleHeader(faultTable, GetModuleDescription(module), $"Active - {activeFaultCount} Fault{(activeFaultCount != 1 ? "s" : "")}");

                // An empty group still takes one row for its "No … faults" placeholder.
                var activeRows = (activeFaultCount > 0 ? activeFaultCount : 1);
                var inactiveRows = (inactiveFaultCount > 0 ? inactiveFaultCount : 1);

                var moduleInfoCell = CreateModuleInfoCell(module.XvdsModule, snapshot);
                // Spans the active rows, the inactive subheading row and the inactive rows; for
                // example, 2 active and 0 inactive gives 2 + 1 + 1 = 4 rows.
                moduleInfoCell.Rowspan = activeRows + inactiveRows + 1;
                faultTable.AddCell(moduleInfoCell);

                if (activeFaultCount > 0)
                {
                    foreach (var fault in activeFaults)
                    {
                        var faultCell = CreateFaultCell(fault);
                        faultTable.AddCell(faultCell);
                    }
                }
                else
                {
                    var noActiveCell = new PdfPCell(new iTextSharp.text.Phrase("No active faults", _contentFont));
                    noActiveCell.Border = 0;
                    noActiveCell.Colspan = 2;
                    noActiveCell.SetLeading(0, 1.5f);

                    faultTable.AddCell(noActiveCell);
                }

                // With no first text only the two-column cell is added, so the subheading lands in
                // columns 2 and 3 beside the spanning info cell.
                DrawFaultModuleHeader(faultTable, null, $"Inactive - {inactiveFaultCount} Fault{(inactiveFaultCount != 1 ? "s" : "")}");

                if (inactiveFaultCount > 0)
                {
                    foreach (var fault in inactiveFaults)
                    {
                        var faultCell = CreateFaultCell(fault);
                        faultTable.AddCell(faultCell);
                    }
                }
                else
                {
                    var noInactiveCell = new PdfPCell(new iTextSharp.text.Phrase("No inactive faults", _contentFont));
                    noInactiveCell.Border = 0;
                    noInactiveCell.Colspan = 2;
                    noInactiveCell.SetLeading(0, 1.5f);

                    faultTable.AddCell(noInactiveCell);
                }

                // A blank full-width row separates modules; it is skipped after the last module
                // and when there is only one.
                if (snapshot.Modules.Count <= 1 || module == snapshot.Modules.Last())
                    continue;

                var spacingCell = new PdfPCell(new Phrase(string.Empty, _footerFont));
                spacingCell.Border = 0;
                spacingCell.Colspan = 3;

                faultTable.AddCell(spacingCell);
            }

            document.Add(faultTable);
        }

        /// <summary>
        /// Returns a two-column cell with a thin dark-gray bottom rule, holding a nested 4:1 table
        /// with the fault text on the left and its code on the right.
        /// </summary>
        private PdfPCell CreateFaultCell(FaultModel fault)
        {
            PdfPCell cell = new PdfPCell();
            cell.Colspan = 2;
            cell.BorderColor = Color.DarkGray;
            cell.BorderWidthLeft = 0;
            cell.BorderWidthTop = 0;
            cell.BorderWidthRight = 0;
            cell.BorderWidthBottom = 1;

            PdfPTable table = new PdfPTable(new[] { 4.0f, 1.0f })
            {
                WidthPercentage = 100
            };

            table.DefaultCell.Border = 0;
            table.DefaultCell.SetLeading(0, 1.5f);
            table.DefaultCell.PaddingLeft = 0;
            table.DefaultCell.PaddingRight = 0;
            table.DefaultCell.PaddingTop = 0;
            table.DefaultCell.PaddingBottom = 4;

            // First line shows the description with the FMI text in brackets; the second line
            // shows the occurrence count.
            Phrase descriptionRow = new Phrase($"{fault.Description} [{fault.FmiDescription}]\nCount: {fault.Occurrences}",
                _contentFont);
            table.AddCell(descriptionRow);

            // The code is printed as Id and Fmi joined by a colon, right-aligned in the narrow
            // column.
            Phrase codeRow = new Phrase($"{fault.Id}:{fault.Fmi}", _contentFont);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(codeRow);

            cell.AddElement(table);

            return cell;
        }

        /// <summary>
        /// Wraps one titled section in a single-column table: a banner row, a module heading row,
        /// then one nested category table holding all parameters.
        /// </summary>
        private void DrawParametersTable(iTextSharp.text.Document document, string header, IList<DatapointModel> parameters)
        {
            PdfPTable parameterTable = new PdfPTable(1);
            parameterTable.WidthPercentage = 100;

            parameterTable.DefaultCell.Border = 0;
            parameterTable.SpacingAfter = 20;

            DrawParametersTableHeader(parameterTable, header);
            // The banner and module heading repeat on every page the section spans.
            parameterTable.HeaderRows = 2;

            if (parameters != null && parameters.Count > 0)
            {
                // The heading uses the module of the first parameter for the whole list. The
                // parameters then go into a category table without its own heading, because the
                // heading row here already names the module.
                var module = parameters[0].XvdsDatapoint.Module;
                var moduleDescription = GetModuleDescription(module);

                DrawParametersModuleHeader(parameterTable, moduleDescription, 1);

                // draw the parameter table
                parameterTable.AddCell(CreateCategoryTable(null, parameters));
            }
            else
            {
                // With no parameters, an empty borderless cell is added after the banner.
                PdfPCell noParameters = new PdfPCell(new Phrase(string.Empty, _contentFont));
                noParameters.Border = 0;
                noParameters.Colspan = 2;
                noParameters.SetLeading(0, 1.5f);

                parameterTable.AddCell(noParameters);
            }

            document.Add(parameterTable);
        }

        /// <summary>
        /// Column widths 3:3:4 come to 30%, 30% and 40% of the page width; the header row repeats
        /// on each page.
        /// </summary>
        private PdfPTable CreateFaultTable()
        {
            PdfPTable faultTable = new PdfPTable(new[]
            {
                3.0f,
                3.0f,
                4.0f
            }) { WidthPercentage = 100 };

            // Cell heights use the font ascender and descender, so text sits evenly within each
            // row.
            faultTable.DefaultCell.UseAscender = true;
            faultTable.DefaultCell.UseDescender = true;
            faultTable.SpacingAfter = 20;

            faultTable.HeaderRows = 1;

            return faultTable;
        }

        /// <summary>
        /// Lists each vehicle-data point that belongs to this module, one "description: value" line
        /// per point; with no matching points the cell is empty.
        /// </summary>
        private PdfPCell CreateModuleInfoCell(IXvdsModule module, ISnapshot snapshot)
        {
            var data = snapshot.VehicleData.Where(arg => arg.XvdsDatapoint.Module == module);
            var phrase = new Phrase();

            foreach (DatapointModel item in data)
                phrase.Add(new Phrase($"{item.LongDescription}: {item.ValueWithUnit}\n"));

            var cell = new PdfPCell(phrase);
            cell.Border = 0;
            cell.SetLeading(0, 1.5f);
            return cell;
        }

        /// <summary>
        /// Dark-gray banner cell, 18 points high with vertically centred text, styled for the light
        /// header font.
        /// </summary>
        private PdfPCell CreateTableHeaderCell()
        {
            PdfPCell cell = new PdfPCell();
            cell.BackgroundColor = Color.DarkGray;
            cell.Border = 0;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.FixedHeight = 18;
            cell.UseAscender = true;

            return cell;
        }

        private void DrawParametersTableHeader(PdfPTable table, string header)
        {
            var cell = CreateTableHeaderCell();
            cell.Phrase = new Phrase(header, _columnHeaderFontLarge);

            table.AddCell(cell);
        }

        /// <summary>
        /// One styled cell is filled and added for each non-null text; only the third column is
        /// right-aligned, so a null text leaves that column out of the row.
        /// </summary>
        private void DrawFaultTableHeader(PdfPTable table, string column1Text, string column2Text, string column3Text)
        {
            var cell = CreateTableHeaderCell();

            cell.Phrase = new Phrase(column1Text, _columnHeaderFontLarge);
            table.AddCell(cell);

            if (column2Text != null)
            {
                cell.Phrase = new Phrase(column2Text, _columnHeaderFontLarge);
                table.AddCell(cell);
            }

            if (column3Text != null)
            {
                cell.Phrase = new Phrase(column3Text, _columnHeaderFontLarge);
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(cell);
            }
        }

        /// <summary>
        /// Adds a heading row with a 2-point dark-gray underline: an optional first cell, then a
        /// cell spanning two columns.
        /// </summary>
        private void DrawFaultModuleHeader(PdfPTable table, string column1Text, string column2Text)
        {
            var cell = new PdfPCell();
            cell.BorderColor = Color.DarkGray;
            cell.BorderWidthLeft = 0;
            cell.BorderWidthTop = 0;
            cell.BorderWidthRight = 0;
            cell.BorderWidthBottom = 2;
            cell.FixedHeight = 20;
            cell.PaddingTop = 4;

            if (!string.IsNullOrEmpty(column1Text))
            {
                cell.Phrase = new Phrase(column1Text, _columnHeaderFont);
                table.AddCell(cell);
            }
            else
            {
                // With no first cell, the cell gets more top and bottom padding to set the
                // subheading apart from the rows above it.
                cell.PaddingTop = 10;
                cell.PaddingBottom = 6;
            }


            cell.Phrase = new Phrase(column2Text, _columnHeaderFont);
            cell.Colspan = 2;

            table.AddCell(cell);
        }

        /// <summary>
        /// Adds a single underlined heading cell spanning the given number of columns.
        /// </summary>
        private void DrawParametersModuleHeader(PdfPTable table, string headerText, int columnCount)
        {
            var cell = CreateModuleHeaderCell();

            cell.Phrase = new Phrase(headerText, _columnHeaderFont);
            cell.Colspan = columnCount;

            table.AddCell(cell);
        }

        /// <summary>
        /// Shared underline style for module headings: bottom border only, 20 points high with 4
        /// points of top padding.
        /// </summary>
        private PdfPCell CreateModuleHeaderCell()
        {
            PdfPCell cell = new PdfPCell();
            cell.BorderColor = Color.DarkGray;
            cell.BorderWidthTop = 0;
            cell.BorderWidthLeft = 0;
            cell.BorderWidthRight = 0;
            cell.BorderWidthBottom = 2;
            cell.FixedHeight = 20;
            cell.PaddingTop = 4;
            return cell;
        }

        #endregion
        #region Classes

        /// <summary>
        /// Page-event helper that draws the VIN row in the top margin and the print time and page
        /// number in the bottom margin of each page.
        /// </summary>
        private class TextEvents : PdfPageEventHelper
        {
            // constructor where we can pass in any "initial values"
            public TextEvents(string vin)
            {
                _vin = vin;
            }


            readonly string _vin;
            /// <summary>
            /// Holds the time printed on every page; it is reset when the document opens, so all
            /// pages of one report show the same time.
            /// </summary>
            DateTime _date = DateTime.Now;

            /// <summary>
            /// Runs once when the document is opened.
            /// </summary>
            public override void OnOpenDocument(PdfWriter writer, iTextSharp.text.Document document)
            {
                try
                {
                    _date = DateTime.Now;
                }
                catch (DocumentException)
                {

                }
                catch (IOException)
                {

                }
            }

            /// <summary>
            /// Runs as each page finishes, drawing straight onto the page content outside the
            /// margins set in CreateReport.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                base.OnEndPage(writer, document);

                PdfPTable footerTable = new PdfPTable(3);
                footerTable.DefaultCell.Border = 0;
                footerTable.DefaultCell.Padding = 0;

                int modelYear = Dorvodor.Vehicle.Vin.GetModelYear(_vin);
                // A model year of zero or less is printed as blank text.
                string vinModelYear = modelYear > 0 ? modelYear.ToString() : string.Empty;
                string vinManuf = Dorvodor.Vehicle.Vin.GetManufacturer(_vin);

                var vinRow = new Phrase(new Chunk("VIN: ", _headerFont));
                vinRow.Add(new Chunk(" ", _footerFont));
                vinRow.Add(new Chunk("[", _contentBoldFont));
                vinRow.Add(new Chunk($"{_vin}", _contentFont));
                vinRow.Add(new Chunk("] Model Year: ", _contentBoldFont));
                vinRow.Add(new Chunk($"{vinModelYear}", _contentFont));
                vinRow.Add(new Chunk(" with a ", _contentBoldFont));
                vinRow.Add(new Chunk(vinManuf, _contentFont));

                PdfPCell vinCell = new PdfPCell(vinRow);
                vinCell.Border = 0;

                vinCell.SetLeading(0, 1.25f);

                footerTable.AddCell(vinCell);
                footerTable.AddCell(string.Empty);
                footerTable.AddCell(string.Empty);

                // The baseline is 0.375 in (27 points) above the bottom edge of the page, inside
                // the 54-point bottom margin.
                float yPosition = document.PageSize.GetBottom(Utilities.InchesToPoints(.375f));

                // draw the print date at the bottom left of the page
                Phrase datePhrase = new Phrase(_date.ToString("MMM dd, yyyy hh:mm:ss.fff tt"), _contentFont);
                ColumnText.ShowTextAligned(writer.DirectContent, Element.ALIGN_LEFT, datePhrase, document.Left, yPosition, 0);

                // draw the page number at the bottom right
                Phrase pageNumberPhrase = new Phrase($"Page {writer.PageNumber}", _contentFont);
                ColumnText.ShowTextAligned(writer.DirectContent, Element.ALIGN_RIGHT, pageNumberPhrase, document.Right, yPosition, 0);

                // write the rows out to the page
                footerTable.TotalWidth = document.Right - document.Left;
                footerTable.WidthPercentage = 100;
                // WriteSelectedRows needs the absolute TotalWidth set just above. All rows are
                // drawn from 0.2 in (14.4 points) below the top edge, inside the 90-point top
                // margin.
                footerTable.WriteSelectedRows(0, -1, document.Left, document.PageSize.GetTop(Utilities.InchesToPoints(.2f)), writer.DirectContent);
            }
        }

        #endregion
        /// <summary>
        /// Runs once before the first use of Report, so the fonts exist before any report or page
        /// event reads them.
        /// </summary>
        static Report()
        {
            _headerFont = new Font(Font.HELVETICA, 13, Font.BOLD, Color.Black);
            _contentFont = new Font(Font.HELVETICA, 10, Font.NORMAL, Color.Black);
            _contentBoldFont = new Font(Font.HELVETICA, 10, Font.BOLD, Color.Black);
            // Dark gray text for the underlined module headings on a white background.
            _columnHeaderFont = new Font(Font.HELVETICA, 11, Font.BOLD, GrayColor.Grayblack);
            // Light gray text to stand out on the dark-gray banner cells.
            _columnHeaderFontLarge = new Font(Font.HELVETICA, 11, Font.BOLD, GrayColor.Graywhite);
            _footerFont = new Font(Font.HELVETICA, 6, Font.NORMAL, Color.Black);
        }
    }
}
