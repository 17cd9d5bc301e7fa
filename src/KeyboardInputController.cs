using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the device keyboard for a Text and mirrors what is typed into it.
/// </summary>
public class KeyboardInputController : MonoBehaviour
{
    public static KeyboardInputController instance;

    private TouchScreenKeyboard keyboard;
    private Coroutine keyboardInputCoroutine;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void StartKeyboardInputWithCallback(Text entryText, bool keepInputedText, Action<int> callBack)
    {
        if (keyboardInputCoroutine != null)
            StopCoroutine(keyboardInputCoroutine);

        keyboard = TouchScreenKeyboard.Open(keepInputedText ? entryText.text : "", TouchScreenKeyboardType.Default, false, true, false, false);
        keyboardInputCoroutine = StartCoroutine(QueryKeyboardInput(entryText, callBack));
    }

    IEnumerator QueryKeyboardInput(Text entryText, Action<int> callBack)
    {
        // The text follows the keyboard while it is open; once it is done the final text stays.
        while (keyboard.status == TouchScreenKeyboard.Status.Visible)
        {
            entryText.text = keyboard.text;
            yield return null;
        }

        entryText.text = keyboard.text;
        keyboardInputCoroutine = null;
        callBack(0);
    }
}
