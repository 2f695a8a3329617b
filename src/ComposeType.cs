/// <summary>
/// The parts a block's face is made of, row by row in DragData.Style; none is named yet.
/// </summary>
public enum ComposeType
{
}
