/*
 * Stores, reads and deletes string values through KeyChainHelper and hashes text with SHA-256. A
 * fresh helper bound to the application context is created for every call.
 */
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using IdentityModel.OidcClient;
using KeyChain.Net.XamarinAndroid;
using System.Security.Cryptography;
using Android.App;
using Express.Extensions;
using Express.Interfaces;

namespace Express.Droid.Services
{
    /// <summary>
    /// Keychain implementation of ISecureStoreService
    /// </summary>
    public class KeychainStoreService : ISecureStoreService
    {
        /// <summary>
        /// No helper is cached; each operation builds its own.
        /// </summary>
        private KeyChainHelper GetDefaultKeyChainHelper()
        {
            return new KeyChainHelper(() => Application.Context);
        }

        public string GetString(string key)
        {
            return GetDefaultKeyChainHelper().GetKey(key);
        }

        public bool SaveString(string key, string value)
        {
            return GetDefaultKeyChainHelper().SetKey(key, value);
        }

        public bool DeleteString(string key)
        {
            return GetDefaultKeyChainHelper().DeleteKey(key);
        }

        public string HashString(string text)
        {
            // Null and empty input both give an empty string rather than a hash.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            using (var sha256 = new SHA256Managed())
            {
                var textBytes = System.Text.Encoding.UTF8.GetBytes(text);
                // BitConverter writes uppercase hex pairs joined by dashes; removing the dashes
                // gives a 64-character uppercase digest, for example bytes 0A-FF become 0AFF.
                return BitConverter.ToString(sha256.ComputeHash(textBytes)).Replace("-", string.Empty);
            }
        }
    }
}
