/*
 * Compiles expression text with Inscription and checks the shape of the resulting tree by
 * flattening it to postfix words. Postfix visits each root's Terms before naming the node,
 * printing its value, or its operator name when the value is MEmpty, so "1+2" reads "1 2 Add". The
 * cases pin precedence, left-to-right grouping of equal levels, brackets, text, escaped references
 * and braces; "-2^(1)" giving "2 1 Power Negate" shows negation applied after the power.
 */
using System.Collections.Generic;
using December;
using Xunit;

public class InscriptionTests
{
	// The tree in postfix order, Term nodes left out.
	static string Postfix(Inscription inscription)
	{
		var words = new List<string>();
		void Walk(GTreeNode node)
		{
			// A leaf's Terms may be null; the empty array lets the loop pass over it.
			foreach (var term in node.Terms ?? new GTreeNode[0])
				Walk(term);
			// Term nodes only group their children and add no word of their own.
			if (node.Operator != Symbol.Term)
				words.Add(node.Value is MEmpty ? node.Operator.ToString() : node.Value.AsString);
		}
		foreach (var node in inscription.Nodes.Values)
			Walk(node);
		return string.Join(" ", words);
	}

	[Fact]
	public void CompilesAnExpressionToOneTree()
	{
		var inscription = new Inscription();
		inscription.Compile("1+2*(3+4)");
		Assert.Empty(inscription.Compile());
		Assert.Single(inscription.Nodes);
		Assert.Equal("1 2 3 4 Add Multiply Add", Postfix(inscription));
	}

	[Theory]
	[InlineData("1-2-3-4", "1 2 Minus 3 Minus 4 Minus")]
	[InlineData("1+2*3*4", "1 2 3 Multiply 4 Multiply Add")]
	[InlineData("x1*y2+3", "x1 y2 Multiply 3 Add")]
	[InlineData("(1+2)*3+4", "1 2 Add 3 Multiply 4 Add")]
	[InlineData("3*2^(1)", "3 2 1 Power Multiply")]
	[InlineData("-2^(1)", "2 1 Power Negate")]
	[InlineData("\"a\"&1+2", "a 1 2 Add Concat")]
	[InlineData("1 + 2 + [x] + 3 * 4", "1 2 Add x Add 3 4 Multiply Add")]
	[InlineData("[a\\]\\]\\]b]&\"x\"+1", "a]]]b x 1 Add Concat")]
	[InlineData("{1,{2,3}}", "LeftBrc 1 LeftBrc 2 3 Comma Comma")]
	public void GroupsByLevelFromTheLeft(string text, string postfix)
	{
		var inscription = new Inscription();
		inscription.Compile(text);
		Assert.Single(inscription.Nodes);
		Assert.Equal(postfix, Postfix(inscription));
	}
}
