/*
 * Classifies the device's current cellular connection as a CellularNetworkType. It reads the
 * active network through Connectivity.GetNetworkInfo. It returns None unless that network is a
 * mobile one. Otherwise it translates the radio technology reported by TelephonyManager into the
 * app's enum.
 */
namespace Express.Droid.Services
{
    using Android.App;
    using Android.Net;
    using Android.Telephony;
    using Android.Util;
    using Express.Interfaces;

    public class DroidConnectionRecognitionService : IConnectionRecognitionService
    {
        public CellularNetworkType CurrentCellularNetworkType()
        {
            var ni = Connectivity.GetNetworkInfo(Application.Context);
            // The telephony manager is fetched before the null check, but it is only read in the
            // switch once the network is known to be mobile.
            TelephonyManager mTelephonyManager = TelephonyManager.FromContext(Application.Context);
            // With no active network there is no NetworkInfo, so there is no cellular connection.
            if (ni == null)
            {
                return CellularNetworkType.None;
            }

            // A connected Wi-Fi or other non-mobile network counts as no cellular connection, even
            // if the device also has a mobile radio.
            if (ni.Type != ConnectivityType.Mobile)
            {
                return CellularNetworkType.None;
            }

            // Most radio types map to the enum member of the same name. The exceptions are GSM,
            // IWLAN and any type not listed, which become Other, and TD-SCDMA, which is reported
            // as Cdma.
            switch (mTelephonyManager.NetworkType)
            {
                case NetworkType.Umts:
                    return CellularNetworkType.Umts;

                case NetworkType.Cdma:
                    return CellularNetworkType.Cdma;

                case NetworkType.Edge:
                    return CellularNetworkType.Edge;

                case NetworkType.Ehrpd:
                    return CellularNetworkType.Ehrpd;

                case NetworkType.Evdo0:
                    return CellularNetworkType.Evdo0;

                case NetworkType.EvdoA:
                    return CellularNetworkType.EvdoA;

                case NetworkType.EvdoB:
                    return CellularNetworkType.EvdoB;

                case NetworkType.Gprs:
                    return CellularNetworkType.Gprs;

                // GSM has no dedicated enum member here, so it shares Other with unknown types.
                case NetworkType.Gsm:
                    return CellularNetworkType.Other;

                case NetworkType.Hsdpa:
                    return CellularNetworkType.Hsdpa;

                case NetworkType.Hspa:
                    return CellularNetworkType.Hspa;

                case NetworkType.Hspap:
                    return CellularNetworkType.Hspap;

                case NetworkType.Hsupa:
                    return CellularNetworkType.Hsupa;

                case NetworkType.Iden:
                    return CellularNetworkType.Iden;

                case NetworkType.Iwlan:
                    return CellularNetworkType.Other;

                case NetworkType.Lte:
                    return CellularNetworkType.Lte;

                case NetworkType.OneXrtt:
                    return CellularNetworkType.OneXrtt;

                // TD-SCDMA is grouped under Cdma rather than getting its own value.
                case NetworkType.TdScdma:
                    return CellularNetworkType.Cdma;

                default:
                    return CellularNetworkType.Other;
            }
        }
    }
}
