using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using galratro.application;
using galratro.domain;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace galratro.droid
{
	/// <summary>
	/// Writes the readings table of one member for a date range as a PDF: a title with the member
	/// and the range, then one row per reading (time, kind, values with unit), newest first.
	/// </summary>
	public class HealthReportGenerator
	{
		readonly IList<MeasureValue> values;
		readonly DateTime begin;
		readonly DateTime end;
		readonly User owner;
		readonly float density;
		readonly AppCore core = ApplicationCore.instance;

		public HealthReportGenerator (IList<MeasureValue> values, DateTime begin, DateTime end, User owner, float density)
		{
			this.values = values ?? new List<MeasureValue> ();
			this.begin = begin;
			this.end = end;
			this.owner = owner;
			this.density = density;
		}

		/// <summary>Writes the file and returns a short description of what it holds.</summary>
		public string generateReportPDF (string path)
		{
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			List<MeasureValue> rows;
			lock (values)
				rows = values.OrderByDescending (v => v.date_time).ToList ();
			using (var stream = new FileStream (path, FileMode.Create, FileAccess.Write)) {
				var document = new Document (PageSize.A4, 36, 36, 36, 36);
				PdfWriter.GetInstance (document, stream);
				document.Open ();
				string name;
				if (owner == null || owner.Profile == null || !owner.Profile.TryGetValue ("nickname", out name))
					name = string.Empty;
				// the core's words are Chinese, which the default font cannot write
				var font = new Font (BaseFont.CreateFont ("MSung-Light", "UniCNS-UCS2-H", BaseFont.NOT_EMBEDDED), 12);
				document.Add (new Paragraph (string.Format ("{0} {1:yyyy/MM/dd} - {2:yyyy/MM/dd}", name, begin, end), font));
				var table = new PdfPTable (3) { WidthPercentage = 100 };
				// the core has a word for the time only; the kind and the value speak for themselves
				table.AddCell (new Phrase (core.lang ("Time"), font));
				table.AddCell (string.Empty);
				table.AddCell (string.Empty);
				foreach (var value in rows) {
					table.AddCell (AppCore.format (value.local_date_time, "yyyy/MM/dd HH:mm"));
					table.AddCell (new Phrase (core.lang (value.type), font));
					table.AddCell (string.Join ("/", value.values.Select (v => AppCore.format (v, "0.#"))) + " " + value.unit);
				}
				document.Add (table);
				document.Close ();
			}
			return string.Format ("{0} readings, {1:yyyy/MM/dd} - {2:yyyy/MM/dd}", rows.Count, begin, end);
		}
	}
}
