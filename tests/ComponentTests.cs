/*
 * Each test builds GameObjects with a Graphic and a localizer or mesh component, sends Start,
 * OnValidate or OnDestroy by name as Unity would, then changes the static Localizer language and
 * checks the text, sprite, size or vertex that results. Awake runs inside AddComponent, so fields
 * set afterwards are seen only from Start on. Output captures console writes so that warnings can
 * be asserted.
 */
using System;
using System.IO;
using FenveVia.Temple.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The components' jobs, on stand-in objects that get Awake, Start and OnDestroy as Unity gives them.
/// </summary>
public class ComponentTests {
    /// <summary>What the action writes to the console.</summary>
    internal static string Output(Action action) {
        // Console.Out is restored in finally, so an action that throws does not leave later tests,
        // YouTubeTests among them, writing into this StringWriter.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private static TextLocalizer CreateText<TGraphic>(string tag) where TGraphic : Graphic, new() {
        var gameObject = new GameObject();
        gameObject.AddComponent<TGraphic>();
        var localizer = gameObject.AddComponent<TextLocalizer>();
        // A null tag keeps the component's own value, which the unset-tag test relies on; Start is
        // not sent here, so each caller chooses when the component first localizes.
        localizer.Tag = tag ?? localizer.Tag;
        return localizer;
    }

    private static Image CreateImage(Sprite english, Sprite japanese) {
        var gameObject = new GameObject();
        var image = gameObject.AddComponent<Image>();
        var localizer = gameObject.AddComponent<ImageLocalizer>();
        // Only the English and Japanese slots are filled, and both before Start, as a loaded scene
        // would have them; every other language slot stays null.
        localizer.SetSerializedField("_spriteEnglish", english);
        localizer.SetSerializedField("_spriteJapanese", japanese);
        gameObject.SendMessage("Start");
        return image;
    }

    [Fact]
    public void TextLocalizerFillsItsTextAndFollowsTheLanguage() {
        // Localizer is static and shared by all tests, so the language is set before the
        // components are made.
        Localizer.SetLanguage("en-US");
        var text = CreateText<Text>("[TITLE]");
        var tmpText = CreateText<TMP_Text>("[TITLE]");
        text.gameObject.SendMessage("Start");
        tmpText.gameObject.SendMessage("Start");
        Assert.Equal("Welcome", tmpText.GetComponent<TMP_Text>().text);
        // Start is not sent again: the text must change on SetLanguage alone.
        Localizer.SetLanguage("ja-JP");
        Assert.Equal("ようこそ", text.GetComponent<Text>().text);
    }

    [Fact]
    public void ImageLocalizerShowsTheLanguagesSpriteAtItsSizeAndKeepsItForAnUnlistedOne() {
        Localizer.SetLanguage("en-US");
        var english = new Sprite("English", 30, 20);
        var japanese = new Sprite("Japanese", 40, 40);
        var image = CreateImage(english, japanese);
        Assert.Same(english, image.sprite);
        Localizer.SetLanguage("ja-JP");
        Assert.Same(japanese, image.sprite);
        // The size is the Japanese sprite's pixel size, 40 by 40, not the English 30 by 20.
        Assert.Equal(new Vector2(40, 40), image.size);
        // German has no sprite slot, so the Japanese sprite stays.
        Localizer.SetLanguage("de-DE");
        Assert.Same(japanese, image.sprite);
        // This slot is filled after Start, yet the next switch to zh-HK still uses it, so the slot
        // is read when the language changes.
        image.GetComponent<ImageLocalizer>().SetSerializedField("_spriteChineseHK", english);
        Localizer.SetLanguage("zh-HK");
        Assert.Same(english, image.sprite);
    }

    [Fact]
    public void PositionOffsetAsUV1WritesEachPositionLessTheOffset() {
        var effect = new GameObject().AddComponent<PositionOffsetAsUV1>();
        effect.SetSerializedField("_offset", new Vector2(20, 10));
        var mesh = new VertexHelper();
        mesh.AddVert(new UIVertex { position = new Vector2(100, 50) });
        effect.ModifyMesh(mesh);
        var vertex = new UIVertex();
        mesh.PopulateUIVertex(ref vertex, 0);
        // Each position less the offset: (100, 50) − (20, 10) = (80, 40).
        Assert.Equal(new Vector2(80, 40), vertex.uv1);
    }

    [Fact]
    public void AnUnsetTagLeavesTheTextAndWarnsAndOnValidateWrapsOnlyABareTag() {
        var unset = CreateText<Text>(null);
        unset.GetComponent<Text>().text = "Old";
        // The warning carries the text already shown, "Old", and that text is left as it was.
        Assert.Contains("Warning: Old object", Output(() => unset.gameObject.SendMessage("Start")));
        Assert.Equal("Old", unset.GetComponent<Text>().text);
        var bare = CreateText<Text>("SCORE");
        var wrapped = CreateText<Text>("[SCORE]");
        // A bare "SCORE" gets wrapped in brackets, while "[SCORE]" is not wrapped a second time.
        bare.gameObject.SendMessage("OnValidate");
        wrapped.gameObject.SendMessage("OnValidate");
        Assert.Equal("[SCORE]", bare.Tag);
        Assert.Equal("[SCORE]", wrapped.Tag);
    }

    [Fact]
    public void LocalizeFormatsItsArguments() {
        Localizer.SetLanguage("en-US");
        var localizer = CreateText<TMP_Text>("[SCORE]");
        // Localize works without Start and fills the en-US [SCORE] entry with 42.
        localizer.Localize(42);
        Assert.Equal("Score: 42", localizer.GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void DestroyedComponentsNoLongerFollowTheLanguage() {
        Localizer.SetLanguage("en-US");
        var text = CreateText<Text>("[TITLE]");
        text.gameObject.SendMessage("Start");
        var english = new Sprite("English", 30, 20);
        var image = CreateImage(english, new Sprite("Japanese", 40, 40));
        // Destroy sends OnDestroy to every component; afterwards the switch to ja-JP must leave
        // both the English text and the English sprite.
        GameObject.Destroy(text.gameObject);
        GameObject.Destroy(image.gameObject);
        Localizer.SetLanguage("ja-JP");
        Assert.Equal("Welcome", text.GetComponent<Text>().text);
        Assert.Same(english, image.sprite);
    }
}
