/*
 * Shows debug messages in this GameObject's Text: SetText replaces the string, AddText appends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DebugText : GALSAROSingletonMonoBehaviour<DebugText> {
    Text mText;

    protected override void Awake() {
        base.Awake();
        // Cached once, so Awake must run before either setter.
        mText = GetComponent<Text>();
    }

    void Start() {

    }

    public void SetText(string text) {
        mText.text = text;
    }

    public void AddText(string textToAdd) {
        mText.text += textToAdd;
    }

}
