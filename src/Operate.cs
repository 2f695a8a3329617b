using System.Collections.Generic;
using December;

/// <summary>
/// One change made in the editor; Do keeps it in the undo history.
/// </summary>
public class Operate
{
	public static List<Operate> History = new List<Operate>();

	public static void Do(Operate operate)
	{
		History.Add(operate);
	}
}

/// <summary>
/// A block's value changed from OldValue to NewValue.
/// </summary>
public class ChangeValue : Operate
{
	public DragSolver Target;
	public IMemory OldValue, NewValue;

	public ChangeValue(DragSolver target, IMemory oldValue, IMemory newValue)
	{
		Target = target;
		OldValue = oldValue;
		NewValue = newValue;
	}
}
