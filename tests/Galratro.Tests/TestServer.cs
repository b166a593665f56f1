/*
 * Starts one GalratroServer for the whole test run, points the core's RemoteServiceRepository
 * addresses at it, and seeds its store with the configuration entries the core reads. Start can be
 * called any number of times from any test because the check-and-start runs under a lock, and the
 * Store getter calls Start first, so a test may use Store or Start in either order.
 */
using System;
using galratro.application;

namespace Galratro.Tests
{
    /// <summary>
    /// One GalratroServer stand-in on 127.0.0.1 for the whole test run; the core's three base addresses point at it.
    /// </summary>
    public static class TestServer
    {
        /// <summary>
        /// Guards the null check and the start together, so tests reaching Start at the same moment
        /// still start only one server.
        /// </summary>
        private static readonly object _lock = new object();
        private static GalratroServer.GalratroServer _server;

        public static GalratroServer.GalratroStore Store { get { Start(); return _server.Store; } }

        public static void Start()
        {
            lock (_lock)
            {
                // A started server is reused; without this check each call would start another
                // server and move the addresses to it.
                if (_server != null) return;
                _server = new GalratroServer.GalratroServer().Start();
                // The addresses are static, so setting them once here sends the core's base, CMP
                // and widget calls to the local server for the rest of the run.
                RemoteServiceRepository.BASE_ADDRESS = _server.BaseAddress;
                RemoteServiceRepository.CMP_BASE_ADDERSS = _server.BaseAddress;
                RemoteServiceRepository.WIDGET_API = _server.WidgetAddress;
                _server.Store.Put("cmp_secrets", @"{ ""YOUR_CMP_APP_ID"": ""YOUR_CMP_APP_SECRET"" }");
                // The "initial" entry carries the appellation codes "1" and "2" that the relation
                // tests pass to addRelation, the device list, and the blood pressure and glucose
                // base lines.
                _server.Store.Put("initial", @"{
                    ""family_appellationAry"": { ""1"": ""父親"", ""2"": ""母親"" },
                    ""devices"": [
                        { ""id"": ""FORA_D40G"", ""protocol"": ""BLE"", ""connect_code"": ""BLE_DEVICE"", ""name"": ""FORA"", ""desc"": ""D40G"", ""model"": ""D40G"", ""type"": ""1"" },
                        { ""id"": ""GARMIN"", ""connect_code"": ""CLOUD_DEVICE"", ""name"": ""Garmin"", ""desc"": ""Connect"", ""type"": ""0"" },
                        { ""id"": ""FORA_NB_IOT"", ""connect_code"": ""CLOUD_DEVICE"", ""name"": ""FORA"", ""desc"": ""NB-IoT"", ""type"": ""1"" },
                        { ""id"": ""eBPM200PT"", ""connect_code"": ""CLOUD_DEVICE"", ""name"": ""FORA"", ""desc"": ""eBPM200PT"", ""type"": ""1"" }
                    ],
                    ""bp_stdandard"": [ { ""sys_base_line"": 120, ""dia_base_line"": 80 }, { ""sys_base_line"": 140, ""dia_base_line"": 90 }, { ""sys_base_line"": 160, ""dia_base_line"": 100 } ],
                    ""bg_stdandard"": [ { ""ac_base_line"": 70, ""pc_base_line"": 70 }, { ""ac_base_line"": 100, ""pc_base_line"": 140 } ],
                    ""privacy_policy"": ""https://portal.example/privacy"", ""terms_of_service"": ""https://portal.example/terms"",
                    ""about_us"": ""https://portal.example/about"", ""system"": ""https://portal.example/news"",
                    ""version"": ""https://portal.example/version/"", ""misfit"": ""https://portal.example/misfit"", ""buy"": ""https://portal.example/buy""
                }");
            }
        }
    }
}
