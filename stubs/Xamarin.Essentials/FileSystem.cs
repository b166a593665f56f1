// Stand-in for Xamarin.Essentials.FileSystem: app data and cache folders beside the running program, and the app
// package files (Android assets) looked up in the output, where each app copies its Assets folder.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => EnsureDirectory(Path.Combine(AppContext.BaseDirectory, "AppData"));

        public static string CacheDirectory => EnsureDirectory(Path.Combine(AppContext.BaseDirectory, "Cache"));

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
