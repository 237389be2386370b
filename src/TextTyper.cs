using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
public class TextTyper : MonoBehaviour
{
    
    public Text PlaceHolder;
	public float typingSpeed = 0.025f;
	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Appends to the existing text and does not clear it. WaitForSeconds uses scaled time, so
	/// typing stops while timeScale is 0.
	/// </summary>
	public IEnumerator Type(string textToType)
	{
		foreach (char letter in textToType.ToCharArray())
		{
			PlaceHolder.text += letter;
			yield return new WaitForSeconds(typingSpeed);
		}
	}
}
