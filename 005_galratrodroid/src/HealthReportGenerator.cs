using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Pdf;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Writes the core's health report (HealthReportViewModel) of one member for a date range as a PDF:
	/// the readings become the report's rows, a row a measuring time under its day, and the report is
	/// drawn page by page on the canvas of an Android PDF page until it is complete.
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
			Directory.CreateDirectory (System.IO.Path.GetDirectoryName (path));
			List<MeasureValue> readings;
			lock (values)
				readings = values.OrderBy (v => v.local_date_time).ToList ();
			var rows = this.rows (readings);

			HealthReportViewModel.Owner = owner;
			HealthReportViewModel.Start = begin;
			HealthReportViewModel.End = end;
			HealthReportViewModel.TypeFaceName = "sans-serif";
			// the logo's art is not in the app: a blank placeholder of its size
			HealthReportViewModel.Images = new Dictionary<string, object> { ["LOGO"] = Bitmap.CreateBitmap ((int)(100 * density), (int)(36 * density), Bitmap.Config.Argb8888) };
			HealthReportViewModel.Overview = overview (readings);

			// an A4 page in dp, which AndroidCanvasHelper gets back by dividing by the density
			int width = (int)(595 * density), height = (int)(842 * density);

			// the footer tells the page total, so the pages are counted first on a canvas that goes nowhere
			int total = 0;
			var counting = new HealthReportViewModel (core);
			startReport (rows);
			do {
				counting.draw (new AndroidCanvasHelper (new Canvas (Bitmap.CreateBitmap (width, height, Bitmap.Config.Argb8888))));
				total++;
			} while (!HealthReportViewModel.IsComplete);

			var model = new HealthReportViewModel (core) { PageTotal = total, GenerateDate = DateTime.Now };
			var document = new PdfDocument ();
			startReport (rows);
			int index = 0;
			do {
				var page = document.StartPage (new PdfDocument.PageInfo.Builder (width, height, index + 1).Create ());
				model.PageIndex = index++;
				model.draw (new AndroidCanvasHelper (page.Canvas));
				document.FinishPage (page);
			} while (!HealthReportViewModel.IsComplete);

			using (var stream = new FileStream (path, FileMode.Create, FileAccess.Write))
				document.WriteTo (stream);
			document.Close ();
			return string.Format ("{0} readings, {1} pages, {2:yyyy/MM/dd} - {3:yyyy/MM/dd}", readings.Count, index, begin, end);
		}

		/// <summary>
		/// The report draws its overview once, the queue's rows from the first page on, and the standard table
		/// when the server gave the standards it reads (two blood-sugar and three blood-pressure baselines).
		/// </summary>
		void startReport (List<string[]> rows)
		{
			HealthReportViewModel.Queue = new Queue<string[]> (rows);
			HealthReportViewModel.ShowOverview = true;
			HealthReportViewModel.ShowStandardTable = core.BloodSugarStandard?.Count >= 2 && core.BloodPresureStandard?.Count >= 3;
		}

		/// <summary>
		/// A row per measuring time, as the report's table reads it: [0] the day (its group), [1] the time,
		/// then a "value,colour,has diary" field per column: 2 systolic, 3 diastolic, 4 pulse, 5-10 blood sugar
		/// before/after breakfast, lunch and dinner, 11 bedtime, 12 other.
		/// </summary>
		List<string[]> rows (List<MeasureValue> readings)
		{
			var rows = new List<string[]> ();
			foreach (var time in readings.GroupBy (v => v.local_date_time)) {
				var row = new string[13];
				row [0] = AppCore.format (time.Key, "yyyy/MM/dd");
				row [1] = AppCore.format (time.Key, "HH:mm");
				foreach (var value in time) {
					var bp = value as BloodPressure;
					var bg = value as BloodSugar;
					var pulse = value as Pulse;
					if (bp != null) {
						row [2] = field (bp.sys, core.colorSYS (bp), bp.diary_id);
						row [3] = field (bp.dia, core.colorDIA (bp), bp.diary_id);
					}
					if (pulse != null)
						row [4] = field (pulse.pulse, core.color (pulse), pulse.diary_id);
					if (bg != null)
						row [column (bg.timeSlot)] = field (bg.bg, core.color (bg, owner), bg.diary_id);
				}
				rows.Add (row);
			}
			return rows;
		}

		static string field (double value, string color, string diaryId)
		{
			return string.Join (",", AppCore.format (value, "0"), color, (!string.IsNullOrEmpty (diaryId)).ToString ());
		}

		/// <summary>The blood-sugar column of a time slot; an unknown slot goes to "other", as the table screen has it.</summary>
		static int column (string timeSlot)
		{
			switch (timeSlot) {
			case BloodSugar.BEFORE_BREAKFAST: return 5;
			case BloodSugar.AFTER_BREAKFAST: return 6;
			case BloodSugar.BEFORE_LAUNCH: return 7;
			case BloodSugar.AFTER_LAUNCH: return 8;
			case BloodSugar.BEFORE_DINNER: return 9;
			case BloodSugar.AFTER_DINNER: return 10;
			case BloodSugar.HS: return 11;
			default: return 12;
			}
		}

		/// <summary>
		/// The overview's rows: [0] the blood-pressure and blood-sugar counts, [1] the times and [2] the share of each
		/// grade (0-3 blood pressure normal, light, middle, heavy; 4-6 blood sugar low, normal, high).
		/// </summary>
		List<string[]> overview (List<MeasureValue> readings)
		{
			var bps = readings.OfType<BloodPressure> ().ToList ();
			var bgs = readings.OfType<BloodSugar> ().ToList ();
			var times = new int[7];
			foreach (var bp in bps) {
				var condition = core.check (bp);
				if (condition <= BloodPressureCondition.Heavy)
					times [(int)condition]++;
			}
			foreach (var bg in bgs) {
				switch (core.check (bg, owner)) {
				case BloodSugarCondition.Lower: times [4]++; break;
				case BloodSugarCondition.Normal: times [5]++; break;
				case BloodSugarCondition.WarnHigher:
				case BloodSugarCondition.Higher: times [6]++; break;
				}
			}
			Func<int, string> share = i => {
				var count = i < 4 ? bps.Count : bgs.Count;
				return count == 0 ? "0%" : AppCore.format (100.0 * times [i] / count, "0") + "%";
			};
			return new List<string[]> {
				new [] { bps.Count.ToString (), bgs.Count.ToString () },
				times.Select (t => t.ToString ()).ToArray (),
				Enumerable.Range (0, 7).Select (share).ToArray ()
			};
		}
	}
}
