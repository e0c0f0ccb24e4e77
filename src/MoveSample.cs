using UnityEngine;

/*
 * Visit http://itween.pixelplacement.com for full documentation.
 * 
 * Creates a peachy bouncing effect with the hash parameter.
*/

public class MoveSample : MonoBehaviour
{
	/// <summary>
	/// Runs once when the object starts, since the tween loops by itself.
	/// </summary>
	void Start ()
	{
		// Moves 2 units along x, then pingPong plays it back and forth without end after a 0.1
		// second delay.
		iTween.MoveBy (gameObject, iTween.Hash ("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
