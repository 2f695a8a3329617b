/// <summary>
/// Kinds of block; a saved line names its block by one of these.
/// </summary>
public enum DragToken
{
	Execution,
	Reference,
	Enumeration,
	Absorber,
}
