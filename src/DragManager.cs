using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the editor shares between its blocks: the numbered lines, the token names and the
/// palette entry last pressed.
/// </summary>
public static class DragManager
{
	public delegate List<long> ComplieHandler(DragSolver solver);

	/// <summary>
	/// Blocks by their line number.
	/// </summary>
	public static Dictionary<int, DragExpression> AllCatalog = new Dictionary<int, DragExpression>();
	public static Dictionary<string, long> AllDragTokens = Enum.GetValues<DragToken>().ToDictionary(t => t.ToString(), t => (long)t);
	public static int SelectedModule = -1;

	public static void SelectModule(int index)
	{
		SelectedModule = index;
	}
}
