/*
 * Loads the health journal through the app core, filters it by the current user's purpose, refills
 * Diaries in place and raises Ready. A Self purpose keeps only diaries whose hid equals the user's
 * Hid, a Family purpose keeps only the others, and any other purpose keeps the whole list.
 * Tutorial flags are read from the core's isShowTutorials map and written back through boolConfig.
 */
using System;
using System.Collections.Generic;
using galratro.domain;
using System.Linq;

namespace galratro.application
{
	/// <summary>
	/// 日記日誌·視圖模型
	/// </summary>
	public class DiaryJournalViewModel : ViewModelBase
	{
		/// <summary>
		/// 日記區就緒消息
		/// </summary>
		public event EventHandler Ready;
		/// <summary>
		/// 創建日記日誌·視圖模型
		/// </summary>
		/// <param name="core">應用程序核心</param>
		public DiaryJournalViewModel(AppCore core)
			: base(core)
		{
			Diaries = new List<HealthDiary>();
		}

		/// <summary>
		///獲取主页日记
		/// </summary>
		public IList<HealthDiary> Diaries { get; private set; }

		/// <summary>
		/// 得到健康日志
		/// </summary>
		public void getHomeDiaries()
		{
			ApplicationCore.getHealthJournal(new AppResultHandler
			{
				Success = result =>
				{
					List<HealthDiary> diaries = result as List<HealthDiary>;
					var user = ApplicationCore.CurrentUser;
					// Every purpose not matched below falls through the switch, so the unfiltered
					// list is kept.
					switch (user.purpose)
					{
					case UserPurpose.Self:
						diaries = (from diary in diaries where diary.hid == user.Hid select diary).ToList();
						break;

					case UserPurpose.Family:
						diaries = (from diary in diaries where diary.hid != user.Hid select diary).ToList();
						break;
					}

					// Diaries is cleared and refilled rather than reassigned, so anyone holding
					// the list sees the new contents when Ready fires.
					Diaries.Clear();
					foreach (var diary in diaries)
					{
						Diaries.Add(diary);
					}
					on(Ready);
				},
				Fail = triggerException
			});
		}

		/// <summary>
		/// 释放对象
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			if (Diaries != null)
			{
				Diaries.Clear();
				Diaries = null;
			}
		}
		/**
		* 获取Bool配置值
		* */
		public bool IsShowTutorial(string tag)
		{

			// A tag with no entry in the map reads as false, so an unknown tag never throws.
			if (!(ApplicationCore.isShowTutorials.ContainsKey(tag)))
			{
				return false;
			}
			return ApplicationCore.isShowTutorials[tag];
		}

		public void setTutorialValue(string tag, bool value)
		{
			ApplicationCore.boolConfig(tag, value);
		}
	}


}
