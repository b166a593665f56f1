/*
 * A WebView whose content can be set through two properties, for example from data binding.
 * Setting Text loads the given markup directly and then raises HtmlContentChanged. Setting Url
 * navigates to the address without raising that event.
 */
using System;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Webkit;

namespace Express.Droid.Views
{
    public class BindableWebView: WebView
    {
        private string _text;
        private string _url;

        public BindableWebView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            // Attribute index 0 of the BindableWebView styleable is read as the background colour,
            // and the view stays transparent when the layout leaves it out.
            var ta = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.BindableWebView, 0, 0);

            try
            {
                Color bgColor = ta.GetColor(0, (int)Color.Transparent);
                SetBackgroundColor(bgColor);
            }
            finally
            {
                // Recycle runs in finally so the TypedArray is handed back even if reading the
                // colour throws.
                ta.Recycle();
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null or empty values are ignored, so this setter cannot clear the page and the
                // previous content stays loaded.
                if (string.IsNullOrEmpty(value))
                    return;

                _text = value;
                // The markup is passed as UTF-8 encoded in Base64 so that characters such as # or
                // % and non-ASCII text reach the WebView unchanged; for example "é" becomes the
                // bytes C3 A9 before it is encoded.
                string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(_text));
                LoadData(base64, "text/html; charset=UTF-8", "base64");
                UpdatedHtmlContent();
            }
        }

        public string Url
        {
            get 
            {
                return _url;
            }
            set 
            {
                if (string.IsNullOrEmpty(value))
                    return;

                _url = value;
                LoadUrl(_url);
            }
        
        }

        public event EventHandler HtmlContentChanged;
        private void UpdatedHtmlContent()
        {
            HtmlContentChanged?.Invoke(this, EventArgs.Empty);
        }

    }
}
