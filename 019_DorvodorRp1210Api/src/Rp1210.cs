/*
 * Reads the RP1210 master INI file (rp121032.ini) from the host's INI path at construction and
 * builds one Vendor for each entry listed under RP1210Support/APIImplementations. Each Vendor
 * receives the same injected API and file-support objects and loads its own INI file. Nothing is
 * re-read after construction, so the vendor list and error code stay fixed for this object.
 */
namespace Dorvodor.Rp1210Api
{
    using CodeBits;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    public class Rp1210 : IRp1210
    {
        private const string RP1210_INI_FILE_32 = "rp121032.ini";

        private const int INI_BUFFER_SIZE = 1024;

        private readonly IRp1210Api rp1210Api;

        private readonly IRp1210FileSupport rp1210FileSupport;

        private Vendor[] vendorList;

        private RP1210ErrorCodes lastError;

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "rp1210Api", Justification = "IRp1210Api is expected to be a singleton and is provided via dependency injection.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "rp1210FileSupport", Justification = "IRp1210FileSupport is expected to be a singleton and is provided via dependency injection.")]
        public Rp1210(IRp1210Api rp1210Api, IRp1210FileSupport rp1210FileSupport)
        {
            this.rp1210Api = rp1210Api;
            this.rp1210FileSupport = rp1210FileSupport;

            var basePath = rp1210FileSupport.GetIniPath();

            var ini = new IniFile(rp1210FileSupport.Combine(basePath, RP1210_INI_FILE_32), rp1210FileSupport);

            var iniName = new StringBuilder(INI_BUFFER_SIZE);

            // A zero result leaves vendorList null and records the error. The reader returns zero
            // when the key is missing, when its value is empty, or when the value is 1024
            // characters or longer.
            if (IniFileReaderWriter.GetPrivateProfileString("RP1210Support", "APIImplementations", string.Empty, iniName, iniName.Capacity, ini) == 0)
            {
                lastError = RP1210ErrorCodes.API_RP1210_INI_NOT_FOUND;
                return;
            }

            var array = iniName.ToString().Split(',');

            if (array.Length == 0)
            {
                lastError = RP1210ErrorCodes.API_NO_VENDORS_FOUND;
                return;
            }

            // Each comma-separated entry becomes one vendor, in the same order. For example, "a,b"
            // gives two Vendor objects built from "a" and "b". Entries are not trimmed, so any
            // spaces stay part of the file names.
            vendorList = new Vendor[array.Length];

            for (var element = 0; element < array.Length; element++)
            {
                var strName = array[element];
                vendorList[element] = new Vendor(rp1210Api, rp1210FileSupport, strName);
            }
        }

        /// <summary>
        /// Gets the vendors supported by the host.
        /// </summary>
        public Vendor[] Vendors
        {
            // Null when the constructor stopped early.
            get
            {
                return this.vendorList;
            }
        }

        /// <summary>
        /// Holds only errors from reading rp121032.ini. A vendor whose own INI fails reports that
        /// on its own LastError.
        /// </summary>
        public RP1210ErrorCodes LastError
        {
            get
            {
                return lastError;
            }
        }
    }
}
