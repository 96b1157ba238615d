/*
 * Nine screen regions forming a three-by-three grid of positions.
 */
using UnityEngine;

public enum TouchPosition {

	Top, Middle, Bottom,
	TopLeft, TopRight,
	MiddleLeft, MiddleRight,
	BottomLeft, BottomRight
}
