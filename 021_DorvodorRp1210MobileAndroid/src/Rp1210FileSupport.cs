/*
 * Routes path joining, existence checks and read-only file opening to System.IO, and answers every
 * folder lookup with the user's Personal special folder.
 */
using Dorvodor.Rp1210Api;
using System;
using System.IO;

namespace Dorvodor.Rp1210.Mobile.Android
{
    public class Rp1210FileSupport : IRp1210FileSupport
    {
        public string Combine(params string[] paths) => Path.Combine(paths);

        public bool FileExists(string file) => File.Exists(file);

        /// <summary>
        /// The API, debug INI and INI getters all return this same folder, so those files are
        /// looked up side by side.
        /// </summary>
        public string GetApiPath() => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        
        public string GetDebugIniPath() => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public string GetIniPath() => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public Stream OpenRead(string path) => File.OpenRead(path);
    }
}
