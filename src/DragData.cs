/// <summary>
/// Record describing one block kind, its source prototype and compile callback.
/// </summary>
public class DragData
{
	public string Name;
	public long Index;
	public DragExpression Src;
	public ComposeType[][] Style;
	public long[] Slots;
	public string Tip;

	public DragManager.ComplieHandler OnCompile;
}
