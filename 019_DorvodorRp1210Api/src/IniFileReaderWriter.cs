namespace Dorvodor.Rp1210Api
{
    using CodeBits;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Provides methods for reading & writing from a local device.ini file.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "No local components that are disposable.")]
    internal static class IniFileReaderWriter
    {
        /// <summary>
        /// Parses the provided INI file for the provided key and section.
        /// <para />
        /// If either the top level object or item is not found the default value is applied.
        /// </summary>
        /// <param name="section">
        /// The section to find the associated key from.
        /// </param>
        /// <param name="key">
        /// The key to use to isolate a value to return.
        /// </param>
        /// <param name="defaultValue">
        /// The default value to fallback to if the provided INI file or key doesn't exist.
        /// </param>
        /// <param name="value">
        /// The <see cref="StringBuilder"/> to populate.
        /// </param>
        /// <param name="bufferSize">
        /// The buffer size to ensure value has space for.
        /// </param>
        /// <param name="iniFile">
        /// The INI file to parse.
        /// </param>
        /// <returns>
        /// A <see cref="int"/> representing the number of characters populated.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when any argument is null.
        /// </exception>
        public static int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder value, int bufferSize, IniFile iniFile)
        {
            // Null and empty both throw ArgumentNullException, so an empty section or key is
            // rejected rather than looked up.
            if (String.IsNullOrEmpty(section))
            {
                throw new ArgumentNullException("section");
            }

            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (iniFile == null)
            {
                throw new ArgumentNullException("iniFile");
            }

            // The buffer is cleared first, so on every path it holds only this call's result or
            // the default.
            value.Clear();

            try
            {
                var iniValue = iniFile[section][key];

                // A value whose length is not below bufferSize is dropped: nothing is appended and
                // 0 is returned, the same as a missing value. With bufferSize 1024, a
                // 1023-character value is returned and a 1024-character one is not.
                if (iniValue != null && iniValue.Length < bufferSize)
                {
                    value.Append(iniValue);
                    return iniValue.Length;
                }
            }
            catch (ArgumentException)
            {
                // When the lookup fails, the default is appended but 0 is still returned, so
                // callers that test for a result above zero treat the default as not found.
                value.Append(defaultValue);
            }
            catch (KeyNotFoundException)
            {
                value.Append(defaultValue);
            }
            catch (NotSupportedException)
            {
                value.Append(defaultValue);
            }
            catch (FileNotFoundException)
            {
                value.Append(defaultValue);
            }
            catch (Exception e)
            {
                // Rethrowing with "throw e" resets the stack trace to this line.
                throw e;
            }

            // Reached for a missing value, a value that is too long, or a handled failure; the
            // result is 0 in each case.
            return 0;
        }

        /// <summary>
        /// Writes the passed parameters to the provided INI file within the provided key & section.
        /// </summary>
        /// <param name="section">
        /// The section to place the provided key into.
        /// </param>
        /// <param name="key">
        /// The key to assign the value to.
        /// </param>
        /// <param name="value">
        /// The value to assign within the provided key.
        /// </param>
        /// <param name="iniFile">
        /// The INI file to manipulate.
        /// </param>
        /// <returns>
        /// The number of characters written.
        /// </returns>
        public static int WritePrivateProfileString(string section, string key, string value, IniFile iniFile)
        {
            if (string.IsNullOrEmpty(section))
            {
                throw new ArgumentNullException("section");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            // An empty value is rejected, so this method cannot write an empty entry.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            if (iniFile == null)
            {
                throw new ArgumentNullException("iniFile");
            }

            // Every exception from the write is swallowed and reported as 0 characters written.
            try
            {
                if (value != null)
                {
                    iniFile[section][key] = value;
                    return value.Length;
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (Exception)
            {
            }

            return 0;
        }
    }
}
