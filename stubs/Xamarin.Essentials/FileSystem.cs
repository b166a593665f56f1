// Stand-in for Xamarin.Essentials.FileSystem: app data in the app's private (Personal) folder as on Android, cache beside
// it, and the app package files (Android assets) looked up in the output, where each app copies its Assets folder.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);

        public static string CacheDirectory => EnsureDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "cache"));

        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            var baseDirectory = AppContext.BaseDirectory;
            var candidates = new[] { Path.Combine(baseDirectory, filename), Path.Combine(baseDirectory, "Assets", filename) }
                .Concat(Directory.GetDirectories(baseDirectory).Select(d => Path.Combine(d, "Assets", filename)));
            var path = candidates.FirstOrDefault(File.Exists);
            if (path == null)
                throw new FileNotFoundException("App package file not found", filename);

            return Task.FromResult<Stream>(File.OpenRead(path));
        }

        private static string EnsureDirectory(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
