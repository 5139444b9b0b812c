/*
 * Subclasses TutorialBaseScript with empty Unity Start and Update callbacks.
 */
using UnityEngine;

public class TutorialMenu24Script : TutorialBaseScript
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
