/*
 * Keeps user settings in RalvolorSetting/Setting.json through an MvvmCross file store. Initialize
 * either writes first-run defaults or loads the file into the in-memory properties through the
 * string-typed UserSettingInfo. The UserSetting property re-reads the file on each access, and
 * every Update method changes one field on that fresh copy and writes the whole object back, so
 * the other stored fields survive.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.CrossCore.Platform;
using System.Xml.Serialization;

namespace Zenvafen.Ralvolor.Core.Localization
{
	public class UserSetting
	{
		/// <summary>
		/// Json.NET, which does the reading and writing here, ignores these XmlAttribute names. The
		/// JSON keys are therefore the property names, and that is what lets UserSettingInfo read
		/// the same file.
		/// </summary>
		[XmlAttribute("language")]
		public string CurrentLanguage
		{
			get;
			set;
		}

		[XmlAttribute("last-connect-device")]
		public string LastConnectDevice
		{
			get;
			set;
		}

		[XmlAttribute("first-loaded")]
		public bool IsFirstLoaded
		{
			get;
			set;
		}

		[XmlAttribute("instruction-shown")]
		public bool IsInstructionShown
		{
			get;
			set;
		}

		[XmlAttribute("receiver-email")]
		public string LastReceiverEmail
		{
			get;
			set;
		}


		public UserSetting()
		{
		}
	}

	/// <summary>
	/// Mirrors UserSetting with every value as a string. LoadFrom converts the two flags with
	/// Convert.ToBoolean, which maps a null value to false and throws on text other than true or
	/// false.
	/// </summary>
	class UserSettingInfo
	{
		public string CurrentLanguage
		{
			get;
			set;
		}

		public string LastConnectDevice
		{
			get;
			set;
		}

		public string IsFirstLoaded
		{
			get;
			set;
		}

		public string IsInstructionShown
		{
			get;
			set;
		}

		public string LastReceiverEmail
		{
			get;
			set;
		}
	}


	public class UserSettingsLoader
	{
		private readonly string _filePath;
		private readonly IMvxFileStore _fileStore;
		private const string SettingFile = "Setting.json";
		private const string SettingFolder = "RalvolorSetting";
		private readonly IMvxResourceLoader _resourceLoader;

		public UserSettingsLoader(IMvxFileStore fileStore, IMvxResourceLoader resourceLoader)
		{
			_resourceLoader = resourceLoader;
			_fileStore = fileStore;
			_filePath = _fileStore.PathCombine(SettingFolder, SettingFile);
			// Creates the folder up front so the first WriteFile has a place to go.
			_fileStore.EnsureFolderExists(SettingFolder);
		}

		public string CurrentLanguage { get; private set; }
		public bool IsFirstLoaded { get; private set; }
		public string LastReceiverEmail { get; private set; }
		public bool IsInstructionShown { get; private set; }

		/// <summary>
		/// Returns a fresh object on every get: the parsed file, or defaults when the file is
		/// absent or blank.
		/// </summary>
		public UserSetting UserSetting { get
            {
                var setting = new UserSetting();
                if (_fileStore.TryReadTextFile(_filePath, out string buf))
                {
                    if (!string.IsNullOrWhiteSpace(buf))
                    {
                        setting = JsonConvert.DeserializeObject<UserSetting>(buf);
                    }
                }

                return setting;
            } 
        }

		public void UpdateReceiverEmail(string newEmail)
		{
			LastReceiverEmail = newEmail;
			var setting = UserSetting;
			setting.LastReceiverEmail = newEmail;
			WriteFile(setting);
		}

		public void UpdateLanguage(string locale)
		{
			CurrentLanguage = locale;
			var setting = UserSetting;
			setting.CurrentLanguage = locale;
			WriteFile(setting);
		}

		/// <summary>
		/// Unlike the other updates, this one sets no in-memory property.
		/// </summary>
		public void UpdateConnectDevice(string phoneName)
		{
			var setting = UserSetting;
			setting.LastConnectDevice = phoneName;
			WriteFile(setting);
		}

		public void UpdateLoadingStatus(bool isFirstLoaded)
		{
			IsFirstLoaded = isFirstLoaded;
			var setting = UserSetting;
			setting.IsFirstLoaded = isFirstLoaded;
			WriteFile(setting);
		}

		public void UpdateInstrViewStatus(bool isInstructionShown)
		{
			IsInstructionShown = isInstructionShown;
			var setting = UserSetting;
			setting.IsInstructionShown = isInstructionShown;
			WriteFile(setting);
		}

		private void WriteFile(UserSetting setting)
		{
			_fileStore.WriteFile(_filePath, JsonConvert.SerializeObject(setting));
		}

		public void Initialize()
		{
			// On first run, the two updates create the file with first-loaded true and
			// instruction-shown false, and leave the language null for Localizer.Initialize to
			// fill in.
			if (!_fileStore.Exists(_filePath))
			{
				UpdateLoadingStatus(true);
				UpdateInstrViewStatus(false);
				return;
			}

			// When TryReadBinaryFile returns false, the same path is tried through the resource
			// loader.
			if (!_fileStore.TryReadBinaryFile(_filePath, LoadFrom))
				_resourceLoader.GetResourceStream(_filePath, inputStream => LoadFrom(inputStream));
		}

		/// <summary>
		/// Fields are set one by one, so if a later conversion throws, the earlier ones keep their
		/// new values. Any exception, including the one caused by empty JSON deserializing to null,
		/// returns false.
		/// </summary>
		private bool LoadFrom(Stream inputStream)
		{
			try
			{
				var reader = new StreamReader(inputStream);

				if (reader == null)
					return false;
				var streamBuf = reader.ReadToEnd();
				var settingInfo = JsonConvert.DeserializeObject<UserSettingInfo>(streamBuf);
				CurrentLanguage = settingInfo.CurrentLanguage;
				IsFirstLoaded = Convert.ToBoolean(settingInfo.IsFirstLoaded);
				IsInstructionShown = Convert.ToBoolean(settingInfo.IsInstructionShown);
				LastReceiverEmail = settingInfo.LastReceiverEmail;
				return true;
			}
			catch (Exception)
			{


			}
			return false;
		}
	}
}
