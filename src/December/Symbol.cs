namespace December
{
	/// <summary>
	/// The kinds of node in an expression tree.
	/// </summary>
	public enum Symbol
	{
		Value,
		Text,
		Reference,
		LocalReference,
		GlobalReference,
		Term,
		Concat,
		Add,
		Minus,
		Negate,
		Multiply,
		Devide,
		Modulus,
		Power,
		LeftPth,
		RightPth,
		Comma,
		LeftBrc,
		RightBrc,
	}
}
