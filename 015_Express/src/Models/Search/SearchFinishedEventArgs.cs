/*
 * Event data for a finished search: whether it succeeded, which ResponseType it concerns, and an
 * optional Error that defaults to null. All values are fixed at construction.
 */
using System;
using Express.Services.Data.Impl.Rest;

namespace Express.Models.Search
{
    public class SearchFinishedEventArgs : EventArgs
    {
        public bool Succeed { get; }
        public ResponseType ResponseType { get; }
        public Error Error { get; }

        public SearchFinishedEventArgs(bool succeed, ResponseType responseType, Error error = null)
        {
            Succeed = succeed;
            ResponseType = responseType;
            Error = error;
        }
    }
}
