/*
 * Enumeration block that sizes its rect to 120 by 30 when composed.
 */
using December;
using UnityEngine;

public class Align : DragEnumeration
{
	public override void OnCompose()
	{
		(transform as RectTransform).sizeDelta = new UnityEngine.Vector2(120f, 30f);
	}
}
