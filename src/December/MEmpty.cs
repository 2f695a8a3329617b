namespace December
{
	/// <summary>
	/// No value.
	/// </summary>
	public class MEmpty : IMemory
	{
		public Number64 AsNumber => 0;
		public string AsString => "";
	}
}
