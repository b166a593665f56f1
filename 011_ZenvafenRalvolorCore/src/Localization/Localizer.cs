/*
 * Holds the app's translated strings and a few UI flags in static state. Initialize must run
 * first: it creates the shared UserSettingsLoader, reads stored settings, picks a key prefix for
 * phone or tablet and loads the language file. Each setting change goes through the loader to the
 * settings file and then calls LoadResources. LoadResources refreshes the cached language,
 * instruction flag and email and rebuilds the string dictionary from an embedded key=value
 * resource, which GetText then serves lookups from.
 */
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.File;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;


namespace Zenvafen.Ralvolor.Core.Localization
{
    /// <summary>
    /// Responsible for the translation values in the list of keys and values
    /// </summary>
    public static class Localizer
    {
        /// <summary>
        /// Prefix of the manifest resource names. A file name is appended to it, e.g.
        /// "Zenvafen.Ralvolor.Core.Localization.UserConfig_lang_de.properties".
        /// </summary>
        private const string ResourcePrefix = "Zenvafen.Ralvolor.Core.Localization.";
        private const string LanguageFileNameFormat = "UserConfig_lang_{0}.properties";
        private const string DefaultLanguageFileName = "UserConfig_lang_en.properties";

        /// <summary>
        /// Set by Initialize. When it is non-empty, GetText tries the prefixed key before the plain
        /// one.
        /// </summary>
        private static string _keyPrefix = "";

        /// <summary>
        /// Passed to Initialize. When it is empty, DefaultLanguage falls back to the current
        /// culture's two-letter code.
        /// </summary>
        private static string _defaultLanguage = "";
        private static string _currentLanguage = "";

        /// <summary>
        /// Copies of loader values, refreshed only by LoadResources.
        /// </summary>
        private static string _lastReceiverEmail = "";
        private static bool _isInstructionShown = false;

        public static UserSettingsLoader UserSettingsLoader;
        private static Dictionary<string, string> _dictionary = new Dictionary<string, string>();

        /// <summary>
        /// Held only in memory: unlike the values above, they are never written to the settings
        /// file and start over with each process.
        /// </summary>
        private static bool isInstructionNerverShown = true;
        private static bool isStartTestCallInstruction = false;


        public static bool IsInstructionNerverShown()
        {
            return isInstructionNerverShown;
        }

        public static void InstructionNerverShown(bool status)
        {
            isInstructionNerverShown = status;
        }

        public static bool IsStartTestCallInstruction()
        {
            return isStartTestCallInstruction;
        }
        
        public static void StartTestCallInstruction(bool status)
        {
            isStartTestCallInstruction = status;
        }

        public static string GetCurrentLanguage()
        {
            return _currentLanguage;
        }

