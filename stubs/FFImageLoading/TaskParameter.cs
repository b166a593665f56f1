// Stand-in for FFImageLoading.Work.TaskParameter: one image load. Into(view) fetches the URL's bytes (HTTP, or a
// file path), with the retries asked for, decodes them, scales down to the DownSample box keeping the aspect
// ratio, and puts the bitmap into the view on the UI thread; on failure the error placeholder file is loaded.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using FFImageLoading.Views;

namespace FFImageLoading
{
    public class TaskParameter
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        int retries, retryDelay, maxWidth, maxHeight;
        string loadingPlaceholder, errorPlaceholder;

        public TaskParameter(string url) { this.url = url; }

        public TaskParameter Retry(int retryCount, int millisecondDelay) { retries = retryCount; retryDelay = millisecondDelay; return this; }
        public TaskParameter DownSample(int width, int height) { maxWidth = width; maxHeight = height; return this; }
        public TaskParameter LoadingPlaceholder(string path) { loadingPlaceholder = path; return this; }
        public TaskParameter ErrorPlaceholder(string path) { errorPlaceholder = path; return this; }

        /// <summary>
        /// Every call fetches and decodes the image again, because this stub keeps no memory or
        /// disk cache, unlike FFImageLoading.
        /// </summary>
        public void Into(ImageViewAsync view)
        {
            Bitmap placeholder = FromFile(loadingPlaceholder);
            if (placeholder != null) view.SetImageDrawable(new BitmapDrawable(placeholder));
            Android.Runtime.ActivityThread.BeginWork();
            Task.Run(async () =>
            {
                try
                {
                Bitmap bitmap = null;
                for (int attempt = 0; attempt <= retries && bitmap == null; attempt++)
                {
                    if (attempt > 0) await Task.Delay(retryDelay);
                    try { byte[] bytes = await Fetch(url); bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length); }
                    catch (Exception) { bitmap = null; }
                }
                bitmap = bitmap != null ? Fit(bitmap) : FromFile(errorPlaceholder);
                if (bitmap != null) Android.Runtime.ActivityThread.RunOnUi(() => view.SetImageDrawable(new BitmapDrawable(bitmap)));
                }
                finally { Android.Runtime.ActivityThread.EndWork(); }
            });
        }

        static async Task<byte[]> Fetch(string source)
        {
            if (Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return await http.GetByteArrayAsync(uri);
            return File.ReadAllBytes(source);
        }

        static Bitmap FromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            byte[] bytes = File.ReadAllBytes(path);
            return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
        }

        Bitmap Fit(Bitmap bitmap)
        {
            // If the width or height is zero or negative, this stub skips scaling altogether,
            // whereas FFImageLoading's DownSample works out the missing side from the aspect
            // ratio.
            if (maxWidth <= 0 || maxHeight <= 0 || (bitmap.Width <= maxWidth && bitmap.Height <= maxHeight)) return bitmap;
            double scale = Math.Min((double)maxWidth / bitmap.Width, (double)maxHeight / bitmap.Height);
            return Bitmap.CreateScaledBitmap(bitmap, Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)), true);
        }
    }
}
