using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Swaps this Image's sprite to match the current language, on Start and again on every
/// LanguageChanged event.
/// </summary>
public class ImageLocalizer : MonoBehaviour {
    [SerializeField]
    private Sprite _spriteEnglish;
    [FormerlySerializedAs("_spriteChineseTrad")]
    [SerializeField]
    private Sprite _spriteChineseHK;
    [FormerlySerializedAs("_spriteChineseSimple")]
    [SerializeField]
    private Sprite _spriteChineseTW;
    [SerializeField]
    private Sprite _spriteKorean;
    [SerializeField]
    private Sprite _spriteJapanese;
    [SerializeField]
    private Sprite _spriteSimpleChinese;

    // Private
    Image _image;

	private void Awake () {
        _image = GetComponent<Image>();
    }

    private void Start () {
        Localize();
        Localizer.LanguageChanged += OnLanguageChanged;
    }

    /// <summary>
    /// LanguageChanged is static, so without unsubscribing it would keep calling Localize on a
    /// destroyed component.
    /// </summary>
    private void OnDestroy () {
        Localizer.LanguageChanged -= OnLanguageChanged;
    }

    public void Localize () {
        // Only the first two characters of the language id are compared, after a leading "zh-"
        // is dropped, so the id must be at least two characters long. An id with no matching
        // case leaves the current sprite in place.
        switch (Localizer.CurrentLanguageId.Replace("zh-", "").Substring(0, 2)) {
            case "en": _image.sprite = _spriteEnglish; break;
            case "HK": _image.sprite = _spriteChineseHK; break;
            case "TW": _image.sprite = _spriteChineseTW; break;
            case "ko": _image.sprite = _spriteKorean; break;
            case "ja": _image.sprite = _spriteJapanese; break;
            case "CH": _image.sprite = _spriteSimpleChinese; break;
        }

        // Resizes the RectTransform to the chosen sprite's pixel size, because the sprites may
        // differ in size.
        _image.SetNativeSize();
    }

    private void OnLanguageChanged (string language) {
        Localize();
    }
}