        /// <summary>
        /// Reads the settings file on every call. Any exception, including one from calling this
        /// before Initialize, is reported as false.
        /// </summary>
        public static bool GetFirstLoader()
        {
            try
            {
                return UserSettingsLoader.UserSetting.IsFirstLoaded;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Like the setters that follow, writes through UserSettingsLoader and then reloads all
        /// resources, re-reading the language file each time. Calling it before Initialize throws,
        /// since the loader is still null.
        /// </summary>
        public static void UpdateLoadingStatus(bool status)
        {
            UserSettingsLoader.UpdateLoadingStatus(status);
            LoadResources();
        }

        public static bool InstructionShown()
        {
            return _isInstructionShown;
        }

        public static void UpdateInstrViewStatus(bool status)
        {
            UserSettingsLoader.UpdateInstrViewStatus(status);
            LoadResources();
        }

        public static void ChangeLanguage(string isoCode)
        {
            UserSettingsLoader.UpdateLanguage(isoCode);
            LoadResources();
        }

        public static void ChangeReceiverEmail(string newEmail)
        {
            UserSettingsLoader.UpdateReceiverEmail(newEmail);
            LoadResources();
        }

        public static string LastReceiverEmail()
        {
            return _lastReceiverEmail;
        }

        public static void Initialize(IMvxFileStore mvxFileStore, IMvxResourceLoader resourceLoader, string defaultLanguage = "", DeviceType deviceType = DeviceType.Phone)
        {
            _defaultLanguage = defaultLanguage;
            UserSettingsLoader = new UserSettingsLoader(mvxFileStore, resourceLoader);
            UserSettingsLoader.Initialize();

            // Stores the default only when nothing was saved. If that default is itself empty,
            // LoadResources later takes the language from the current culture.
            if (string.IsNullOrEmpty(UserSettingsLoader.CurrentLanguage))
                UserSettingsLoader.UpdateLanguage(defaultLanguage);

            // An unknown deviceType throws after the settings have already been loaded and
            // written, and the strings stay unloaded.
            switch (deviceType)
            {
                case DeviceType.Phone:
                    _keyPrefix = "";
                    break;
                case DeviceType.Tablet:
                    _keyPrefix = "Tablet#";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            LoadResources();
        }

        /// <summary>
        /// Example on a tablet: GetText("Title") returns the Tablet#Title value if the file defines
        /// it, else the Title value, else an empty string. A missing key never throws.
        /// </summary>
        public static string GetText(string key)
        {
            if (!string.IsNullOrEmpty(_keyPrefix))
            {
                var tabletKey = _keyPrefix + key;
                if (_dictionary.ContainsKey(tabletKey))
                {
                    return _dictionary[tabletKey];
                }
            }

            if (!_dictionary.ContainsKey(key))
                return string.Empty;
                
            return _dictionary[key];
        }

        public static void LoadResources()
        {
            _currentLanguage = string.IsNullOrEmpty(UserSettingsLoader.CurrentLanguage) ? DefaultLanguage : UserSettingsLoader.CurrentLanguage;

            _isInstructionShown = UserSettingsLoader.IsInstructionShown;
            _lastReceiverEmail = UserSettingsLoader.LastReceiverEmail;

            LoadLocalizationKeys();
        }

        /// <summary>
        /// Used only when the loader holds no language.
        /// </summary>
        private static string DefaultLanguage
        {
            get
            {
                if (!string.IsNullOrEmpty(_defaultLanguage))
                    return _defaultLanguage;

                return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// Replaces the dictionary instead of clearing it, so keys missing from the new language
        /// file disappear rather than keeping their old values.
        /// </summary>
        private static void LoadLocalizationKeys()
        {
            _dictionary = new Dictionary<string, string>();

            using (var lines = new StringReader(ReadResourceFile(string.Format(LanguageFileNameFormat, _currentLanguage))))
            {
                // Lines starting with # and blank lines are skipped, as are lines without '='. The
                // split is at the first '=', so a value may contain further '=' signs.
                while (lines.ReadLine() is string line)
                {
                    if (line.StartsWith("#") || string.IsNullOrWhiteSpace(line))
                        continue;
                    var i = line.IndexOf('=');
                    if (i >= 0)
                        AddKeyAndValue(line, i);
                }
            }
        }

        /// <summary>
        /// Both sides are trimmed, and keys containing a space are dropped. A key repeated in the
        /// file makes Dictionary.Add throw ArgumentException, which nothing in this class catches.
        /// </summary>
        private static void AddKeyAndValue(string line, int i)
        {
            var key = line.Substring(0, i).Trim();
            if (!string.IsNullOrWhiteSpace(key) && !key.Contains(" "))
                _dictionary.Add(key, line.Substring(i + 1).Trim());
        }

        /// <summary>
        /// A resource missing for the requested language is retried under the English file name.
        /// Any exception while reading yields an empty string, and so an empty dictionary.
        /// </summary>
        private static string ReadResourceFile(string fileName)
        {
                var assembly = typeof(Localizer).GetTypeInfo().Assembly;
                var resource = ResourcePrefix + fileName;
            try
            {
                using (var stream = assembly.GetManifestResourceStream(resource))
                {
                    if (stream != null)
                        using (var reader = new StreamReader(stream))
                        {
                            return reader.ReadToEnd();
                        }
                    else
                    {
                        return ReadResourceFile(DefaultLanguageFileName);
                    }
                    
                }
            }
            catch (Exception)
            {


            }

            return string.Empty;
        }
    }
}
