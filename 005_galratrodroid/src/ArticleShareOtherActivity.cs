using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Shares an article with followed family members: pick members, add a message, send.
	/// </summary>
	[Activity(Label = "ArticleShareOtherActivity")]
	public class ArticleShareOtherActivity : ActivityBase
	{
		ArticleShareOtherViewModel model;
		ListView listRelatedUsers;
		IList<User> users;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			var core = ApplicationCore.instance;
			model = new ArticleShareOtherViewModel(core);
			registViewModel(model);
			SetContentView(Resource.Layout.activity_article_share_other);

			var articleId = Intent.GetStringExtra(ArticleActivity.ARTICLE_ID);
			var articleOrigin = Intent.GetStringExtra(ArticleActivity.ARTICLE_ORIGIN) ?? string.Empty;
			FindViewById<TextView>(Resource.Id.title).Text = Intent.GetStringExtra("ArticleTitle");

			users = (model.RelatedUser ?? new List<User>()).ToList();
			listRelatedUsers = FindViewById<ListView>(Resource.Id.listRelatedUsers);
			listRelatedUsers.ChoiceMode = ChoiceMode.Multiple;
			listRelatedUsers.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItemMultipleChoice,
				users.Select(u => u.Profile != null && u.Profile.ContainsKey("nickname") ? u.Profile["nickname"] : u.Hid).ToList());

			var edtMessage = FindViewById<EditText>(Resource.Id.edtShareMessage);
			var btnShare = FindViewById<Button>(Resource.Id.btnShare);
			btnShare.Text = core.lang("SHARE");
			btnShare.Click += (sender, e) =>
			{
				var chosen = users.Where((u, i) => listRelatedUsers.IsItemChecked(i)).ToList();
				showLoading();
				model.shareOther(articleId, articleOrigin, chosen, edtMessage.Text, new AppResultHandler
				{
					Success = result => RunOnUiThread(() => { hideLoading(); Finish(); }),
					Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
				});
			};
		}
	}
}
