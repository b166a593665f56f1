using Android.Util;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>Log service.</summary>
    ///
    /// <seealso cref="Torlalor.Mobile.Model.ILogService" />
    internal class LogService : Torlalor.Mobile.Model.ILogService
    {
        /// <summary>
        /// Tag and Timestamp are unused because both WriteLine overloads are empty, so every log
        /// call in the app writes nothing.
        /// </summary>
        private const string Tag = @"Guidanz";
        private const string Timestamp = @"hh:mm:ss.fff";


        /// <summary>Writes a line.</summary>
        ///
        /// <param name="message">The message.</param>
        public void WriteLine(string message)
        {
        }

        /// <summary>Writes a line.</summary>
        ///
        /// <param name="format">The message.</param>
        /// <param name="args">  A variable-length parameters list containing arguments.</param>
        public void WriteLine(string format, params object[] args)
        {
        }
    }
}
