/*
 * Collects error-dialog settings through chained calls and passes them all to the
 * AsyncErrorDialogParameters constructor on Build.
 */
using Express.Models;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncErrorDialogParametersBuilder
    {
        private string _title;
        private Error _error;
        private string _message;
        private InstabugErrorData _instabugErrorData;
        private int _duration;
        
        /// <summary>
        /// Calling an Add method again overwrites the earlier value.
        /// </summary>
        public AsyncErrorDialogParametersBuilder AddError(Error error)
        {
            _error = error;
            return this;
        }
        
        public AsyncErrorDialogParametersBuilder AddMessage(string message)
        {
            _message = message;
            return this;
        }

        public AsyncErrorDialogParametersBuilder AddTitle(string title)
        {
            _title = title;
            return this;
        }
        
        public AsyncErrorDialogParametersBuilder AddInstabugErrorData(InstabugErrorData data)
        {
            _instabugErrorData = data;
            return this;
        }
        
        public AsyncErrorDialogParametersBuilder AddDuration(int duration)
        {
            _duration = duration;
            return this;
        }

        /// <summary>
        /// Each Build makes a new object from the current fields. Anything never added is null or
        /// 0, and a duration of 0 means no timed close.
        /// </summary>
        public AsyncErrorDialogParameters Build()
        {
            return new AsyncErrorDialogParameters(_title, _message, _error, _instabugErrorData, _duration);
        }
    }
}
