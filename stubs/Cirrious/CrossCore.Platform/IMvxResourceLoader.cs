// Stand-in for MvvmCross v3 Cirrious.CrossCore.Platform.IMvxResourceLoader: reads files shipped with the app.
using System;
using System.IO;

namespace Cirrious.CrossCore.Platform
{
    public interface IMvxResourceLoader
    {
        void GetResourceStream(string resourcePath, Action<Stream> streamAction);
    }
}
