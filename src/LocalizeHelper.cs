/*
 * Builds localized resource paths. VN keeps the base path, and any other language adds its enum
 * name as a folder prefix and, for UI and maps, as a suffix. The one-argument overloads use
 * GameFlow.Instance.SelectedLanguageId.
 */
using UnityEngine;

public static class LocalizeHelper {
	public static string GetExcelPath (string fileName) {
		CaldaRenSettings.UILanguage selLanguage = GameFlow.Instance.SelectedLanguageId;
		return GetExcelPath(fileName,selLanguage );
	}
	public static string GetExcelPath (string fileName, CaldaRenSettings.UILanguage language) {
		string subPath = (CaldaRenSettings.UILanguage.VN == language) ?  string.Empty : language.ToString() + "/";
		return string.Format("{0}Excels/{1}",subPath,fileName);
	}
	public static string GetUIPath (string path) {

		CaldaRenSettings.UILanguage selLanguage = GameFlow.Instance.SelectedLanguageId;
		return GetUIPath (path, selLanguage);
	}
	public static string GetUIPath (string path, CaldaRenSettings.UILanguage language) {
		// For a language named X, the UI path Panels/Shop becomes X/Panels/Shop_X.
		return (CaldaRenSettings.UILanguage.VN == language)? path : language.ToString() + "/" + path  + "_" + language.ToString();
	}


	public static string GetBattleMapPath (int mapId) {

		CaldaRenSettings.UILanguage selLanguage = GameFlow.Instance.SelectedLanguageId;
		return GetBattleMap (mapId, selLanguage);
	}
	public static string GetBattleMap (int mapId, CaldaRenSettings.UILanguage language) {
		// Map 5 gives Maps/5 for VN and X/Maps/5_X otherwise; Excel paths take only the prefix.
		return string.Format ("{0}Maps/{1}{2}",
			(CaldaRenSettings.UILanguage.VN == language)? string.Empty : language.ToString() + "/",
			mapId, (CaldaRenSettings.UILanguage.VN == language)? string.Empty: "_" + language.ToString());
	}
}
