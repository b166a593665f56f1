/*
 * Shows justified text by placing it in an HTML template inside a transparent WebView, with a
 * fixed grey color, font size and margin.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Webkit;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class JustifiedTextView : WebView
    {
        const string textStyle = "<html><body style='text-align:justify;color:{0};font-size:14px;margin:10px;'>{1}</body></html>";
        private string _text;
        /// <summary>
        /// Masks off the top byte of the color, keeping the RGB part, and formats it as uppercase
        /// hex for the CSS color.
        /// </summary>
        string _fontColor = string.Format("#{0:X}", (0xFFFFFF & ColorHelper.DarkGreyFontColor));

        public JustifiedTextView(Context context) : base(context)
        {
            Init();
        }

        public JustifiedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

		public string Text {
			get {
				return _text;
			}
			// The value must not be null. Newlines become <br> because HTML collapses line breaks,
			// and every assignment reloads the page.
			set {
                _text = value;
                _text = _text.Replace("\n", "<br>");
                LoadData();
            }
		}

		void Init()
        {
        }

        void LoadData()
        {
            Settings.DefaultTextEncodingName = "utf-8";
            SetBackgroundColor(Color.Transparent);
            LoadDataWithBaseURL(null, string.Format(textStyle, _fontColor, _text), "text/html", "utf-8", null);
        }
    }
}
