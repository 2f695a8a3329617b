/*
 * Wraps a text value; AsNumber parses it invariantly, so "2.5" gives 2.5 and non-numeric text
 * throws.
 */
namespace December
{
	/// <summary>
	/// A text value.
	/// </summary>
	public class MString : IMemory
	{
		public string Text;

		public MString(string text)
		{
			Text = text;
		}

		public Number64 AsNumber => Number64.Parse(Text);
		public string AsString => Text;

		public static MString Deserialize(string s) => new MString(s);
	}
}
