/*
 * Holds a colour as a float array and writes and reads it as comma-separated invariant-culture
 * text, so Rgba {1, 0.5f} gives "1,0.5" and Deserialize reverses it.
 */
using System.Globalization;

namespace December
{
	/// <summary>
	/// A colour value, saved as "r,g,b,a".
	/// </summary>
	public class MColor : IMemory
	{
		public float[] Rgba;

		public Number64 AsNumber => 0;
		public string AsString => string.Join(",", System.Array.ConvertAll(Rgba, c => c.ToString(CultureInfo.InvariantCulture)));

		public static MColor Deserialize(string s)
		{
			return new MColor { Rgba = System.Array.ConvertAll(s.Split(','), p => float.Parse(p, CultureInfo.InvariantCulture)) };
		}
	}
}
