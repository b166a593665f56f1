using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Picks the family members to share an article with, and a message; the article (its picture and link) shows
	/// above. The choice goes back to ArticleActivity, which shares it.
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

			FindViewById<TextView>(Resource.Id.title).Text = Intent.GetStringExtra("ArticleTitle");
			FindViewById<TextView>(Resource.Id.txtArticleUrl).Text = Intent.GetStringExtra("ArticleUrl");
			var imgArticle = FindViewById<ImageView>(Resource.Id.imgV_article_pic);
			ImageLoader.loadResources(this, imgArticle, Resource.Drawable.noData);
			new ImageDownloader(imgArticle).Execute(Intent.GetStringExtra("ArticleImg"));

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
				// as ArticleActivity.OnActivityResult reads it: the chosen members' hids and the message
				var data = new Intent();
				data.PutExtra("checkUsers", users.Where((u, i) => listRelatedUsers.IsItemChecked(i)).Select(u => u.Hid).ToArray());
				data.PutExtra("ShareComment", edtMessage.Text);
				SetResult(Result.Ok, data);
				Finish();
			};
		}
	}
}
