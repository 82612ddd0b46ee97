/*
 * Serves build and runtime settings from one serialized asset through static properties, loading
 * it lazily from Resources on first access. That first access also derives a device identifier: on
 * Android it reads the system Android ID through JNI, and when that is empty, or on other
 * platforms, it tries the wlan0 hardware address file, then stores the MD5 hex of the result.
 * Per-server connection data and per-app store, signing and version data live in lists searched by
 * id, and RefreshAppConfig chooses which app config the version and store properties read.
 * RefreshAppConfig therefore has to run after the asset is loaded and before any of those
 * properties are used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CaldaRenSettings : ScriptableObject
{
	private const string CaldaRenSettingsAssetName = "CaldaRenSettings";
	private const string CaldaRenSettingsPath = "Resources";
	private const string CaldaRenSettingsAssetExtension = ".asset";

	/// <summary>
	/// Cached settings asset; RefreshAppConfig reads this field directly rather than through
	/// Instance, so Instance must have been read first.
	/// </summary>
	private static CaldaRenSettings instance;
	[SerializeField]
	private bool m_isAlphaTest;

	[SerializeField]
	private List<ConfigId> m_configIds;

	[SerializeField]
	private List<UILanguage> m_configLanguages;

	[SerializeField]
    private List<ConfigPair> m_serverConfigs;

	[SerializeField]
	private List<LanguageConfigPair> m_languageConfigs;

	[SerializeField]
	private bool m_IsAppleSanbox;

	[SerializeField]
	private string m_CompanyName;

	[SerializeField]
	private bool m_UseAppsflyer;

	[SerializeField]
	private string m_AppsflyerDevKey;

	[SerializeField]
	private string m_EditorFBId;

	/// <summary>
	/// Connection and service endpoints for one server entry, paired with its id in ConfigPair; its
	/// AppConfig is read by RefreshAppConfig only in the single-server case.
	/// </summary>
	[Serializable]
	public class ServerConfig
	{
		public string ServerName;
		public string GameIP;
		public ushort GamePort;
		public string ChatIP;
		public ushort ChatPort;
        public string VerifyPurchaseURL;
        public string PurchaseInfoURL;
        public string NewsURL;
        public string FanfageURL;
		public string ChatFilterURL;
		public int TimeZoneShift;

		public AppConfig AppConfig;
	}

	/// <summary>
	/// Store, signing and version data for one app build; either the shared multi-app config or one
	/// server's own config becomes the active one.
	/// </summary>
	[Serializable]
	public class AppConfig
	{
		public string ProductName;
		public string ProductDescription;

		public string GooglePackageId;
		public string GoogleBase64EncodedPublicKey;
		public string GoogleListProducts;

		public string AppleAppId;
		public string AppleListProducts;

		public string WSAProductId;
		public string UWPProductId;
		public string WSAPublisherId;
		public string WSAListProducts;
		public string WSAShortName;

		public int VerMajor;
		public int VerMinor;
		public int VerBuild;

		public int VersionAndroidCode;

		public int iOSBuild;

		public string AppStoreURL;
		public string GooglePlayURL;
		public string WindowsStoreURL;

		public string KeyStoreName;
		public string KeyStorePass;
		public string KeyAliasName;
		public string KeyAliasPass;

		public string FBAppName;
		public string FBAppId;
	}

	/// <summary>
	/// Ids used as keys in m_serverConfigs; ENSingle is the one id RefreshAppConfig treats
	/// specially.
	/// </summary>
	public enum ConfigId
	{
		None = 0,
		Dev = 1,
		VN = 2,
		EN = 3,
		ENSingle = 4,
		TW = 5,
		TL = 6,
		Dev_EN = 7,
		Dev_TW = 8,
		VN2 = 9,
		// What SelectedServer reads as while no server has been chosen.
		UNKNOW = None,
	}

	public enum UILanguage
	{
		VN = 0,
		EN = 1,
		TW = 2,
		TL = 3,
	}

	[SerializeField]
	private string m_EditorDeviceId;
	[SerializeField]
	private bool m_UseEditorDeviceId;
	/// <summary>
	/// Active app config. It is not serialized, so it is null until RefreshAppConfig assigns it;
	/// the version, BuildVersion and store getters dereference it.
	/// </summary>
	private AppConfig m_AppConfig;

	[SerializeField]
	private AppConfig m_MultiAppConfig;

	[SerializeField]
	private bool m_dialogShowAnim;
	[SerializeField]
	private bool m_dialogHideAnim;

	[SerializeField]
	private int m_targetFramerate;

	[SerializeField]
    private bool m_showFPS;

	[SerializeField]
	private bool m_enableCheat;

	[SerializeField]
	private bool m_enableTutorial;

	[SerializeField]
	private int m_refreshDataRate;

	[SerializeField]
	private int m_PVPOpponentsPerPage;

	[SerializeField]
	private int m_chatHistoryCount;

    [SerializeField]
    private int m_blacklistCount;

	/// <summary>
	/// Loads or creates the asset once and computes androidDeviceId in the same step, so the device
	/// lookup happens only on first access.
	/// </summary>
	public static CaldaRenSettings Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load(CaldaRenSettingsAssetName) as CaldaRenSettings;
				if (instance == null)
				{
					instance = CreateInstance<CaldaRenSettings>();
				}

                string macStr = string.Empty;
                // Calls Settings.Secure.getString(contentResolver, ANDROID_ID) through JNI on the
                // current Unity activity; other platforms skip this and leave the string empty.
                if (Application.platform == RuntimePlatform.Android)
                {
                AndroidJavaClass clsUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject objActivity = clsUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass clsContext = new AndroidJavaClass("android.content.Context");

                AndroidJavaClass clsSetting = new AndroidJavaClass("android.provider.Settings$Secure");
                string ANDROID_ID = clsSetting.GetStatic<string>("ANDROID_ID");
                AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
                macStr = clsSetting.CallStatic<string>("getString", objResolver, ANDROID_ID);
                }

                // The Java call can return null; normalising to empty lets the single check below
                // cover both cases.
                if (macStr == null)
                {
                    macStr = string.Empty;
                }

                // Falls back to the wlan0 address file. Any read error is swallowed and the preset
                // default string is kept; colons are stripped, so a value like aa:bb:cc becomes
                // aabbcc before hashing.
                if (macStr == string.Empty)
                {
                    var deviceMac = "00000000000000000000000000000000";
                    try
                    {
                        StreamReader reader = new StreamReader("/sys/class/net/wlan0/address");
                        deviceMac = reader.ReadLine();
                        reader.Close();
                    }
                    catch (Exception) { }
                    macStr = deviceMac.Replace(":", string.Empty);
                }
                // Hashes the chosen value so DeviceID exposes a 32-character hex string rather
                // than the raw id.
                instance.androidDeviceId = getMd5Hash(macStr);
			}
			return instance;
		}
	}

	/// <summary>
	/// Picks the app config that the version and store getters use. The multi-app config is chosen
	/// when more than one server is configured or when ENSingle is absent, including an empty list;
	/// the per-server branch is reached only when the list is exactly one ENSingle entry, and takes
	/// that server's AppConfig.
	/// </summary>
	public static void RefreshAppConfig()
	{
		if (instance.m_configIds.Count > 1 || !instance.m_configIds.Contains(ConfigId.ENSingle))
		{
			instance.m_AppConfig = instance.m_MultiAppConfig;
		}
		else if (instance.m_configIds.Count == 1)
		{
			instance.m_AppConfig = GetConfigInfo(instance.m_configIds[0]).AppConfig;
		}

		// Catches the case where the single server's AppConfig was left null in the asset.
		if (instance.m_AppConfig == null)
		{
			instance.m_AppConfig = instance.m_MultiAppConfig;
		}
	}		

	/// <summary>
	/// The setter writes to the cached instance, so every later read in the session sees the
	/// change.
	/// </summary>
	public static bool CheatEnable { get { return Instance.m_enableCheat; } set { Instance.m_enableCheat = value; } }

	public static bool ShowDialogAnim { get { return Instance.m_dialogShowAnim; } }
	public static bool HideDialogAnim { get { return Instance.m_dialogHideAnim; } }
	public static int PVPOpponentsPerPage { get { return Instance.m_PVPOpponentsPerPage; } }
	public static int TargetFramerate { get { return Instance.m_targetFramerate; } }
	public static int ChatHistoryCount { get { return Instance.m_chatHistoryCount; } }
	public static int BlacklistCount { get { return Instance.m_blacklistCount; } }
	public static int RefreshDataRate { get { return Instance.m_refreshDataRate; } }
	public static bool EnableTutorial { get { return Instance.m_enableTutorial; } }
	public static bool IsAlphaTest { get { return Instance.m_isAlphaTest; } }

	public static List<ConfigId> ConfigServers { get { return Instance.m_configIds; } set { Instance.m_configIds = value; } }
	public static List<UILanguage> ConfigLanguagues { get { return Instance.m_configLanguages; } set { Instance.m_configLanguages = value; } }
	/// <summary>
	/// Linear search of the serialized list; the first pair with a matching Id wins and null is
	/// returned when none matches, so callers must check before reading fields.
	/// </summary>
	public static ServerConfig GetConfigInfo(ConfigId configId)
	{
		List<ConfigPair> configs = Instance.m_serverConfigs;
		foreach (var i in configs)
		{
			if (i.Id == configId)
			{
				return i.Info;
			}
		}
		return null;
	}
	/// <summary>
	/// Same first-match search by language; returns null for a language with no entry.
	/// </summary>
	public static string GetLanguageName(UILanguage languageId)
	{
		List<LanguageConfigPair> configs = Instance.m_languageConfigs;
		foreach (var i in configs)
		{
			if (i.Language == languageId)
			{
				return i.Name;
			}
		}
		return null;
	}
	public static AppConfig GetMultiConfig()
	{
		return Instance.m_MultiAppConfig;
	}

	/// <summary>
	/// True only for two or more configured servers; zero or one counts as single.
	/// </summary>
	public static bool IsMultiServers
	{
		get { return Instance.m_configIds.Count > 1; }
	}

	public static bool IsMultiLanguages
	{
		get { return Instance.m_configLanguages.Count > 1; }
	}

	/// <summary>
	/// GetConfigInfo scans a list of these pairs by Id.
	/// </summary>
	[Serializable]
	public class ConfigPair
	{
		public ConfigId Id;
		public ServerConfig Info;
	}

	[Serializable]
	public class LanguageConfigPair
	{
		public UILanguage Language;
		public string Name;
	}
	
	[SerializeField]
	private int m_verRevision;

	[SerializeField]
	private string m_buildTime;

	public static bool ShowFPS { get { return Instance.m_showFPS; } set { Instance.m_showFPS = value; } }

	/// <summary>
	/// Stores whole seconds since the Unix epoch in UTC as a decimal string; the cast to long drops
	/// the fraction, so 90.7 seconds becomes "90".
	/// </summary>
	public static void UpdateBuildDate()
	{
		Instance.m_buildTime = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
	}

	/// <summary>
	/// Combines the active app config's three version parts with the asset-level revision: 1, 2, 3
	/// and revision 45 give "1.2.3 - rev: 45".
	/// </summary>
	public static string BuildVersion
	{
		get
		{
			return string.Format("{0}.{1}.{2} - rev: {3}", VerMajor, VerMinor, VerBuild, VerRevision);
		}
	}

	public static string BuildTime
	{
		get { return Instance.m_buildTime; }
	}

	public static bool IsAppleSandbox { get { return Instance.m_IsAppleSanbox; } }
	public static string EditorFBId { get { return Instance.m_EditorFBId; } }
	public static string EditorDeviceId { get { return Instance.m_EditorDeviceId; } set { Instance.m_EditorDeviceId = value; } }
	public static bool UseEditorDeviceId { get { return Instance.m_UseEditorDeviceId; } set { Instance.m_UseEditorDeviceId = value; } }

	/// <summary>
	/// Maps the running platform to a ClientPlatformId value; WSAPlayerARM and WP8Player count as
	/// Windows, while WindowsPlayer and the x86/x64 WSA players count as PC. Any other platform,
	/// including the editor, yields 0.
	/// </summary>
	public static int ClientPlatform
	{
		get
		{
			int clientPlatform = 0;
			if (Application.platform == RuntimePlatform.Android)
			{
				clientPlatform = (int)ClientPlatformId.Android;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				clientPlatform = (int)ClientPlatformId.IOS;
			}
			else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WP8Player)
			{
				clientPlatform = (int)ClientPlatformId.Windows;
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
			{
				clientPlatform = (int)ClientPlatformId.PC;
			}
			else if (Application.platform == RuntimePlatform.WebGLPlayer)
			{
				clientPlatform = (int)ClientPlatformId.Web;
			}
			return clientPlatform;
		}
	}

	/// <summary>
	/// Filled once by Instance with the hashed id; it is empty when the source value was empty.
	/// </summary>
	private string androidDeviceId;
	/// <summary>
	/// The editor override, when enabled, takes precedence over the computed id, though reading it
	/// still loads the asset and computes that id.
	/// </summary>
	public static string DeviceID
	{
		get
		{
			if (UseEditorDeviceId)
			{
				return EditorDeviceId;
			}

			return Instance.androidDeviceId;
		}
	}

	public static bool UseAppsflyer { get { return Instance.m_UseAppsflyer; } set { Instance.m_UseAppsflyer = value; } }
	public static string AppsflyerDevKey { get { return Instance.m_AppsflyerDevKey; } }

	/// <summary>
	/// Empty input returns empty rather than the hash of no bytes. Otherwise the bytes come from
	/// Encoding.Default, so non-ASCII input depends on the platform's default encoding, and the
	/// 16-byte digest is written as two lowercase hex digits per byte, giving 32 characters.
	/// </summary>
	private static string getMd5Hash(string input)
	{
		if (input == string.Empty)
			return string.Empty;
		// Create a new instance of the MD5CryptoServiceProvider object.
		MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

		// Convert the input string to a byte array and compute the hash.
		byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

		// Create a new Stringbuilder to collect the bytes
		// and create a string.
		StringBuilder sBuilder = new StringBuilder();

		// Loop through each byte of the hashed data 
		// and format each one as a hexadecimal string.
		for (int i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}

		// Return the hexadecimal string.
		return sBuilder.ToString();
	}

	/// <summary>
	/// Reads and writes go to the active app config, so a set changes whichever config
	/// RefreshAppConfig selected, which may be the shared multi-app config.
	/// </summary>
	public static int VerMajor
	{
		get { return Instance.m_AppConfig.VerMajor; }
		set
		{
			Instance.m_AppConfig.VerMajor = value;
		}
	}

	public static int VerMinor
	{
		get { return Instance.m_AppConfig.VerMinor; }
		set
		{
			Instance.m_AppConfig.VerMinor = value;
		}
	}

	public static int VerBuild
	{
		get { return Instance.m_AppConfig.VerBuild; }
		set
		{
			Instance.m_AppConfig.VerBuild = value;
		}
	}

	/// <summary>
	/// Revision lives on the asset itself, not in an app config, so it stays the same whichever
	/// server is chosen.
	/// </summary>
	public static int VerRevision { get { return Instance.m_verRevision; } set { Instance.m_verRevision = value; } }

	public static string StoreURL { get { return Instance.m_AppConfig.GooglePlayURL; } }
	public static string GooglePackageId { get { return Instance.m_AppConfig.GooglePackageId; } }
	public static string GoogleBase64EncodedPublicKey { get { return Instance.m_AppConfig.GoogleBase64EncodedPublicKey; } }
	public static string GoogleListProducts { get { return Instance.m_AppConfig.GoogleListProducts; } }

	public static string WSAProductId { get { return Instance.m_AppConfig.WSAProductId; } }
	public static string UWPProductId { get { return Instance.m_AppConfig.UWPProductId; } }
	public static string WSAListProducts { get { return Instance.m_AppConfig.WSAListProducts; } }
	public static string WSAPublisherId	{ get { return Instance.m_AppConfig.WSAPublisherId; }	}

	public static string AppleAppId { get { return Instance.m_AppConfig.AppleAppId; } }
	public static string AppleListProducts { get { return Instance.m_AppConfig.AppleListProducts; } }

	public static string FBAppId { get { return Instance.m_AppConfig.FBAppId; } }
}
