/*
 * A LinearLayout that inflates the diary weather layout into itself and shows one Weather value as
 * a temperature range, a weather text and an icon. Every constructor runs initialize, which
 * inflates the layout and caches the four child views that setWeather later fills. The colour
 * overload sets the text colours first and then hands off to the plain overload.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using galratro.domain;
using Android.Views;
using Android.Graphics;

namespace galratro.droid
{
	[Android.Runtime.Register("galratro.droid.DiaryWeatherLayput")]
	public class DiaryWeatherLayput:LinearLayout
	{
		public DiaryWeatherLayput (Android.Content.Context context)
			:base(context)
		{
			initialize (context);
		}

		public DiaryWeatherLayput (Android.Content.Context context, IAttributeSet attrs)
			:base(context,attrs)
		{
			initialize (context);
		}

		public DiaryWeatherLayput (Android.Content.Context context, IAttributeSet attrs, int defStyle) 
			: base(context,attrs,defStyle)
		{
			initialize (context);
		}

		private ImageView imgWeather;

		private TextView txtTemperature;

		private View viewTimeSplit;

		private TextView txtWeather;

		private void initialize(Context context){
			// attachToRoot is true, so the layout's views become children of this LinearLayout,
			// and the FindViewById calls below find them directly.
			LayoutInflater.From (context).Inflate (Resource.Layout.layout_diary_weather, this, true);

			imgWeather = FindViewById<ImageView> (Resource.Id.dw_imgWeather);
			txtTemperature = FindViewById<TextView> (Resource.Id.dw_txtTemperature);
			viewTimeSplit = FindViewById<View> (Resource.Id.dw_viewTimeSplit);
			txtWeather = FindViewById<TextView> (Resource.Id.dw_txtWeather);
		}

		public void setWeather(Weather weather,bool showWeatherInfo){
			// A null weather blanks the texts and the icon. Otherwise a min of 18 and a max of 25
			// show as "18℃~25℃".
			txtTemperature.Text = weather == null ? string.Empty : string.Format ("{0}℃~{1}℃",weather.min_temp,weather.max_temp);
			// When showWeatherInfo is true, the divider keeps its current visibility. Only false
			// changes it, to Gone.
			viewTimeSplit.Visibility = showWeatherInfo ? viewTimeSplit.Visibility : ViewStates.Gone;
			txtWeather.Visibility = showWeatherInfo ? ViewStates.Visible : ViewStates.Gone;
			txtWeather.Text = weather == null ? string.Empty : weather.weather_info;
			var weatherRes = weather == null ? 0 : icon (weather.weather_code);
			imgWeather.SetImageResource (weatherRes);
		}

		/// <summary>
		/// rgb must hold at least three entries, read as red, green and blue, and the same colour
		/// goes to both texts. The colour is set before the values are written.
		/// </summary>
		public void setWeather(Weather weather,bool showWeatherInfo, int[] rgb){
			txtTemperature.SetTextColor (new Color(rgb[0],rgb[1],rgb[2]));
			txtWeather.SetTextColor (new Color(rgb[0],rgb[1],rgb[2]));
			setWeather (weather, showWeatherInfo);
		}

		/// <summary>
		/// Maps a weather code string to a drawable id. Several codes share one drawable, and any
		/// code not listed, including null, returns 0, so no icon resource is chosen.
		/// </summary>
		private int icon(string code){
			int weatherRes = 0;
			switch (code) {
			case "1":
				weatherRes = Resource.Drawable.w1;
				break;
			case "2":
				weatherRes = Resource.Drawable.w2;
				break;
			case "3":
				weatherRes = Resource.Drawable.w3;
				break;
			case "4":
				weatherRes = Resource.Drawable.w4;
				break;
			case "5":
			case "6":
				weatherRes = Resource.Drawable.w5;
				break;
			case "7":
				weatherRes = Resource.Drawable.w7;
				break;
			case "8":
				weatherRes = Resource.Drawable.w8;
				break;
			case "12":
				weatherRes = Resource.Drawable.w12;
				break;
			case "13":
			case "17":
				weatherRes = Resource.Drawable.w13;
				break;
			case "18":
			case "24":
			case "34":
				weatherRes = Resource.Drawable.w18;
				break;
			case "26":
				weatherRes = Resource.Drawable.w26;
				break;
			case "31":
			case "36":
				weatherRes = Resource.Drawable.w31;
				break;
			case "43":
				weatherRes = Resource.Drawable.w43;
				break;
			case "44":
				weatherRes = Resource.Drawable.w44;
				break;
			case "45":
				weatherRes = Resource.Drawable.w45;
				break;
			case "46":
				weatherRes = Resource.Drawable.w46;
				break;
			case "49":
			case "58":
				weatherRes = Resource.Drawable.w49;
				break;
			case "57":
			case "59":
				weatherRes = Resource.Drawable.w57;
				break;
			case "60":
				weatherRes = Resource.Drawable.w60;
				break;
			default:
				break;
			}

			return weatherRes;
		}
	}
}
