using System;
using System.Net.Http;
using System.Text;

namespace Mark_Attendance
{
    // Talks to the attendance web server; the answers are the server's HTML pages.
    public class WebClient
    {
        // Base address of the server (setting: environment MARKATTENDANCE_SERVER, else this machine).
        public static string BaseAddress = Environment.GetEnvironmentVariable("MARKATTENDANCE_SERVER") ?? "http://127.0.0.1:5080/";

        private static readonly HttpClient client = new HttpClient();

        public string GetDataFromRestService(string url)
        {
            // an error page comes back as it is, as from a post
            return client.GetAsync(new Uri(new Uri(BaseAddress), url)).GetAwaiter().GetResult().Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        public string PostDataToRestService(string url, byte[] data)
        {
            ByteArrayContent content = new ByteArrayContent(data);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            HttpResponseMessage response = client.PostAsync(new Uri(new Uri(BaseAddress), url), content).GetAwaiter().GetResult();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
    }
}
