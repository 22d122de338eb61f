/*
 * Fills a UI Text, or else a TMP_Text, on the same object with the localized string for its
 * bracketed tag. It does this once at Start and again on every LanguageChanged event. The handler
 * is removed again in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextLocalizer : MonoBehaviour {
	Text _text;
	TMP_Text _tmpText;
    [SerializeField]
    private string _tag = "[UNSET]";

    public string Tag {
        get { return _tag; }
        set { _tag = value; }
    }

    private void Awake () {
        // A legacy Text takes precedence, and TMP_Text is looked up only when there is none.
        _text = GetComponent<Text>();
        if (_text == null) {
            _tmpText = GetComponent<TMP_Text>();
        }
    }

    private void OnValidate () {
        // In the editor, "TITLE" is turned into "[TITLE]" so it matches the form Localizer
        // expects.
        if (!_tag.StartsWith("[")) {
            _tag = "[" + _tag;
        }
        if (!_tag.EndsWith("]")) {
            _tag = _tag + "]";
        }
    }

    private void Start () {
        Localize();
        Localizer.LanguageChanged += OnLanguageChanged;
    }

    private void OnDestroy() {
        Localizer.LanguageChanged -= OnLanguageChanged;
    }

    public void Localize () {
        // The default tag skips the lookup, so the text stays as authored.
        if (_tag.Equals("[UNSET]")) {
            if (_text) {
                Debug.LogWarning(_text.text + " object has not set a localisation tag", gameObject);
            } else if (_tmpText) {
                Debug.LogWarning(_tmpText.text + " object has not set a localisation tag", gameObject);
            }
            return;
        }

        if (_text) {
            _text.text = Localizer.Localize(_tag);
        } else if (_tmpText) {
            _tmpText.text = Localizer.Localize(_tag);
        }
    }

    /// <summary>
    /// A language change later calls the overload without arguments, so these args are not applied
    /// again.
    /// </summary>
    public void Localize (params object[] args) {
        if( _text ) {
            _text.text = Localizer.Localize(_tag, args);
        } else if (_tmpText) {
            _tmpText.text = Localizer.Localize(_tag, args);
        }
    }

    private void OnLanguageChanged( string language ) {
        Localize();
    }
}
