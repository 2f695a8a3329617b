using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block that stands on a line of its own and may hold other blocks in its slots.
/// </summary>
public class DragExpression : DragSolver
{
	public int myLine;
	public Text LineNumber;
	public DragSlots InsertSlots;

	/// <summary>
	/// Takes line l and returns the next free one; a plain expression uses none.
	/// </summary>
	public virtual int RefreshLine(int l)
	{
		myLine = l;
		return l;
	}
}

/// <summary>
/// The blocks inserted into a block's slots, in order.
/// </summary>
public class DragSlots : MonoBehaviour
{
	public List<DragExpression> Slots = new List<DragExpression>();
}
