/*
 * Types out a UILabel's text one character at a time. Awake takes and clears the label's text,
 * then starts the coroutine, which appends a letter, optionally plays a sound and waits
 * letterPause seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoType : MonoBehaviour {

	public AudioClip sound;
    public string message;
    public float letterPause = 0.05f;
    void Awake()
    {
        message = GetComponent<UILabel>().text;
		GetComponent<UILabel>().text = string.Empty;  
		StartCoroutine(TypeText());
	}
	
	IEnumerator TypeText()
    {
        foreach(char letter in message.ToCharArray())
        {
            GetComponent<UILabel>().text += letter;
            if (sound != null)
                audio.PlayOneShot(sound);
            yield return new WaitForSeconds( letterPause );
        }
        // Disabling also runs OnDisable, which stops the coroutines again.
        this.enabled = false;
        this.StopAllCoroutines();
	}
    public void OnDisable()
    {
        this.enabled = false;
        this.StopAllCoroutines();
    }
}
