/*
 * Finds the GameControl once on wake, then plays the intro clip through it when PlaySound runs,
 * doing nothing if none exists.
 */
using UnityEngine;using System.Collections;
public class Newspaper : MonoBehaviour 
{
	public AudioClip introSound;

	GameControl gameControl;
	void Awake()
	{ 
		gameControl = FindObjectOfType(typeof( GameControl)) as GameControl;
	} 
    void PlaySound()
    { 
		if (gameControl){ gameControl.PlaySound (introSound); } 
	}

}
