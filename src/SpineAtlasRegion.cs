/*
 * An empty PropertyAttribute subclass with no fields; it only tags a field.
 */
using UnityEngine;

public class SpineAtlasRegion : PropertyAttribute {
	public SpineAtlasRegion () { }
}
