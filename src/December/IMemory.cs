namespace December
{
	/// <summary>
	/// A value a block holds: a number, a text, a colour or nothing.
	/// </summary>
	public interface IMemory
	{
		Number64 AsNumber { get; }
		string AsString { get; }
	}
}
