/*
 * Lists the resource kinds, XML and Unity3d, with explicit values 0 and 1.
 */
using UnityEngine;

public enum ResType
{
	RT_XML = 0,
	RT_Unity3d = 1,
}
