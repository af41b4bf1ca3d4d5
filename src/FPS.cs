/*
 * Sets the application's target frame rate to 60 once, when the component starts.
 */
using UnityEngine;
using DG.Tweening;

public class FPS : MonoBehaviour {

	void Start () {
		Application.targetFrameRate = 60;
	}
	
	void Update () {
		
	}
}
