/*
 * Element subclass that adds nothing to the shared position and image data.
 */
using UnityEngine;

public class ElementPosition : Element {
	
}
