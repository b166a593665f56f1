/*
 * Turns each kind of in-app link into an Android screen: every override builds its extras and
 * passes them to start, which launches the activity on the stored context and reports success at
 * once. Success therefore means the screen was started, not that the user finished anything there.
 * The dial link and the popup report success themselves. show maps a screen key onto an activity
 * and fails the handler for keys it does not know. measure finds the reading's class by name
 * before it picks that class's history screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Opens the app's in-app links (LinkHelper) as Android screens: web pages in WebViewActivity,
	/// articles, diaries, the home tabs and the other screens named by a "show" link (MEASURE: the
	/// measuring devices), a measured value's history, a popup message, and the Omron transfer.
	/// </summary>
	public class AndroidLinkHelper : LinkHelper
	{
		/// <summary>
		/// The context that launches every screen and owns the popup dialog.
		/// </summary>
		readonly Context context;

		public AndroidLinkHelper (Context context)
		{
			this.context = context;
		}

		/// <summary>
		/// Shared launcher: extras may be null for screens that take none, and handler or its
		/// Success may be null. Success gets null because a started activity returns no value here.
		/// </summary>
		void start (Type activity, Action<Intent> extras, AppResultHandler handler)
		{
			var intent = new Intent (context, activity);
			extras?.Invoke (intent);
			context.StartActivity (intent);
			handler?.Success?.Invoke (null);
		}

		protected override void web (string url, AppResultHandler handler)
		{
			start (typeof(WebViewActivity), i => i.PutExtra ("url", url), handler);
		}

		protected override void article (string articleId, string articleOrigin, AppResultHandler handler)
		{
			start (typeof(ArticleActivity), i => {
				i.PutExtra (ArticleActivity.ARTICLE_ID, articleId);
				i.PutExtra (ArticleActivity.ARTICLE_ORIGIN, articleOrigin);
			}, handler);
		}

		protected override void diary (string diaryId, string hid, AppResultHandler handler)
		{
			start (typeof(DiaryDetailViewActivity), i => {
				i.PutExtra (DiaryDetailViewActivity.DIARY_ID, diaryId);
				i.PutExtra (DiaryDetailViewActivity.HID, hid);
			}, handler);
		}

		protected override void phone (string phoneNum, AppResultHandler handler)
		{
			// Opens the dialer with the number filled in rather than placing a call, and reports
			// success as soon as the dialer is started.
			context.StartActivity (new Intent (Intent.ActionDial, Android.Net.Uri.Parse (phoneNum)));
			handler?.Success?.Invoke (null);
		}

		protected override void show (string uikey, IDictionary<string, string> param, AppResultHandler handler)
		{
			// hid is optional; when it is absent, TryGetValue leaves it null and the home tabs
			// receive a null extra.
			string hid;
			param.TryGetValue ("hid", out hid);
			// The home, overview and article keys all open HomeTabActivity and differ only by
			// TARGET_TAB. The other screen keys take no extras, REFRESH opens nothing and just
			// succeeds, and any other key fails with the key in the message.
			switch (uikey) {
			case UI_HOME:
				start (typeof(HomeTabActivity), i => { i.PutExtra (HomeTabActivity.TARGET_TAB, "HOME"); i.PutExtra ("hid", hid); }, handler);
				break;
			case UI_HEALTH_OVERVIEW:
				start (typeof(HomeTabActivity), i => { i.PutExtra (HomeTabActivity.TARGET_TAB, "OVERVIEW"); i.PutExtra ("hid", hid); }, handler);
				break;
			case UI_ARTICLE:
				start (typeof(HomeTabActivity), i => i.PutExtra (HomeTabActivity.TARGET_TAB, "ARTICLE"), handler);
				break;
			case UI_PROFILE:
				start (typeof(MoreFeatureProfileActivity), null, handler);
				break;
			case UI_ADD_RELATION:
				start (typeof(MoreFeaturesAddRelationActivity), null, handler);
				break;
			case UI_INTERACT_GROUND:
				start (typeof(InteractGroundActivity), null, handler);
				break;
			case UI_MEASURE:
				start (typeof(MeasureDevicesActivity), null, handler);
				break;
			case UI_DEVICE:
				start (typeof(SetEquipmentActivity), null, handler);
				break;
			case UI_HEALTH_PLAN:
				start (typeof(HealthServiceActivity), null, handler);
				break;
			case REFRESH:
				handler?.Success?.Invoke (null);
				break;
			default:
				handler?.Fail?.Invoke (new AppException ("Unknown screen: " + uikey));
				break;
			}
		}

		protected override void measure (string hid, string type, string date, AppResultHandler handler)
		{
			// value_type names the reading's class (e.g. "BloodPressure"), in any case
			var valueType = Array.Find (typeof(MeasureValue).Assembly.GetTypes (),
				t => typeof(MeasureValue).IsAssignableFrom (t) && string.Equals (t.Name, type, StringComparison.OrdinalIgnoreCase));
			// When no class matches, the handler fails before any screen opens, because
			// findHistoryActivity needs a concrete type. If two classes share a name, the first
			// that Array.Find meets wins.
			if (valueType == null) {
				handler?.Fail?.Invoke (new AppException ("Unknown value type: " + type));
				return;
			}
			// hid and date go to the history screen unchanged; date is passed on as the raw string
			// from the link.
			start (UIHelper.findHistoryActivity (valueType), i => {
				i.PutExtra ("hid", hid);
				i.PutExtra ("date", date);
			}, handler);
		}

		protected override void popup (string body, AppResultHandler handler)
		{
			// Success fires only when OK is tapped, not when the dialog is shown; closing the
			// dialog another way reports nothing.
			new AlertDialog.Builder (context)
				.SetMessage (body)
				.SetPositiveButton (ApplicationCore.instance.lang ("OK"), (s, e) => handler?.Success?.Invoke (null))
				.Show ();
		}

		protected override void omron (string action, IDictionary<string, string> param, AppResultHandler handler)
		{
			// Every link parameter is copied as a string extra under its own key; action is not
			// passed on.
			start (typeof(OmronTransferActivity), i => {
				foreach (var p in param)
					i.PutExtra (p.Key, p.Value);
			}, handler);
		}
	}
}
