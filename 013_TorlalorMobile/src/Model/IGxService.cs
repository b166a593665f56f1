/*
 * Runs a DiagnosticTest as a task and exposes the current test and a running flag. Declares events
 * around a test starting and ending.
 */
using System;
using System.Threading.Tasks;

namespace Torlalor.Mobile.Model
{
    public interface IGxService : IDisposable
    {
        event EventHandler TestEnded;
        event EventHandler TestEnding;
        event EventHandler TestStarted;
        event EventHandler TestStarting;

        DiagnosticTest Test { get; }
        bool TestRunning { get; }

        Task RunTestAsync(DiagnosticTest test);
    }
}
