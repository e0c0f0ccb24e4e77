using UnityEngine;

/*
 * Visit http://itween.pixelplacement.com for full documentation.
 * 
 * Creates a slight 18 degree wobble.
*/

public class RotateSample : MonoBehaviour
{
	void Start ()
	{
		// iTween RotateBy multiplies each amount by 360, so 0.25 on x turns 90 degrees, then
		// pingPong swings back, starting after 0.4 seconds.
		iTween.RotateBy (gameObject, iTween.Hash ("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
