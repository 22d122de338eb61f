/*
 * Each test sets a language, then checks the values that Localizer's static methods return for
 * tags, files and the first language, along with the event and the saved preference that a switch
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// Localizer is static: the tests run one at a time, and each sets the language it needs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Localizer's jobs and the rules they rest on, with en-US from src and ja-JP from tests.</summary>
public class LocalizerTests {
    [Fact]
    public void LocalizesATag() {
        Localizer.SetLanguage("en-US");
        Assert.Equal("Welcome", Localizer.Localize("[TITLE]"));
        Assert.Equal("Score: 42", Localizer.Localize("[SCORE]", 42));
    }

    [Fact]
    public void SwitchesLanguage() {
        Localizer.SetLanguage("en-US");
        var changes = new List<string>();
        // The delegate is kept in a variable so that the same instance is removed in finally; a
        // listener left attached would see the language switches of later tests.
        Action<string> listener = changes.Add;
        Localizer.LanguageChanged += listener;
        try {
            Localizer.SetLanguage("ja-JP");
            Assert.Equal("ようこそ", Localizer.Localize("[TITLE]"));
            // Switching also saves the id under LanguagePrefKey.
            Assert.Equal("ja-JP", PlayerPrefs.GetString(Localizer.LanguagePrefKey));
            // No event for the same id, nor when it isn't asked for.
            Localizer.SetLanguage("ja-JP");
            Localizer.SetLanguage("en-US", false);
        } finally {
            Localizer.LanguageChanged -= listener;
        }
        // Only the switch from en-US to ja-JP raised the event.
        Assert.Equal(new[] { "ja-JP" }, changes);
    }

    [Fact]
    public void FirstLanguageIsTheSavedOneElseTheSystemLanguage() {
        var culture = CultureInfo.CurrentUICulture;
        try {
            // A saved id wins over the system language.
            PlayerPrefs.SetString(Localizer.LanguagePrefKey, "ko-KR");
            Assert.Equal("ko-KR", Localizer.GetDefaultLanguageId());
            PlayerPrefs.DeleteKey(Localizer.LanguagePrefKey);
            // With es-MX, systemLanguage takes "Spanish" from the English name "Spanish (Mexico)",
            // and the expected id is es-ES, not es-MX.
            CultureInfo.CurrentUICulture = new CultureInfo("es-MX");
            Assert.Equal("es-ES", Localizer.GetDefaultLanguageId());
            // German is not in SystemLanguage, so it maps to Unknown and en-US is expected.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("en-US", Localizer.GetDefaultLanguageId());
        } finally {
            // The culture is process-wide for this thread, so it is put back even when an assert
            // fails.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LocalizesAFile() {
        Localizer.SetLanguage("en-US");
        Assert.StartsWith("Help\n", Localizer.LocalizeFile("[HELP]"));
    }

    [Fact]
    public void MissingTagsGiveEmptyAndUnbracketedTagsAreLookedUpUnchanged() {
        Localizer.SetLanguage("en-US");
        // A tag that is missing gives "", and so does a null tag; "TITLE" without brackets gives
        // the same text as "[TITLE]".
        Assert.Equal("", Localizer.Localize("[MISSING]"));
        Assert.Equal("", Localizer.Localize(null));
        Assert.Equal("Welcome", Localizer.Localize("TITLE"));
    }

    [Fact]
    public void MissingFilesEmptyTheTableOrGiveBackTheFileTag() {
        Localizer.SetLanguage("ja-JP");
        // ja-JP has no HELP file, so the tag itself comes back.
        Assert.Equal("[HELP]", Localizer.LocalizeFile("[HELP]"));
        // xx-XX has no language file, so the table is empty and every tag gives "".
        Localizer.SetLanguage("xx-XX");
        Assert.Equal("", Localizer.Localize("[TITLE]"));
    }

    [Fact]
    public void LanguageFileLinesFollowTheFormat() {
        Localizer.SetLanguage("ja-JP");
        // A "// " line is not read as a tag.
        Assert.False(Localizer.HasTag("[// COMMENT]"));
        Assert.Equal("ようこそ", Localizer.Localize("[TITLE]"));
        Assert.Equal("得点 7", Localizer.Localize("[SCORE]", 7));
        Assert.Equal("one\ntwo", Localizer.Localize("[LINES]"));
    }
}
