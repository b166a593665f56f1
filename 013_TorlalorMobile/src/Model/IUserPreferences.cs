/*
 * Holds user settings, with a Save method and a Saved event. The settings are the extracted-asset
 * and accepted-terms versions, the chosen RP1210 adapter and the metric-units flag.
 */
using System;


namespace Torlalor.Mobile.Model
{
    public interface IUserPreferences
    {
        event EventHandler Saved;

        string AssetsExtractedVersion { get; set; }
        string Rp1210DiscoveryString { get; set; }
        string Rp1210DeviceDescription { get; set; }
        short Rp1210DeviceId { get; set; }
        string Rp1210Implementation { get; set; }
        string TermsOfServiceAcceptedVersion { get; set; }
        bool UseMetricUnits { get; set; }

        void Save();
    }
}
