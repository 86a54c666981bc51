/*
 * Loads the scene named by the name field additively in the background on Start, and logs when
 * loading finishes.
 */
using UnityEngine;
using System.Collections;

public class Acync : MonoBehaviour 
{
	public string name;
IEnumerator Start () 
{
	AsyncOperation async = Application.LoadLevelAdditiveAsync(name);
	yield return async;
	Debug.Log("Loading complete");
}

}
