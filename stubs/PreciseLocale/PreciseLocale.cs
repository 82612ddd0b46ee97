// Stand-in for the "Precise Locale" plug-in: the device's language and region come from the current .NET culture.
using System.Globalization;

public static class PreciseLocale {
    // Two-letter language code, e.g. "vi" for vi-VN.
    public static string GetLanguage() {
        return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }

    // Region code, e.g. "VN" for vi-VN; empty when the culture names no region ("zh-Hant").
    public static string GetRegion() {
        string name = CultureInfo.CurrentCulture.Name;
        string last = name.Substring(name.LastIndexOf('-') + 1);
        return last.Length == name.Length || last.Length > 3 ? string.Empty : last.ToUpperInvariant();
    }

    // Language and region as the device reports them, e.g. "zh_TW".
    public static string GetLanguageID() {
        return CultureInfo.CurrentCulture.Name.Replace('-', '_');
    }
}
