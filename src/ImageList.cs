/*
 * Serializable wrapper so Unity can store a list of sprites as a field of other serialized
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ImageList
{
	public List<Sprite> images = new List<Sprite> ();
}
