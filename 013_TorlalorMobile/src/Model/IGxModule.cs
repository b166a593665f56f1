/*
 * Binds an IXvdsModule to a text-message parser and is disposable.
 */
using System;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public interface IGxModule : IDisposable
    {
        IXvdsModule Module { get; }

        void ParseMessage(string message);
    }
}
