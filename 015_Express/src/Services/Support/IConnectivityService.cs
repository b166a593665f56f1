/*
 * Reports connection and WiFi state, checks for a supported network, and raises a bool change
 * event.
 */
using System;

namespace Express.Services.Support
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }

        bool IsConnectedToWiFi { get; }

        bool IsConnectedToSupportedNetwork();

        event EventHandler<bool> ConnectivityChanged;
    }
}
