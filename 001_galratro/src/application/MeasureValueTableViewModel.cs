/*
 * Loads blood pressure, blood sugar and pulse readings for Owner over a time range, either into
 * values for one type or into exportValues for all three. Each reload stores the end time in ticks
 * as a token. Each success callback compares its own end time with that token and drops the result
 * if a newer reload has replaced it. A failure goes to triggerException and raises no update
 * event.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
	/// <summary>
	/// 量測表格視圖模型
	/// </summary>
	public class MeasureValueTableViewModel : ViewModelBase
	{
		/// <summary>
		/// 創建一個量測表格視圖模型
		/// </summary>
		/// <param name="core">應用程序核心·</param>
		public MeasureValueTableViewModel(AppCore core) : base(core)
		{
			values = new List<MeasureValue>();
			exportValues = new List<MeasureValue>();
		}

		/// <summary>
		/// 數據更新消息
		/// </summary>
		public event EventHandler DataUpdated;

		/// <summary>
		/// 數據導出時，數據更新消息
		/// </summary>
		public event EventHandler ExportDataUpdated;

		/// <summary>
		/// 量測值
		/// </summary>
		public List<MeasureValue> values { get; private set; }

		/// <summary>
		/// 導出的量測值
		/// </summary>
		public List<MeasureValue> exportValues { get; private set; }

		/// <summary>
		/// Token of the latest reload into values, set to the requested end time in ticks.
		/// </summary>
		private long lastestId;

		/// <summary>
		/// Token of the latest export reload, set to the requested end time in ticks.
		/// </summary>
		private long lastestExportId;

		/// <summary>
		/// 測量數據所屬用戶
		/// </summary>
		/// <value>The owner.</value>
		public User Owner { get; set; }

		/// <summary>
		/// 重新加載
		/// </summary>
		/// <param name="type">數據類型.</param>
		/// <param name="begin">開始時間·.</param>
		/// <param name="end">結束時間.</param>
		public void reload(Type type, DateTime begin, DateTime end)
		{
			// The token is set before the list is cleared, so any reply still in flight from an
			// earlier call with a different end time is ignored.
			lastestId = end.Ticks;
			lock (values)
			{
				values.Clear();
			}
			// Only these three types are fetched, so any other type leaves values empty and
			// DataUpdated is never raised.
			if (type == typeof(BloodPressure))
				getBloodPressure(values, begin, end, () => on(DataUpdated));

			if (type == typeof(BloodSugar))
				getBloodSugar(values, begin, end, () => on(DataUpdated));

			if (type == typeof(Pulse))
				getPulse(values, begin, end, () => on(DataUpdated));
		}

		/// <summary>
		/// 重新加載導出數據
		/// </summary>
		/// <param name="begin">開始時間.</param>
		/// <param name="end">結束時間.</param>
		public void reloadExportData(DateTime begin, DateTime end)
		{
			lastestExportId = end.Ticks;
			lock (exportValues)
			{
				exportValues.Clear();
			}

			// The three fetches run one after another, each started from the previous success, so
			// ExportDataUpdated fires once after all three have been appended; a stale token or a
			// failure stops the chain.
			getBloodPressure(exportValues, begin, end, () =>
				getBloodSugar(exportValues, begin, end, () =>
					getPulse(exportValues, begin, end, () =>
						on(ExportDataUpdated))));
		}

		private void getBloodPressure(List<MeasureValue> data, DateTime begin, DateTime end, Action action)
		{
			ApplicationCore.values<BloodPressure>(Owner, begin, end, false, new AppResultHandler
			{
				Success = result =>
				{
					// The reference comparison picks which token to check, so the same helper
					// serves both lists.
					if (end.Ticks != (data == exportValues ? lastestExportId : lastestId)) return;
					foreach (var e in result as List<BloodPressure>)
					{
						data.Add(e);
					}
					action?.Invoke();
				},
				Fail = triggerException
			});
		}

		private void getBloodSugar(List<MeasureValue> data, DateTime begin, DateTime end, Action action)
		{
			ApplicationCore.values<BloodSugar>(Owner, begin, end, false, new AppResultHandler
			{
				Success = result =>
				{
					if (end.Ticks != (data == exportValues ? lastestExportId : lastestId)) return;
					data.AddRange(result as List<BloodSugar>);
					action?.Invoke();
				},
				Fail = triggerException
			});
		}

		private void getPulse(List<MeasureValue> data, DateTime begin, DateTime end, Action action)
		{
			ApplicationCore.values<Pulse>(Owner, begin, end, false, new AppResultHandler
			{
				Success = result =>
				{
					if (end.Ticks != (data == exportValues ? lastestExportId : lastestId)) return;
					data.AddRange(result as List<Pulse>);
					action?.Invoke();
				},
				Fail = triggerException
			});
		}

		/// <summary>
		/// 去獲取標題
		/// </summary>
		/// <returns>The title.</returns>
		/// <param name="type">Type.</param>
		public string GetTitle(Type type)
		{
			// The checks are independent, so an unmatched type returns an empty string.
			string title = string.Empty;
			if (type == typeof(BloodPressure))
				title = ApplicationCore.lang("BLOOD_PRESSURE");

			if (type == typeof(BloodSugar))
				title = ApplicationCore.lang("BLOOD_SUGAR");

			if (type == typeof(Step))
				title = ApplicationCore.lang("STEP");

			if (type == typeof(BodyFat))
				title = ApplicationCore.lang("BODY_FAT");

			if (type == typeof(BMI))
				title = ApplicationCore.lang("BMI");

			if (type == typeof(Pulse))
				title = ApplicationCore.lang("PULSE");

			if (type == typeof(BodyTemperature))
				title = ApplicationCore.lang("BODY_TEMPERATURE");

			return title;
		}
	}
}
