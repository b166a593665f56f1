using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Interface for performing AutoId calls
    /// </summary>
    public interface IAutoId : IDisposable
    {
        /// <summary>
        /// Indicates whether or not this instance is unregisterd; forcing users to re-register. This may occur
        /// if an AutoId window operation such as OEM data leads to a unregistration and forced restart of AutoId.
        /// </summary>
        bool Registered { get; }

        /// <summary>
        /// Indicates which RP1210 product was found when calling OpenConnection(XvdsScanMode.Auto);
        /// otherwise returns null.
        /// </summary>
        string Rp1210Name { get; set; }

        /// <summary>
        /// Indicates the current scan mode being used.
        /// </summary>
        AutoIdScanMode ScanMode { get; }

        /// <summary>
        /// Gets or sets a the lanaguge used for localized callback strings
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Indicates all of the items found when calling Scan(AutoIdScanMode.Auto)
        /// </summary>
        IList<AutoIdItem> AutoIdItems { get; }

        /// <summary>
        /// Causes AutoId to scan for connected items
        /// </summary>
        /// <param name="scanMode">Scan mode to use</param>
        /// <returns>True if success; otherwise false</returns>
        bool Scan(AutoIdScanMode scanMode);

        /// <summary>
        /// Returns additional AutoId items for the specified module.
        /// </summary>
        /// <param name="moduleId">ID of the module to request additional AutoId items for</param>
        /// <returns>Localized additional AutoID result items</returns>
        IList<AutoIdItem> GetAdditionalAutoIdItems(short moduleId);

        /// <summary>
        /// Returns long, localized ECU name for specified protocol and ECU.
        /// </summary>
        /// <param name="protocol">The protocol used by the connection</param>
        /// <param name="ecuId">ECU to search for</param>
        /// <returns>Long, localized ECU description for the specified protocol and ECU</returns>
        string GetLongEcuName(Protocol protocol, int ecuId);

        /// <summary>
        /// Returns short, localized ECU name for specified protocol and ECU.
        /// </summary>
        /// <param name="protocol">The protocol used by the connection</param>
        /// <param name="ecuId">ECU to search for</param>
        /// <returns>Short, localized ECU description for the specified protocol and ECU</returns>
        string GetShortEcuName(Protocol protocol, int ecuId);

        /// <summary>
        /// Gets the VIN reported by Auto ID.
        /// </summary>
        /// <param name="isValid">Indicates if the VIN is valid.</param>
        /// <returns>VIN from Auto ID</returns>
        string GetVin(out bool isValid);

        /// <summary>
        /// Gets the supported ECU addresses for the specified module from the FD Service. This method
        /// does not query the physical bus, it simply returns which addresses are available for scanning
        /// in the "click to connect" dialogs.
        /// </summary>
        /// <param name="moduleId">Id of the module being queired</param>
        /// <param name="protocol">The protocol used by the connection</param>
        /// <returns>An array of supported ECU addresses for the given module.</returns>
        short[] GetSupportedAddresses(short moduleId, Protocol protocol);

        /// <summary>
        /// Registers callbacks such as OnScanFinished
        /// </summary>
        void Register();

        /// <summary>
        /// Unregisters callbacks
        /// </summary>
        void Unregister();
    }
}
