/*
 * Keeps one static table of strings, read from the text asset "Languages/<language id>" in
 * Resources. The table sets itself up on first use from the saved language preference, or from the
 * system language if none is saved. Callers pass tags in brackets, such as "[TITLE]", and the
 * brackets are stripped before lookup. SetLanguage saves the id, rebuilds the table and raises
 * LanguageChanged, which localizer components use to refresh themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Localizer : ScriptableObject {
    public const string LanguagePrefKey = "Language";

    /// <summary>
    /// Keys are tags without brackets, and values are strings of the current language only.
    /// </summary>
    private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
    /// <summary>
    /// This value matters only as the "previous" id on the first SetLanguage: if that first id is
    /// also "en-GB", no LanguageChanged event fires.
    /// </summary>
    private static string      _currentLanguageId = "en-GB";
    private static bool        _initialized       = false;

    public static event Action<string> LanguageChanged;

    public static string CurrentLanguageId {
        get {
            // Reading the id loads a language first, so it never returns the field's initial
            // value.
            if( !_initialized ) {
                SetLanguage( GetDefaultLanguageId() );
            }
            return _currentLanguageId;
        }
    }

    #region static public queries / functions

    static public string Localize( string tag ) {
        if (string.IsNullOrEmpty(tag)) {
            Debug.LogWarning( "Can't localize an empty tag" );
            return string.Empty;
        }
        // A key that is not in the table gives an empty string, not the tag.
        return GetString( GetTag(tag) );
    }

    static public string Localize( string tag, params object[] args ) {
        // A missing key formats an empty string, so the result is empty and the args are ignored.
        return string.Format( Localize( tag ), args );
    }

    static public string LocalizeFile(string fileTag) {
        string tag = GetTag(fileTag);
        // For the id "en-US" and the tag "[CREDITS]", this loads "Languages/en-US.CREDITS". If
        // that asset is missing, the bracketed fileTag is returned.
        TextAsset textAsset = Resources.Load<TextAsset>("Languages/" + _currentLanguageId + "." + tag);
        if (textAsset == null) {
            Debug.LogError("<color=red>Localizer.LocalizeFile(): can't find lcid '"+_currentLanguageId+"."+tag+"'.</color>");
            return fileTag;
        }
        return textAsset.text;
    }

    static public void SetLanguage( string languageId, bool triggerEvent = true) {
        string previousLanguageId = _currentLanguageId;

        _currentLanguageId = languageId;
        // The id is saved before the asset is checked, so a missing asset is still remembered as
        // the chosen language.
        PlayerPrefs.SetString( LanguagePrefKey, languageId );
        PlayerPrefs.Save();

        TextAsset tagsSource = Resources.Load<TextAsset>("Languages/" + _currentLanguageId);
        if (tagsSource == null) {
            Debug.LogError("<color=red>Localizer.SetLanguage(): can't find lcid '" + _currentLanguageId + "'.</color>");
        }
        // A missing asset parses as empty text, which clears the table, so every lookup then
        // returns an empty string.
        string tagsText = tagsSource != null ? tagsSource.text : string.Empty;
        ParseTags(tagsText);

        _initialized = true;

        // Setting the language that is already current reloads the table but notifies nobody.
        if (triggerEvent && _currentLanguageId != previousLanguageId) {
            OnLanguageChanged();
        }
    }

    public static string GetDefaultLanguageId() {
        // A saved choice wins, and SetLanguage always saves one, so the system language is only
        // used until the first language is set.
        if (PlayerPrefs.HasKey(LanguagePrefKey)) {
            return PlayerPrefs.GetString(LanguagePrefKey);
        }
        switch (Application.systemLanguage) {
            case SystemLanguage.English: return "en-US";
            case SystemLanguage.Spanish: return "es-ES";
            case SystemLanguage.Italian: return "it-IT";
            case SystemLanguage.Portuguese: return "pt-BR";
            case SystemLanguage.Turkish: return "tr-TR";

            case SystemLanguage.Russian: return "ru-RU";

            case SystemLanguage.Korean: return "ko-KR";
            case SystemLanguage.Japanese: return "ja-JP";
            // ImageLocalizer drops "zh-" from these ids and matches on "CH" and "HK".
            case SystemLanguage.ChineseSimplified: return "zh-CH";
            case SystemLanguage.ChineseTraditional: return "zh-HK";

            case SystemLanguage.Polish: return "po-PL";
            case SystemLanguage.Arabic: return "ar-SA"; 

            // A system language not listed here falls back to US English.
            default: return "en-US";
        }
    }

    public static bool HasTag (string tag) {
        // The tag must be in brackets here too.
        return Strings.ContainsKey(GetTag(tag));
    }

    #endregion

    static private string GetString( string tag ) {
        if (!Strings.ContainsKey(tag)) {
            return string.Empty;
        }
        return Strings[tag];
    }

    static private string GetTag (string tag) {
        if (!_initialized) {
            SetLanguage(GetDefaultLanguageId());
        }

        // "[TITLE]" becomes "TITLE". A tag without brackets is logged and then looked up as it is.
        if (!tag.StartsWith("[") || !tag.EndsWith("]")) {
            Debug.LogError("<color=red>Localizer: not a tag '"+tag+"'.</color>");
            return tag;
        }
        return tag.Substring(1, tag.Length - 2);
    }

    #region --- private methods ---
    static private void OnLanguageChanged() {
        if (LanguageChanged != null) {
            LanguageChanged(_currentLanguageId);
        }
        
    }

    // example input: 'TEXT|This is a text.\n\nNew lines are supported.'
    static private void ParseTags( string tagsText ) {
        // Clearing first keeps keys from the previous language out of the new table.
        Strings.Clear();

        // split tagsText with lines
        string[] lines = tagsText.Split('\n');
        for( int j = 0; j < lines.Length; j++ ) {
            // Trim makes a line holding only whitespace, such as a lone '\r', count as blank.
            if( lines[j].StartsWith("//") || lines[j].Trim() == string.Empty ) continue;

            // found a tag line - parse it and store in the Strings table
            // first create a key-value pair seperated by '|'
            string[] keyValue = lines[j].Split('|');

            // determine if the split is valid, otherwise there's an error in the Localization file
            if (keyValue.Length < 2) {
                Debug.LogErrorFormat("Invalid tag line '{0}', missing '|' separator!", lines[j]);
                continue;
            }

            string key   = keyValue[0];
            // Only the text between the first and second '|' is kept, so "A|b|c" stores "b". The
            // two characters "\n" in the file become a real line break.
            string value = keyValue[1];

            // The first definition of a key wins, and later duplicates are logged and dropped.
            if (Strings.ContainsKey(key)) {
                Debug.LogErrorFormat("Trying to add tag '{0}', but tag was already added!", key);
                continue;
            }

            // parse the key ( = tag ) and value ( = language specific string ) to formulate new entry
            Strings.Add( key, value.Replace( "\\n", "\n" ) );
        }
    }
    #endregion
}
