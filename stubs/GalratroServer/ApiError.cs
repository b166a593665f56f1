// Part of the galratro server stand-in: an error answered as {err_code, detail}.
using System;

namespace GalratroServer
{
    public class ApiError : Exception
    {
        public ApiError(string code, string message) : base(message)
        {
            Code = code;
        }

        public string Code { get; private set; }
    }
}
