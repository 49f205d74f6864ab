/*
 * A UI text that writes its content over time in a coroutine: by letter, by word or by line,
 * waiting Delay between steps, then calling OnComplete; ViewDone ends early with the full content.
 */
using UnityEngine;
using System.Collections;
using System;

public class AutoText : UnityEngine.UI.Text {

    public TextAppearType Type = TextAppearType.Line;
	public string Content;
	public float Delay = 0.001f;

    public Action OnComplete;

	private Coroutine routine;

	public void PlayText(string str, TextAppearType type = TextAppearType.Line)
    {
        // A text still appearing stops, so only the new one is written.
        if (routine != null)
            StopCoroutine(routine);
        Type = type;
        Content = str;

        // Cleared first because each run appends to text.
        text = string.Empty;

        if (Type == TextAppearType.Line)
            routine = StartCoroutine(RunLine());
        else if (Type == TextAppearType.Letter)
            routine = StartCoroutine(RunLetter());
        else if (Type == TextAppearType.Word)
            routine = StartCoroutine(RunWord());
    }


	public IEnumerator RunLetter()
    {
        var w = new WaitForSeconds(Delay);

        foreach (char letter in Content.ToCharArray())
        {
            text += letter;

            yield return w;
        }

        if (OnComplete != null)
            OnComplete();
    }

    public IEnumerator RunWord()
    {
        WaitForSeconds w = new WaitForSeconds(Delay);

        foreach (char letter in Content.ToCharArray())
        {
            text += letter;

            // Pauses only after a space, so a word and its trailing space show together.
            if (letter == ' ')
                yield return w;
        }

        if (OnComplete != null)
            OnComplete();
    }

	public IEnumerator RunLine()
    {
        var w = new WaitForSeconds(Delay);

        foreach (char letter in Content.ToCharArray())
        {
            text += letter;

            // Pauses after each newline; content without one appears all in the first frame with
            // no pause.
            if (letter == '\n')
                yield return w;
        }

        if (OnComplete != null)
            OnComplete();
    }

    public void ViewDone()
    {
        StopCoroutine(routine);

        // Shows the whole content at once; OnComplete is not called on this path.
        text = Content;
    }
}
