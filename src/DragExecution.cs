/// <summary>
/// Execution block whose RefreshLine stores it in AllCatalog at line l and shows l if positive. It
/// numbers its slots from l+1, or from -1 when l is not positive, and returns what the slots leave.
/// </summary>
public class DragExecution : DragExpression
{
	public DragExecution()
	{
		TokenIndex = (long)DragToken.Execution;
		BaseTokenIndex = (long)DragToken.Execution;
		isDragSrc = true;
		canDrag = true;
	}
	public override int RefreshLine(int l)
	{
		myLine = l;
		if (l >= 0)
			DragManager.AllCatalog[l] = this;
		LineNumber.text = l > 0 ? l.ToString() : "";

		int nl = l > 0 ? (l + 1) : -1;
		if (InsertSlots != null)
			foreach (var v in InsertSlots.Slots)
				nl = v.RefreshLine(nl);

		return nl;
	}
}
