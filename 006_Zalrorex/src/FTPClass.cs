/*
 * Transfers files over FTP with FtpWebRequest in passive, binary mode and without a proxy.
 * UploadFile is the only public entry point: it loads a whole local file into memory, sends it to
 * the given FTP location under the file's own name and returns the server's status text.
 * DownloadFile builds its request through CreateFtpWebRequest with keep-alive on, and streams the
 * remote file into a new local file in 2048-byte chunks.
 */
using Android.Net.Sip;
using Org.Apache.Http.Client;
using System;
using System.IO;
using System.Net;

namespace Zalrorex
{
    public class FTPClass
    {
       
        /// <summary>
        /// Uploads the file to remote FTP
        /// </summary>
        /// <returns>The status description returned by the server.</returns>
        /// <param name="FtpUrl">FTP URL.</param>
        /// <param name="fileName">File name.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        public static string UploadFile(string FtpUrl, string fileName, string userName, string password, string UploadDirectory = "")
        {
            // Only the last path segment is kept, so "/data/logs/run1.csv" is uploaded as
            // "run1.csv" beneath FtpUrl.
            string fileString = (new System.IO.FileInfo(fileName)).Name;

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(String.Format("{0}/{1}", FtpUrl, fileString));

            request.Proxy = null;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(userName, password);
            request.UseBinary = true;
            request.UsePassive = true;

            // The file is read fully into memory first so its byte count can be set as
            // ContentLength before the request stream opens.
            byte[] fileContents = System.IO.File.ReadAllBytes(fileName);
            request.ContentLength = fileContents.Length;

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(fileContents, 0, fileContents.Length);
                requestStream.Close();
            }

            // GetResponse waits for the server's reply to the finished upload; a failure reported
            // by the server surfaces here as a WebException.
            var response = (FtpWebResponse)request.GetResponse();
            return response.StatusDescription;
        }

        void DownloadFile(
      string userName,
      string password,
      string ftpSourceFilePath,
      string localDestinationFilePath)
        {
            int bytesRead = 0;
            byte[] buffer = new byte[2048];

            var request = CreateFtpWebRequest(ftpSourceFilePath, userName, password, true);
            request.Method = WebRequestMethods.Ftp.DownloadFile;

            // File.Create replaces any existing file at localDestinationFilePath.
            using (Stream ftpStream = request.GetResponse().GetResponseStream())
            using (Stream fileStream = File.Create(localDestinationFilePath))
            {
                while (true)
                {
                    // Read returns 0 only at end of stream. Writing bytesRead rather than
                    // buffer.Length matters because the last chunk is usually shorter than 2048.
                    bytesRead = ftpStream.Read(buffer, 0, buffer.Length);
                    if (bytesRead == 0)
                        break;

                    fileStream.Write(buffer, 0, bytesRead);
                }
            }
        }

        FtpWebRequest CreateFtpWebRequest(
          string ftpDirectoryPath,
          string userName,
          string password,
          bool keepAlive = false)
        {
            // new Uri throws when ftpDirectoryPath is not an absolute URI.
            var request = (FtpWebRequest)WebRequest.Create(new Uri(ftpDirectoryPath));

            request.Proxy = null;
            request.UsePassive = true;
            request.UseBinary = true;
            request.KeepAlive = keepAlive;

            request.Credentials = new NetworkCredential(userName, password);

            return request;
        }
    }
}
