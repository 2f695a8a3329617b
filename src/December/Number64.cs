/*
 * Wraps a double as a value type with invariant-culture text, multiplication and int conversions;
 * Serialize prefixes "(n)", so 2 becomes "(n)2", and Deserialize expects the digits with that
 * prefix already removed.
 */
using System.Globalization;

namespace December
{
	/// <summary>
	/// A number value, held as a 64-bit float; saved as "(n)" and its digits.
	/// </summary>
	public struct Number64 : IMemory
	{
		public double Value;

		public Number64(double value)
		{
			Value = value;
		}

		public static Number64 One => new Number64(1);

		public Number64 AsNumber => this;
		public string AsString => Value.ToString(CultureInfo.InvariantCulture);

		public static Number64 operator *(Number64 a, Number64 b) => new Number64(a.Value * b.Value);
		public static implicit operator Number64(int i) => new Number64(i);
		/// <summary>
		/// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
		/// </summary>
		public static explicit operator int(Number64 n) => (int)n.Value;

		public static Number64 Parse(string s) => new Number64(double.Parse(s, CultureInfo.InvariantCulture));
		public string Serialize() => "(n)" + AsString;
		public static Number64 Deserialize(string s) => Parse(s);
	}
}
