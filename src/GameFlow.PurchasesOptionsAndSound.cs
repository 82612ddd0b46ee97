/*
 * Handles Google Play purchase verification, device-based server and language choice, sound and
 * option settings kept in PlayerPrefs, chat text filtering, saved attack setups, news read state
 * and a queue of top-bar notifications. Purchases from the native payment layer come in as JSON
 * strings and are posted to the verify server. They are consumed on the Android UI thread only
 * after the server accepts them, or when it answers with code 3. Options, the last attack setup
 * and quest hints are stored under keys tied to the last local user id, so data saved for another
 * account is ignored. Scene sound runs in a single SoundUpdate coroutine that restarts itself when
 * the scene config changes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using Hashtable = MiniJSON.Json;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Ganss.Text;
using Facebook.Unity;

/// <summary>
/// quản lý game flow.
/// </summary>
public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
	/// <summary>
	/// Posts the user and session ids as JSON to the register endpoint and calls exactly one of the
	/// two callbacks. cb gets the transaction id when the server's code is 0; every other outcome
	/// goes to cbError with a message prefixed "RegisterTransaction: ".
	/// </summary>
	private IEnumerator RegisterTransaction(System.Action<string> cb, System.Action<string> cbError)
	{
		var dictParam = new Dictionary<string, string>();
		dictParam.Add("userID", ClientModel.IndexModel.UserId);
		dictParam.Add("sessionID", NetSession.Value);
		string param = MiniJSON.Json.Serialize(dictParam);
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] postData = encoding.GetBytes(param);
		System.Collections.Generic.Dictionary<string, string> postHeaders = new System.Collections.Generic.Dictionary<string, string>();
		postHeaders.Add("Content-Type", "application/json");

		var url = string.Format("{0}/google_transaction/?ApiName=tran_register", VerifyPurchaseURL);

		WWW www = new WWW(url, postData, postHeaders);
		yield return www;
		if (String.IsNullOrEmpty(www.error))
		{
			string text = www.text;
			var dictResult = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;

			// Deserialize returns null, or something that is not an object, for an empty body or a
			// body that is not a JSON object; both cases end in the "Response is empty!" branch.
			if (dictResult != null)
			{
				try
				{
					var code = dictResult["code"];
					// MiniJSON returns JSON integers as long, so this unboxing cast works for
					// integer codes. A missing key, or a code sent as a string or decimal, throws
					// and is reported through the catch below.
					var errCode = (long)code;
					var errMsg = dictResult["message"] as string;
					if (errCode == 0)   // success
					{
						var tranId  = dictResult["transactionID"] as string;
						// cb runs inside the try, so an exception thrown by the caller's callback
						// is also caught and reported through cbError.
						cb(tranId);
					}
					else
					{
						cbError("RegisterTransaction: " + errMsg);
					}
				}
				catch (Exception ex)
				{
					cbError("RegisterTransaction: " + ex.Message);
				}
			}
			else
			{
				cbError("RegisterTransaction: Response is empty!");
			}
		}
		else
		{
			cbError("RegisterTransaction: " + www.error);
		}
	}

    
	public void IABSetupError(string error)
	{
		
	}

	public void IABQueryError(string error)
	{
		
	}

	/// <summary>
	/// Runs only when a failure callback is waiting. It turns the native error JSON into a readable
	/// message, using -2000 when the JSON has no "code" field.
	/// </summary>
	public void IABPurchaseError(string jsonError)
	{
        if (mBuyFailedCb != null)
        {
            var dictError = MiniJSON.Json.Deserialize(jsonError) as Dictionary<string, object>;
            long code = -2000;
            // dictError is used without a null check, so jsonError must be a JSON object.
            if (dictError.ContainsKey("code"))
            {
                code = (long)dictError["code"];
            }

            mBuyFailedCb(IABResponseErrorMsg(code));
        }
	}

    /// <summary>
    /// Maps a purchase error code to text in three ranges. -2000 is tested first because it also
    /// satisfies code &lt;= -1000. Codes at or below -1000 index iabhelper_msgs by distance from
    /// -1000, so -1003 gives index 3. Codes 0 and up index iab_msgs directly, so 5 gives
    /// iab_msgs[5]. Anything else, including codes from -999 to -1, becomes "&lt;code&gt;:Unknown".
    /// </summary>
    string IABResponseErrorMsg(long code)     
    {
        if (code == -2000) {
			return "Unknown exception!";
		}
        else if (code <= -1000) {
			var index = (int)(-1000 - code);
			if (index >= 0 && index < iabhelper_msgs.Length) {
				return iabhelper_msgs[index];
			} else {
				return string.Format("{0}:Unknown IAB Helper Error", code);
			}
		}
        else 
        {
			if (code >= 0 && code < iab_msgs.Length) {
				return iab_msgs[code];
			} else {
				return string.Format("{0}:Unknown", code);
			}
		}
    }
	public void IABConsumeError(string error)
	{
		
	}

    /// <summary>
    /// Dữ liệu purchase quan trọng (cần verify GooglePIC)
    /// </summary>
    public void IABVerifyUnConsumedGooglePurchases(string purchases)
    {
        StartCoroutine(_VerifyUnConsumedPurchases(purchases));
    }

    /// <summary>
    /// Verifies a single fresh purchase. On success it consumes the product and fires the
    /// buy-success callback. On failure it reports the error and consumes the product only for code
    /// 3. In both cases both buy callbacks are cleared, so each purchase flow answers at most once.
    /// </summary>
    public void IABVerifyGooglePurchase(string purchase)
    {
        // mOnStartVerify is one-shot: it fires for the first verification that starts and is then
        // cleared.
        if (mOnStartVerify != null)
        {
            mOnStartVerify();
            mOnStartVerify = null;
        }

        var dictPurchase = MiniJSON.Json.Deserialize(purchase) as Dictionary<string, object>;
        var productId = dictPurchase["productId"] as string;
        // The purchase stays in mUnfullfilledPurchases, keyed by product id, until the server
        // accepts it; a failed verification leaves it there.
        mUnfullfilledPurchases.Add(productId, dictPurchase);

        StartCoroutine(VerifyPurchase(dictPurchase, (_purchase1)=>
        {
            // The consume call is sent to the Android UI thread through the activity's
            // runOnUiThread.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                clsPaymentActivity.CallStatic("consumePurchase", productId);
            }));

            mUnfullfilledPurchases.Remove(productId);
            if (mBuySuccessCb != null)
            {
                mBuySuccessCb();
                mBuySuccessCb = null;
                mBuyFailedCb = null;
            }
        }, (_purchase2, code, error) =>
        {
            if (code == 3)  // invalid product
            {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    clsPaymentActivity.CallStatic("consumePurchase", productId);
                }));
            }
            
            if (mBuyFailedCb != null)
            {
                mBuyFailedCb(error);
                mBuySuccessCb = null;
                mBuyFailedCb = null;
            }
        }));

    }

    /// <summary>
    /// Verifies each stored purchase in turn. Yielding on the nested coroutine means one request
    /// finishes before the next starts. Purchases the server accepts are collected and then
    /// consumed in a single native call.
    /// </summary>
    IEnumerator _VerifyUnConsumedPurchases(string purchases)
    {
        // The input must be a JSON array of objects, each with a productId; a null list would
        // throw on the foreach.
        var listPurchases = MiniJSON.Json.Deserialize(purchases) as List<object>;
        var listProcessOK = new List<object>();
        foreach (var p in listPurchases)
        {
            var purchase = p as Dictionary<string, object>;
            var productId = purchase["productId"] as string;
            mUnfullfilledPurchases.Add(productId, purchase);

            yield return StartCoroutine(VerifyPurchase(purchase, (_purchase1) =>                 
            {
                mUnfullfilledPurchases.Remove(productId);
                listProcessOK.Add(_purchase1);
            }, 

            (_purchase2, code, error) =>
            {
                if (code == 2 || code == 1)
                {
                    listProcessOK.Remove(_purchase2);
                }
            }));
        }

        // The native batch consume is skipped entirely when no purchase was accepted.
        if (listProcessOK.Count > 0)
        {
            var jsonPurchases = MiniJSON.Json.Serialize(listProcessOK);
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                clsPaymentActivity.CallStatic("consumePurchases", jsonPurchases);
            }));
        }
    }

    /// <summary>
    /// Posts the receipt and signature with the user and session ids to the apply endpoint.
    /// cbSuccess gets the original purchase dictionary when the server code is 0. cbFailed gets the
    /// dictionary, a code and a message in every other case. The code is the server's own code for
    /// server-reported errors, and -1 for a local exception, a network error or an unreadable
    /// response.
    /// </summary>
    IEnumerator VerifyPurchase(Dictionary<string, object> dictPurchase, System.Action<object> cbSuccess, System.Action<object, long, string> cbFailed)
    {
        // A missing "receipt" key throws here, before the guarded block, and ends the coroutine
        // with that exception.
        var receipt = dictPurchase["receipt"] as string;
        WWW www;
        // The request is built in its own try because C# does not allow a yield return inside a
        // try block that has a catch clause. So build errors, such as a missing "signature" key,
        // are caught here, and the yield happens after the try.
        try
        {
            var signature = dictPurchase["signature"] as string;
            var dictParam = new Dictionary<string, object>();
            dictParam.Add("userID", ClientModel.IndexModel.UserId);
            dictParam.Add("sessionID", NetSession.Value);
            dictParam.Add("receipt", receipt);
            dictParam.Add("signature", signature);
            var param = MiniJSON.Json.Serialize(dictParam);
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] postData = encoding.GetBytes(param);
            System.Collections.Generic.Dictionary<string, string> postHeaders = new System.Collections.Generic.Dictionary<string, string>();
            postHeaders.Add("Content-Type", "application/json");
            var url = string.Format("{0}/google_transaction/?ApiName=tran_apply", VerifyPurchaseURL);

            www = new WWW(url, postData, postHeaders);
        }
        catch (Exception ex)
        {
            cbFailed(dictPurchase, -1, "_ProcessPurchase: " + ex.Message);
            yield break;
        }

        yield return www;
        if (String.IsNullOrEmpty(www.error))
        {
            string text = www.text;
            var dictResult = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;

            if (dictResult != null)
            {
                try
                {
                    var errCode = (long)dictResult["code"];
                    var errMsg = dictResult["message"] as string;
                    if (errCode == 0)   // success
                    {
                        // Only cbSuccess is null-checked; cbFailed must always be supplied.
                        if (cbSuccess != null)
                        {
                            cbSuccess(dictPurchase);
                        }
                    }
                    else if (errCode == 1)
                    {
                        cbFailed(dictPurchase, errCode, "_ProcessPurchase: " + errMsg);
                    }
                    else if (errCode == 2)
                    {
                        cbFailed(dictPurchase, errCode, "_ProcessPurchase: " + errMsg);
                    }
                    else  
                    {
                        cbFailed(dictPurchase, errCode, "_ProcessPurchase: " + errMsg);
                    }
                }
                catch (Exception ex)
                {
                    cbFailed(dictPurchase, -1, "_ProcessPurchase: " + ex.Message);
                }
            }
            else
            {
                cbFailed(dictPurchase, -1, "_ProcessPurchase: Response is empty!");
            }
        }
        else
        {
            cbFailed(dictPurchase, -1, "_ProcessPurchase: " + www.error);
        }

    }

    public HashSet<char> SupportedCharacters { get { return mSupportedCharacters; } }

    /// <summary>
    /// Chooses the server config from the device locale. EN is the default, and Vietnamese language
    /// or region VN selects VN. Region TW, or a language id containing "TW", then resets the choice
    /// to EN even if VN matched. Each assignment goes through the SelectedServer setter, which
    /// saves PlayerPrefs.
    /// </summary>
    public void GetServerConfigByPhoneSettings()
    {
        
        string language = PreciseLocale.GetLanguage();
        string region = PreciseLocale.GetRegion();

        SelectedServer = CaldaRenSettings.ConfigId.EN;
         
        if (language == "vi" || region == "VN")
        {
            SelectedServer = CaldaRenSettings.ConfigId.VN;            
        }
		if (region == "TW" || PreciseLocale.GetLanguageID().Contains("TW"))
		{
			SelectedServer = CaldaRenSettings.ConfigId.EN;
		}
    }

    /// <summary>
    /// Same locale checks as for the server, but TW has its own UI language and wins over VN. For
    /// example, language "vi" with region "TW" ends as TW.
    /// </summary>
    public void GetLanguageByPhoneSettings()
    {
        string language = PreciseLocale.GetLanguage();
        string region = PreciseLocale.GetRegion();
        SelectedLanguage = (int) CaldaRenSettings.UILanguage.EN;

        if (language == "vi" || region == "VN")
        {
            SelectedLanguage = (int)CaldaRenSettings.UILanguage.VN;
        }

        if (region == "TW" || PreciseLocale.GetLanguageID().Contains("TW"))
        {
            SelectedLanguage = (int)CaldaRenSettings.UILanguage.TW;
        }
    }

    #region audio

    /// <summary>
    /// The cached flag is re-read from PlayerPrefs (default 1, meaning on) whenever it is false, so
    /// a true value is read once and then stays cached. The setter writes and saves only when the
    /// value changes.
    /// </summary>
    public bool MusicOn
    {
        get
        {
            if (!mMusicOn)
            {
                mMusicOn = PlayerPrefs.GetInt(KEY_MUSIC_ON, 1) > 0;
            }
            return mMusicOn;
        }

        set
        {
            if (mMusicOn != value)
            {
                mMusicOn = value;
                PlayerPrefs.SetInt(KEY_MUSIC_ON, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    public bool SfxOn
    {
        get
        {
            if (!mSfxOn)
            {
                mSfxOn = PlayerPrefs.GetInt(KEY_SFX_ON, 1) > 0;
            }
            return mSfxOn;
        }

        set
        {
            if (mSfxOn != value)
            {
                mSfxOn = value;
                PlayerPrefs.SetInt(KEY_SFX_ON, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    #endregion

    #region chat filter
    /// <summary>
    /// Returns the AhoCorasick matches of the text, or null when no filter is loaded.
    /// </summary>
    public IEnumerable<WordMatch> ContainsBadWords(string text, AhoCorasick filter)
    {
        if (filter != null)
        {
            IEnumerable<WordMatch> result = filter.Search(text);
            return result;
        }
        return null;
    }

	public bool IsInvalidRoleName(string roleName)
	{
		var matches = ContainsBadWords(roleName, mInvalidRoleNameFilter);
		return matches.Any();
	}
	
    /// <summary>
    /// First removes characters that are not in SupportedCharacters, then masks each bad-word match
    /// with the same number of asterisks. Because each replacement has the same length as the word
    /// it replaces, later match indices still line up. For example, "abc bad" with a match "bad" at
    /// index 4 becomes "abc ***".
    /// </summary>
    public string GetFilteredInputString(string text)
    {
        text = UIHelper.FilterCharacters(text, SupportedCharacters);

        if (mBadWordsFilter != null)
        {
            IEnumerable<WordMatch> result = mBadWordsFilter.Search(text);
            foreach (var w in result)
            {
                text = text.Remove(w.Index, w.Word.Length);
                text = text.Insert(w.Index, new StringBuilder().Insert(0, "*", w.Word.Length).ToString());
            }
        }

        return text;
    }

    #endregion

    #region news

    public Dictionary<string, object> NewsData { get; private set; }

    #endregion

    #region chat config

    /// <summary>
    /// The version is persisted at once; the getter returns 0 when nothing was stored.
    /// </summary>
    public int ChatFilterVersion
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_CHAT_FILTER, 0);
        }
        private set
        {
            PlayerPrefs.SetInt(KEY_CHAT_FILTER, value);
            PlayerPrefs.Save();
        }
    }

    public string ChatFilterURL { get; private set; }

    public int ClientVersionStatus { get; private set; } 

    public int SeenWorldChatVersion { get; private set; }

    public int SeenGuildChatVersion { get; private set; }

    public Dictionary<string, int> SeenPrivateChatVersions { get; private set; }

    /// <summary>
    /// Marks world chat as read by copying the current version. Unread state comes from comparing
    /// WorldChatVersion with this value.
    /// </summary>
    public void ReadWorldChat()
    {
        SeenWorldChatVersion = WorldChatVersion;
    }

    public void ReadGuildChat()
    {
        SeenGuildChatVersion = GuildChatVersion;
    }

    /// <summary>
    /// Records the channel's current version, adding the channel entry if it was not there.
    /// </summary>
    public void ReadPrivateChat(string channelId)
    {
        SeenPrivateChatVersions[channelId] = PrivateChat[channelId].Version;
    }

    #endregion
    
    #region chat filter

    public string ChatBadWords
    {
        get
        {
            return PlayerPrefs.GetString(KEY_CHAT_BAD_WORDS, string.Empty);
        }
        private set
        {
            PlayerPrefs.SetString(KEY_CHAT_BAD_WORDS, value);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region game gate properties

    public string ServerEnv { get; private set; }

    public string ServerMaintainInfo { get; private set; }

    public int ServerTimeZoneShiftSeconds { get; private set; }

    public string GameServerIP { get; private set; }

    public ushort GameServerPort { get; private set; }

    public string ChatServerIP { get; private set; }

    public ushort ChatServerPort { get; private set; }

    /// <summary>
    /// Always true in this code.
    /// </summary>
    public bool IsNativePayment { get { return true; } }

    public string VerifyPurchaseURL { get; private set; }

    public string NewsURL { get; private set; }

	public string PurchaseInfoURL { get; private set; }

    public string NewVersionURL { get; private set; }

    public string MaintainInfo { get; private set; }

    public string FanpageURL { get; private set; }

    public string DownloadAssetsURL { get; private set; }

    public bool IsBanIAP { get; private set; }

    #endregion

    #region options

    /// <summary>
    /// Stored as 1 or 0 and read as true for any positive value; the default is off.
    /// </summary>
    public bool SelectShowHeroBusy
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_SELECT_SHOW_HERO_BUSY, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(KEY_SELECT_SHOW_HERO_BUSY, !value ? 0 : 1);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Read straight from PlayerPrefs on every access. When nothing is stored, the config id cast
    /// from 0 is used.
    /// </summary>
    public CaldaRenSettings.ConfigId SelectedServer
    {
        get
        {
            return (CaldaRenSettings.ConfigId)PlayerPrefs.GetInt(KEY_SERVER, 0);                
        }
        set
        {
            PlayerPrefs.SetInt(KEY_SERVER, (int)value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// -1 means no language has been saved yet; GetLanguageByPhoneSettings is what fills it from
    /// the device locale.
    /// </summary>
    public int SelectedLanguage
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_LANGUAGE, -1);
        }
        set
        {
            PlayerPrefs.SetInt(KEY_LANGUAGE, value);
            PlayerPrefs.Save();
        }
    }

    public CaldaRenSettings.UILanguage SelectedLanguageId
    {
        get
        {
            return (CaldaRenSettings.UILanguage)SelectedLanguage;
        }
    }

    /// <summary>
    /// Converts the UI language into the numeric code sent at login. VN gives 1, TW gives 4, and
    /// every other value, including the unset -1, gives 2.
    /// </summary>
    public int GetSelectedLanguageLogin()
    {
        switch (SelectedLanguageId)
        {
            case CaldaRenSettings.UILanguage.VN:
                return 1;
            case CaldaRenSettings.UILanguage.TW:
                return 4;
            default: // EN
                return 2;
        }
    }

    public CaldaRenSettings.ServerConfig ServerConfigInfo { get; private set; }

    public string LanguageName { get; private set; }
	#endregion
			
	/// <summary>
	/// lưu thông tin attack đã deploy để khi play game lại có thể attack lại.
	/// </summary>
	public ArmyForceParams GetLocalAttackInfo(int mapId, int numBases)
	{
		// One empty slot per base, keyed 0 to numBases-1, is always returned, even when nothing
		// can be restored.
		var forcesData = new ArmyForceParams();
		for (int i = 0; i < numBases; i++)
		{
			var p = new PackTroopParams(7);
			forcesData.Dictionary.Add(i, p);
		}

		// Before the tutorial is finished, no saved setup is applied.
		if (!ClientModel.IsTutorialFinished)
		{
			return forcesData;
		}

		// verify local user
		var localUserId = PlayerPrefs.GetString(KEY_LOCAL_USER);
		// The saved setup is restored only for the user id that last wrote KEY_LOCAL_USER. Several
		// save methods below rewrite that key, so saving anything for a new user makes the old
		// setup unusable.
		if (ClientModel.IndexModel.UserId == localUserId)
		{
			// get data for user
			var jsonString = PlayerPrefs.GetString(KEY_LOCAL_ATTACK_DATA);
			var localAttackInfo = JsonUtility.FromJson<LocalAttackInfo>(jsonString);
			if (localAttackInfo != null)
			{
				localAttackInfo.Setup();
				// Deployments are debited from a copy of the soldier pack, so the counts in the
				// model are not changed. Slots processed earlier take soldiers before later slots.
				var cloneSoldiers = ClientModel.GameModel.SoldiersPack.Clone<SyncArrayPrimive<long>>();

				/// check forces valid
				var map = MapInfo.mapInfo[mapId];
				foreach(var kv in forcesData.Dictionary)
				{
					if (localAttackInfo.ForcesData.ContainsKey(kv.Key))
					{
						var attackInfo = localAttackInfo.ForcesData[kv.Key];
						HeroModel h = attackInfo.HeroId > 0 ? ClientModel.GetHero(attackInfo.HeroId) : null;
						// A saved slot is restored only when the hero still exists and still has
						// the saved tactic; otherwise the slot stays empty.
						if (h != null && attackInfo.TaticsId > 0 && h.HasTactics(attackInfo.TaticsId))
						{
							var p = kv.Value;
							p.HeroId = attackInfo.HeroId;
							p.ChienPhapId = attackInfo.TaticsId;
							var soldierId = attackInfo.SoldierId;

							var terrain = TerrainInfo.mapInfo[map.Terrains[kv.Key]];
							var soldierValid = false;
							for (int i = 0; i < terrain.CanDeploySoldiers.Length; i++)
							{
								if (terrain.CanDeploySoldiers[i] == soldierId)
								{
									soldierValid = true;
									break;
								}
							}
							// When the saved soldier type cannot be deployed on this base's
							// terrain, the terrain's bonus soldier is used, or its first
							// deployable soldier if it has no bonus soldier.
							if (!soldierValid)
							{
								soldierId = terrain.BonusSoldier != 0 ? terrain.BonusSoldier : terrain.CanDeploySoldiers[0];
							}

							var soldierInfo = SoldierInfo.mapInfo[soldierId];
							var totalSolider = h.Soliders;
							// The saved count is capped by how many units the hero can lead, then
							// by what is left in the pack. For example, 1000 hero soldiers with a
							// unit size of 10 allows 100. A saved 120 becomes 100, and if only 60
							// remain in the pack, the slot gets 60 and the pack copy drops to 0.
							var deployNum = Mathf.Min(attackInfo.DeployNum, totalSolider / soldierInfo.Unit);
							var nSoliders = cloneSoldiers[soldierId];
							if (nSoliders >= deployNum)
							{
								cloneSoldiers[soldierId] = (nSoliders - deployNum);
							}
							else
							{
								deployNum = (int)nSoliders;
								cloneSoldiers[soldierId] = 0;
							}

							p.SoldierId = soldierId;
							p.DeployedNumber = deployNum;
						}
					}
				}

				// Recomputes DeployedNumber from a fresh copy of the pack for every slot it
				// processes, so the restored slots end at full hero capacity rather than the saved
				// counts.
				FillFullPossibleSoldiers(forcesData);
			}
		}

		return forcesData;
	}

    /// <summary>
    /// For each slot with a hero that exists, a tactic and a soldier type, sets the deployed count
    /// to the hero's full capacity (soldiers divided by unit size). When the pack copy runs short,
    /// it uses whatever is left. Slots are filled in dictionary order from one shared copy of the
    /// pack.
    /// </summary>
    public void FillFullPossibleSoldiers(ArmyForceParams forcesData)
    {
        SyncArrayPrimive<long> cloneSoldiers = ClientModel.GameModel.SoldiersPack.Clone<SyncArrayPrimive<long>>();
        foreach (var kv in forcesData.Dictionary)
        {
            var p = kv.Value;
            HeroModel h = ClientModel.GetHero(p.HeroId);
            if (h != null && p.ChienPhapId > 0 && p.SoldierId > 0)
            {
                var soldierInfo = SoldierInfo.mapInfo[p.SoldierId];
                var totalSolider = h.Soliders;
                var deployNum = totalSolider / soldierInfo.Unit;
                var nSoliders = cloneSoldiers[p.SoldierId];
                if (nSoliders >= deployNum)
                {
                    cloneSoldiers[p.SoldierId] = (nSoliders - deployNum);
                }
                else
                {
                    deployNum = (int) nSoliders;
                    cloneSoldiers[p.SoldierId] = 0;
                }
                p.DeployedNumber = deployNum;
            }
        }
    }

	// Lưu data để play lại với Solider đã chọn
	public void SaveLocalAttackInfo(ArmyForceParams forcesData)
	{
        LocalAttackInfo local = new LocalAttackInfo();
        local.UserId = ClientModel.IndexModel.UserId;
        local.ForcesId = new List<int>();
        local.ForcesInfo = new List<AttackForceInfo>();
        // ForcesId and ForcesInfo are parallel lists at matching indices, because JsonUtility does
        // not serialize Dictionary fields. The loaded object's Setup is then used before
        // ForcesData is read back.
        var localAttackInfo = local;
	    AttackForceInfo attackForceInfo;
        foreach (var kv in forcesData.Dictionary)
        {
            var p = kv.Value;
            
			AttackForceInfo att = new AttackForceInfo();
			att.HeroId = p.HeroId;
			att.TaticsId = p.ChienPhapId;
			att.SoldierId = p.SoldierId;
			att.DeployNum = p.DeployedNumber;
			attackForceInfo = att;
            localAttackInfo.ForcesId.Add(kv.Key);
            localAttackInfo.ForcesInfo.Add(attackForceInfo);
        }

        // The setup is saved together with the current user id, which GetLocalAttackInfo checks
        // before using it.
        PlayerPrefs.SetString(KEY_LOCAL_USER, ClientModel.IndexModel.UserId);
        PlayerPrefs.SetString(KEY_LOCAL_ATTACK_DATA, JsonUtility.ToJson(localAttackInfo));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns -1 when quest hints are off, 0 when the stored data belongs to another user, and
	/// otherwise the saved main quest id (0 if none).
	/// </summary>
	public int GetLocalMainQuest()
	{
		if (!IsShowQuestSuggestion()) {
			return -1;
		}

		var localUserId = PlayerPrefs.GetString(KEY_LOCAL_USER);
		if (ClientModel.IndexModel.UserId != localUserId) {
			return 0;
		}

		return PlayerPrefs.GetInt(KEY_MAIN_QUEST, 0);
	}


	public void SaveLocalMainQuest(int mainQuestId)
	{
        PlayerPrefs.SetString(KEY_LOCAL_USER, ClientModel.IndexModel.UserId);
        PlayerPrefs.SetInt(KEY_MAIN_QUEST, mainQuestId);
		PlayerPrefs.Save();
	}

    public void SetShowQuestSuggestion(bool show)
    {
        PlayerPrefs.SetString(KEY_LOCAL_USER, ClientModel.IndexModel.UserId);
        PlayerPrefs.SetInt(KEY_SUGGEST_QUEST, show ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// For a user other than the last saved one, hints are shown by default; for the same user, the
    /// stored flag is used, defaulting to on.
    /// </summary>
    public bool IsShowQuestSuggestion()
    {
        var localUserId = PlayerPrefs.GetString(KEY_LOCAL_USER);
        if (ClientModel.IndexModel.UserId != localUserId)
        {
            return true;
        }
        return PlayerPrefs.GetInt(KEY_SUGGEST_QUEST, 1) > 0;
    }
    #region News
    /// <summary>
    /// The latest id starts equal to the read id, so no news is flagged until UpdateLatestNewsId
    /// finds a different one.
    /// </summary>
    void LoadReadNews()
	{
		m_readNewsId = PlayerPrefs.GetInt(KEY_READ_NEWS, 0);
		m_LatestNewsId = m_readNewsId;
	}

	void SaveReadNews()
	{
		PlayerPrefs.SetInt(KEY_READ_NEWS, m_readNewsId);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sorts the news keys numerically in descending order and takes the first, which is the
	/// highest id. Keys "3", "12" and "7" give 12, where a string sort would give 7. An empty
	/// NewsData throws on index 0, and a non-numeric key throws in int.Parse.
	/// </summary>
	void UpdateLatestNewsId()
	{
		var newsKeys = new List<string>(NewsData.Keys);
		newsKeys.Sort(delegate (string x, string y) {
			var x_id = int.Parse(x);
			var y_id = int.Parse(y);
			return y_id.CompareTo(x_id);
		});
		m_LatestNewsId = int.Parse(newsKeys[0]);
	}
	#endregion
	
	/// <summary>
	/// Flags news whenever the ids differ, not only when the latest id is higher.
	/// </summary>
	public bool IsNotifyNews()
	{
		return m_readNewsId != m_LatestNewsId;
	}

	/// <summary>
	/// PlayerPrefs is written only when the read id actually changes.
	/// </summary>
	public void ReadNews()
	{
		int oldReadNewsId = m_readNewsId;
		m_readNewsId = m_LatestNewsId;

		if (oldReadNewsId != m_readNewsId)
		{
			PlayerPrefs.SetInt(KEY_READ_NEWS, m_readNewsId);
			PlayerPrefs.Save();
		}
	}

	public bool IsNewsLoaded{get; private set;}

	/// <summary>
	/// Setting both options to true goes through their setters, so a stored "off" value is
	/// overwritten and saved. The per-action cash confirmations are cleared as well.
	/// </summary>
	public void ClearSettings()
	{
		MusicOn = true;
		SfxOn = true;
		mActionsNeedShowConfirmCash.Clear();
	}

	/// <summary>
	/// An action id that has never been set needs confirmation; only an explicit false turns
	/// confirmation off.
	/// </summary>
	public bool ActionNeedShowConfirmCash(int requestId)
	{
		return !mActionsNeedShowConfirmCash.ContainsKey(requestId) || mActionsNeedShowConfirmCash[requestId];
	}

	public void SetActionNeedShowConfirmCash(int requestId, bool needShow)
	{
		mActionsNeedShowConfirmCash[requestId] = needShow;
	}

	/// <summary>
	/// Resets every gate value to what ServerConfigInfo holds, so ServerConfigInfo must be set
	/// first. The time zone shift is given in hours and converted to seconds, for example 7 becomes
	/// 25200. ClientVersionStatus is set to -1.
	/// </summary>
	public void ResetGateConfigs()
	{
        NewVersionURL = string.Empty;
        MaintainInfo = string.Empty;

        ServerEnv = "live";
        GameServerIP = ServerConfigInfo.GameIP;
        GameServerPort = ServerConfigInfo.GamePort;
        ChatServerIP = ServerConfigInfo.ChatIP;
        ChatServerPort = ServerConfigInfo.ChatPort;
        ServerTimeZoneShiftSeconds = ServerConfigInfo.TimeZoneShift * 3600;
        VerifyPurchaseURL = ServerConfigInfo.VerifyPurchaseURL;
		PurchaseInfoURL = ServerConfigInfo.PurchaseInfoURL;
        NewsURL = ServerConfigInfo.NewsURL;
        NewVersionURL = string.Empty;
        MaintainInfo = string.Empty;
        FanpageURL = ServerConfigInfo.FanfageURL;
        ChatFilterURL = ServerConfigInfo.ChatFilterURL;

        ClientVersionStatus = -1;
	}

    public enum GameState
    {
        Init,
        Patching,
        Login,
        Home,
        Castle,
        ListHero,
        Inventory,
        Fighting,
        Management,
        Guild,
        Activity,
        GuildWar,
        ThanhDamWar,
        Arena,
        CoLoaWar,
        CoLoaCastle
    }

    #region top bar nofitications

    /// <summary>
    /// Returns the notification that should be shown now, or null if the queue is empty. When the
    /// head has run for a full cycle (Progress at 1 or more), it is either removed, if its Count is
    /// used up, or told to show its end. The method then recurses, and it returns only once the
    /// head has Progress below 1. A head that is not yet showing is started before it is returned.
    /// </summary>
    public TopBarNotificationData PopTopBarNotification()
    {
        TopBarNotificationData data = null;

        if (mListTopBarNotifications.Count > 0)
        {
            data = mListTopBarNotifications[0];

            if (data.Progress >= 1)  // 1s
            {
                if (data.Count <= 0)
                {
                    mListTopBarNotifications.RemoveAt(0);
                    return PopTopBarNotification();
                }
                else
                {
                    // đếm ngược 1 lần
                    data.ShowEnd();
                    return PopTopBarNotification();
                }
            }

            if (!data.IsShowing)
            {
                data.PopShow();                
            }
        }

        return data;
    }

    /// <summary>
    /// Inserts a notification and trims the queue. The first entry with Count above 0 is treated as
    /// the current event. With color 0, the new entry goes at that event's position and ends it
    /// when one exists. With another color, the position moves forward past entries whose Color is
    /// not above the new one, and the current event is ended only when it is showing and has a
    /// higher Color. Ending the current event moves the insertion point one place further.
    /// </summary>
    public void PushNotification(string message, int color, int count)
    {
        var data = new TopBarNotificationData(message, color, count, true);
        var index = 0;
        TopBarNotificationData currentEvent = null;
        if (mListTopBarNotifications.Count > 0)
        {
            for (int i = 0; i < mListTopBarNotifications.Count; i++)
            {
                var noti = mListTopBarNotifications[i];
                if (noti.Count > 0)
                {
                    currentEvent = noti;
                    index = i;
                    break;
                }
            }
        }

        var canEnd = false;
        if (color == 0)
        {
            canEnd = currentEvent != null;
        }
        else
        {
            for (; index < mListTopBarNotifications.Count; index++)
            {
                var noti = mListTopBarNotifications[index];
                if (noti.Color > data.Color)
                {
                    break;
                }
            }
            canEnd = currentEvent != null && currentEvent.IsShowing && currentEvent.Color > data.Color;
        }
        
        if (canEnd)
        {
            currentEvent.EndNext();
            index++;
        }

        // sửa về thứ tự publish
        if (index < mListTopBarNotifications.Count)
        {
            mListTopBarNotifications.Insert(index, data);
        }
        else
        {
            mListTopBarNotifications.Add(data);
        }

        // When the queue is over MAX_NOTIFICATIONS, the oldest entries by TimeAdd are removed
        // first. The current event is never removed, so the queue can stay over the limit if only
        // that event is left to drop.
        if (mListTopBarNotifications.Count > MAX_NOTIFICATIONS)
        {
            var temp = new List<TopBarNotificationData>(mListTopBarNotifications);
            temp.Sort(delegate(TopBarNotificationData x, TopBarNotificationData y)
            {
                return x.TimeAdd.CompareTo(y.TimeAdd);
            });
            for (int i = 0; mListTopBarNotifications.Count > MAX_NOTIFICATIONS && i < temp.Count; i++)
            {
                var noti = temp[i];
                if (noti != currentEvent)
                {
                    mListTopBarNotifications.Remove(noti);
                }
            }
        }
    }

    #endregion

    #region Sound

    public void PlaySoundHome()
    {
        PlaySoundScene(homeSound);
    }
    public void PlaySoundBattle()
    {
        PlaySoundScene(battleSound);
    }
    public void PlaySoundCastle()
    {        
        PlaySoundScene(castleSound);
    }

    public void PlaySoundCampaign()
    {
        PlaySoundScene(campaignSound);
    }

    public void FadeOutSound()
    {
        StartCoroutine(_FadeOutSound());
    }

    /// <summary>
    /// Castle effects play on the music AudioSource as one-shots, at full volume, and only when
    /// sound effects are on.
    /// </summary>
    public void PlayCastleSfx(AudioClip clip)
    {
        if (SfxOn)
        {
            audioPlayer.volume = 1f;
            audioPlayer.PlayOneShot(clip);
        }
    }

	/// <summary>
	/// Turning effects on again reschedules every effect channel, using the same random timing as a
	/// scene start; turning them off stops the effect sources at once.
	/// </summary>
	public void ToggleSfx(bool on)
	{
		SfxOn = on;
		if (!SfxOn)
		{
			StopSfx();
		}
		else if (currentSound != null)
		{
			nextTimeSfx = new List<float>();
			for (int i = 0; i < currentSound.SfxChannels; i++)
			{
				nextTimeSfx.Add(Time.time + Random.Range(currentSound.SfxRangeTimeMin, currentSound.SfxRangeTimeMax) + currentSound.SfxDelayFirstPlay);
			}
		}
	}

	public void ToggleMusic(bool on)
	{
		MusicOn = on;
		if (!MusicOn)
		{
			StopMusic();
		}
		else if (currentSound != null)
		{
			// Turning music on schedules the theme after the scene's first-play delay rather than
			// playing it immediately.
			nextTimeTheme = Time.time + currentSound.DelayFirstPlay;
		}
	}

	/// <summary>
	/// Clearing currentSound while ending the loop makes the next SetupSoundScene call, made when
	/// SoundUpdate exits, return without starting a new loop.
	/// </summary>
	public void StopAllSound()
	{
		StopMusic();
		StopSfx();
		playingSound = false;
		currentSound = null;
	}

	public void StopMusic()
	{
		audioPlayer.Stop();
	}

	public void StopSfx()
	{
		for (int i = 0; i < audioSfxPlayers.Count; i++)
		{
			audioSfxPlayers[i].Stop();
		}
	}

    #endregion
    #region Audio

    /// <summary>
    /// When no loop is running, it starts one directly. When a loop is running, it only sets
    /// playingSound to false, so that loop exits on its next frame and calls SetupSoundScene with
    /// the new config. Passing the config that is already current does nothing.
    /// </summary>
    void PlaySoundScene(SoundSceneConfig config)
    {
        if (currentSound != config)
        {
            currentSound = config;
            if (!playingSound)
            {
                SetupSoundScene();
            }
            else
            {
            	playingSound = false;
            }
		}
    }

    void SetupSoundScene()
    {
        if (currentSound == null)
        {
            return;
        }
		// Each effect channel gets its own first play time, a random gap plus SfxDelayFirstPlay,
		// so the channels do not start together.
		nextTimeTheme = Time.time + currentSound.DelayFirstPlay;

		nextTimeSfx = new List<float>();
		for (int i = 0; i < currentSound.SfxChannels; i++)
		{
			nextTimeSfx.Add(Time.time + Random.Range(currentSound.SfxRangeTimeMin, currentSound.SfxRangeTimeMax) + currentSound.SfxDelayFirstPlay);
		}

        StartCoroutine(SoundUpdate());
    }

    /// <summary>
    /// Waits for any fade-out to finish before it counts as playing, then runs once per frame until
    /// playingSound is cleared. The theme is replayed after its length plus a random pause. For
    /// example, a 120 s clip with a pause range of 5 to 10 s repeats 125 to 130 s after it starts.
    /// </summary>
    IEnumerator SoundUpdate()
    {
        while (fadingOut)
        {
            yield return null;
        }

		playingSound = true;

		while (playingSound)
		{
			if (!fadingOut)
			{
				if (currentSound.ThemeMusic != null && Time.time > nextTimeTheme)
				{
					audioPlayer.clip = currentSound.ThemeMusic;
					audioPlayer.loop = false;
					audioPlayer.volume = 1f;
					// The timer advances even when music is off, so turning music back on does not
					// cause an immediate replay; ToggleMusic sets its own start time.
					if (MusicOn)
					{
						audioPlayer.Play();
					}
					nextTimeTheme = Time.time + currentSound.ThemeMusic.length + Random.Range(currentSound.DelayNextPlayMin, currentSound.DelayNextPlayMax);
				}

				for (int i = 0; i < currentSound.SfxChannels; i++)
				{
					if (Time.time > nextTimeSfx[i])
					{
						var index = Random.Range(0, currentSound.Sfx.Count);
						// Volume is set back to 1 before each play because a fade-out leaves the
						// sources at 0.
						audioSfxPlayers[i].volume = 1f;

						if (SfxOn)
						{
							audioSfxPlayers[i].PlayOneShot(currentSound.Sfx[index]);
						}

						nextTimeSfx[i] = Time.time + currentSound.Sfx[index].length + Random.Range(currentSound.SfxRangeTimeMin, currentSound.SfxRangeTimeMax);
					}
				}
			}
			yield return null;
		}

        SetupSoundScene();
    }

    /// <summary>
    /// Lowers the music and every effect source linearly from 1 to 0 over 0.25 s, then stops them
    /// all. At t0 = 0.1 s, f is 0.4 and the volume is 0.6. While fadingOut is true, SoundUpdate
    /// plays nothing and a new loop waits to start.
    /// </summary>
    IEnumerator _FadeOutSound()
    {
        fadingOut = true;

        var t = 0.25f;
        // The loop ends after the frame in which f reaches 1, so that frame has already set the
        // volume to 0 before the sources are stopped.
        for (float t0 = 0, f = 0; f < 1; t0 += Time.deltaTime)
        {
            f = Mathf.Clamp01(t0 / t);
            audioPlayer.volume = 1 - f;
            for (int i = 0; i < audioSfxPlayers.Count; i++)
            {
                audioSfxPlayers[i].volume = 1 - f;
            }

            yield return null;
        }

        audioPlayer.Stop();
        for (int i = 0; i < audioSfxPlayers.Count; i++)
        {
            audioSfxPlayers[i].Stop();
        }
        fadingOut = false;
    }

    #endregion
}
