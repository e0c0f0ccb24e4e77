/*
 * Declares callback delegates with no return value: one takes no arguments and the other takes a
 * GameObject.
 */
using UnityEngine;

public delegate void VoidCallback();
public delegate void VoidCallbackGo(GameObject go);
