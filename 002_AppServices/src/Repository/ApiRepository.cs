using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.Graphics;
using AppServices.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AppServices.Repository
{
    /// <summary>
    /// REST client of the messaging server: messages, their pictures and the server's picture
    /// folder. The base address is a setting (environment APPSERVICES_SERVER, else this machine).
    /// </summary>
    public class ApiRepository
    {
        public static string BaseAddress = Environment.GetEnvironmentVariable("APPSERVICES_SERVER") ?? "http://127.0.0.1:5090/";

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Prefix of a picture path such as "/UploadedFiles/ToCode/MxCode.jpg".
        /// </summary>
        public static string PictureUrl
        {
            get { return BaseAddress.TrimEnd('/'); }
        }

        static Uri Url(string relative)
        {
            return new Uri(new Uri(BaseAddress), relative);
        }

        public bool IsOnline()
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(Url("api/Ping")).GetAwaiter().GetResult())
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the message; the server answers the code it gave the message and its registration
        /// time. Returns that code, or an empty string when the server did not take the message.
        /// </summary>
        public string insertMessage(AppSnMessages message, out string mxCode, out DateTime hostRegDateTime)
        {
            mxCode = string.Empty;
            hostRegDateTime = DateTime.Now;
            try
            {
                StringContent body = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = client.PostAsync(Url("api/Messages"), body).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                        return string.Empty;
                    JObject answer = JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    mxCode = (string)answer["MxCode"];
                    hostRegDateTime = (DateTime)answer["HostRegDateTime"];
                    return mxCode;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uploads a message's picture; with no picture there is nothing to upload.
        /// </summary>
        public async Task<bool> UploadBitmapAsync(byte[] picture, string fileName, string mxCode, string nxCode)
        {
            if (picture == null)
                return true;
            try
            {
                string query = "api/Upload?fileName=" + Uri.EscapeDataString(fileName) + "&mxCode=" + Uri.EscapeDataString(mxCode) + "&nxCode=" + Uri.EscapeDataString(nxCode);
                using (HttpResponseMessage response = await client.PostAsync(Url(query), new ByteArrayContent(picture)))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> DeleteMessageAsync(string mxCode)
        {
            try
            {
                using (HttpResponseMessage response = await client.DeleteAsync(Url("api/Messages/" + Uri.EscapeDataString(mxCode))))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A company logo (image bytes) as a bitmap of the given size; null without a logo.
        /// </summary>
        public Bitmap setPicturUser(byte[] picture, int width, int height)
        {
            if (picture == null || picture.Length == 0)
                return null;
            Bitmap bitmap = BitmapFactory.DecodeByteArray(picture, 0, picture.Length);
            return bitmap == null ? null : Bitmap.CreateScaledBitmap(bitmap, width, height, true);
        }
    }
}
