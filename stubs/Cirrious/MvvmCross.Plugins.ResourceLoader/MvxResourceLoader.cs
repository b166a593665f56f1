// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.ResourceLoader.MvxResourceLoader (the Droid one reads the app's Assets):
// opens files under the given folder of shipped resources; a missing file is not read.
using System;
using System.IO;
using Cirrious.CrossCore.Platform;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    public class MvxResourceLoader : IMvxResourceLoader
    {
        private readonly string _resourceFolder;

        public MvxResourceLoader(string resourceFolder)
        {
            _resourceFolder = resourceFolder;
        }

        public void GetResourceStream(string resourcePath, Action<Stream> streamAction)
        {
            var fullPath = Path.Combine(_resourceFolder, resourcePath);
            if (!System.IO.File.Exists(fullPath))
                throw new FileNotFoundException("Resource not found", resourcePath);
            using (var stream = System.IO.File.OpenRead(fullPath))
                streamAction(stream);
        }
    }
}
