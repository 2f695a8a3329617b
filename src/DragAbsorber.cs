/*
 * Draggable absorber block, a drag source whose base token is Reference.
 */
using December;

public class DragAbsorber : DragExpression
{
	public DragAbsorber()
	{
		TokenIndex = (long)DragToken.Absorber;
		BaseTokenIndex = (long)DragToken.Reference;
		isDragSrc = true;
		canDrag = true;
	}
}
