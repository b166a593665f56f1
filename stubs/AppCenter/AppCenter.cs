// Stand-in for Microsoft.AppCenter.AppCenter: Start is recorded (no service is contacted).
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            AppCenterCalls.Record($"Start: {appSecret} [{string.Join(", ", services.Select(s => s.Name))}]");
        }
    }
}
