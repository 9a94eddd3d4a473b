/*
 * A MonoBehaviour whose Start and Update hooks are empty.
 */
using UnityEngine;

public class StartScreenGuiWindow : MonoBehaviour 
{
	void Start () 
    {
	  
	}
	
	void Update () 
    {
	
	}
}
