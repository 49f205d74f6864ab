/*
 * Reveals Content bit by bit in a TextMeshPro text. PlayText clears the text and starts one
 * coroutine chosen by Type. That coroutine appends one character at a time and waits Delay after
 * each character, space or newline, then calls OnComplete. ViewDone stops the coroutine and shows
 * the whole text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class TMPAutoText : TextMeshProUGUI
{
	public TextAppearType Type = TextAppearType.Line;

	public string	Content;

	public float	Delay = 0.001f;

	public Action	OnComplete;

	Coroutine routine = null;

	public void PlayText (string str, TextAppearType type  = TextAppearType.Line)
	{
		// A text still appearing stops, so only the new one is written.
		if (routine != null)
			StopCoroutine (routine);
		Type = type;
		this.Content = str;
		this.text = string.Empty;
		// A type other than these three starts no coroutine, so the text stays empty.
		if (Type == TextAppearType.Line) {
			routine = StartCoroutine (RunLine ());
		} else if (Type == TextAppearType.Letter) {
			routine = StartCoroutine (RunLetter ());
		} else if (Type == TextAppearType.Word) {
			routine = StartCoroutine (RunWord ());
		}
	}

	public IEnumerator RunLetter ()
	{
		// One wait object is made and reused for every pause.
		WaitForSeconds w = new WaitForSeconds (Delay);
		for(int i=0; i<Content.ToCharArray().Length; i++)
		{
			char letter = Content [i];
			text += letter;
			yield return w;
		}
		if(OnComplete != null)
			OnComplete();
	}

	public IEnumerator RunWord ()
	{
		WaitForSeconds w = new WaitForSeconds (Delay);
		for(int i=0; i<Content.ToCharArray().Length; i++)
		{
			char letter = Content [i];
			text += letter; 
			// For "hi there", "hi " shows, then after one Delay "there" is added at once and
			// OnComplete runs in the same frame.
			if(letter == ' ')
			{
				yield return w;
			}
		}
		if(OnComplete != null)
			OnComplete();
	}

	public IEnumerator RunLine ()
	{
		WaitForSeconds w = new WaitForSeconds (Delay);
		for(int i=0; i<Content.ToCharArray().Length; i++)
		{
			char letter = Content [i];
			text += letter;
			if(letter == '\n')
			{
				yield return w;
			}
		}
		if(OnComplete != null)
			OnComplete();
	}

	public void ViewDone ()
	{
		// OnComplete is not called when the reveal is cut short this way.
		StopCoroutine (routine);
		text = Content;
	}
}
