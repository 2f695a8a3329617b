/*
 * Blocks derive from DragSolver, which holds a block's token and value and the hooks each kind
 * overrides. Inscription parses an expression string in stages: strings, references, numbers,
 * operators, then names. Each stage puts a GTreeNode at the token's character position and
 * overwrites the consumed text with the Compiled char so later patterns skip it. Compile then
 * merges neighbouring nodes into Term nodes by precedence, round after round, until no pass
 * changes anything, and PrintNodes writes the result's leaves.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using December;

/// <summary>
/// Base of every block: its token, its value and the hooks that each kind of block overrides.
/// </summary>
public class DragSolver : MonoBehaviour
{
	/// <summary>
	/// Set by each block's constructor from DragToken values.
	/// </summary>
	public long TokenIndex;
	public long BaseTokenIndex;
	public bool isDragSrc;
	public bool canDrag;
	public IMemory Content;

	/// <summary>
	/// The DragToken name that DragText's "t:" reads back.
	/// </summary>
	public string TokenName => ((DragToken)TokenIndex).ToString();
	public RectTransform Shape => transform as RectTransform;

	public virtual void OnCompose()
	{
	}

	public virtual void OnLoad(IMemory v)
	{
		Content = v;
	}

	public virtual string Serial()
	{
		// Space-separated prefixed words, where x and y are the rect's world position; subclasses
		// append more words, e.g. v:.
		return $"t:{TokenName} x:{Shape.position.x} y:{Shape.position.y} d:{gameObject.name}";
	}

	public virtual void OnValueChanged()
	{
	}

	public virtual List<long> Compile()
	{
		return new List<long>();
	}
}

public class CalcExpression : DragSolver
{
	public override List<long> Compile()
	{
		return new List<long>();
	}
}

/// <summary>
/// A token or a merged subtree. Terms holds {left, right, operator} for a binary operation,
/// {operand, Negate} for a negation, {inner} for parentheses and {LeftBrc, items, Comma} for a
/// brace set.
/// </summary>
public class GTreeNode
{
	public int Index;
	public Symbol Operator;
	public IMemory Value;
	public GTreeNode[] Terms;
	public GTreeNode Parent;

	public GTreeNode(Symbol o, IMemory v)
	{
		Operator = o;
		Value = v;
		Terms = null;
		Parent = null;
	}

	/// <summary>
	/// Kinds that can stand as an operand, merged Terms included.
	/// </summary>
	public bool IsTerm
	{
		get
		{
			switch(Operator)
			{
				case Symbol.Value:
				case Symbol.Term:
				case Symbol.Reference:
				case Symbol.LocalReference:
				case Symbol.GlobalReference:
				case Symbol.Text: return true;
				default: return false;
			}
		}
	}
}

/// <summary>
/// 铭文
/// </summary>
public class Inscription
{
	/// <summary>
	/// Keys are character positions in the current text, so the sorted order is the text's order;
	/// the passes find neighbours by rank through Keys[i] and Values[i].
	/// </summary>
	public SortedList<int, GTreeNode> Nodes = new SortedList<int, GTreeNode>();
	public Dictionary<string, Symbol> Operators = new Dictionary<string, Symbol>();

	public void Initialize()
	{
		Operators.Clear();
		Operators.Add("&", Symbol.Concat);
		Operators.Add("+", Symbol.Add);
		Operators.Add("-", Symbol.Minus);
		Operators.Add("*", Symbol.Multiply);
		Operators.Add("/", Symbol.Devide);
		Operators.Add("%", Symbol.Modulus);
		Operators.Add("^", Symbol.Power);
		Operators.Add("(", Symbol.LeftPth);
		Operators.Add(")", Symbol.RightPth);
		Operators.Add(",", Symbol.Comma);
		Operators.Add("{", Symbol.LeftBrc);
		Operators.Add("}", Symbol.RightBrc);
	}

	/// <summary>
	/// Every consumed char is overwritten with Compiled, which the later patterns exclude; the
	/// other three hold an escaped quote or bracket during matching and are turned back inside
	/// values.
	/// </summary>
	public static char Compiled => 'ÿ';
	public static char Quote => 'ú';
	public static char LeftBrck => 'û';
	public static char RightBrck => 'ü';

	/// <summary>
	/// The operator chars, escaped for a regex character class; numbers and operators both read them.
	/// </summary>
	static string OperatorChars => @"&+\-*/%^(),{}";

	/// <summary>
	/// All matches are found in src before any char is overwritten, and dst keeps src's length, so
	/// each key is a position in src. offset and offlen cut the delimiters, e.g. "ab" at index 3
	/// gives Text ab at key 3.
	/// </summary>
	public string CompileAndReplace(string src, string pattern, Symbol syb, int offset, int offlen)
	{
		var matches = Regex.Matches(src, pattern);
		var dst = src.ToCharArray();

		foreach(Match match in matches)
		{
			Console.WriteLine($"项目：{match.Value} {match.Index} {match.Length}");

			var subValue = match.Value.Substring(offset, match.Length - offlen);
			subValue = subValue.Replace(Quote, '"').Replace(LeftBrck, '[').Replace(RightBrck, ']');

			IMemory value;
			if (syb == Symbol.Value)
				value = Number64.Parse(subValue);
			else
				value = new MString(subValue);

			Nodes.Add(match.Index, new GTreeNode(syb, value));

			for (int i = 0; i < match.Length; i++)
				dst[match.Index + i] = Compiled;
		}

		return new string(dst);
	}

	public string CompileOperators(string src)
	{
		var matches = Regex.Matches(src, $"[{OperatorChars}]");
		var dst = src.ToCharArray();

		foreach(Match match in matches)
		{
			Console.WriteLine($"运算符：{match.Value} {match.Index} {match.Length}");
			Nodes.Add(match.Index, new GTreeNode(Operators[match.Value], new MEmpty()));

			for (int i = 0; i < match.Length; i++)
				dst[match.Index + i] = Compiled;
		}

		return new string(dst);
	}

	/// <summary>
	/// Shrinks src by change and moves every key to the place its token has in the shorter text.
	/// </summary>
	string Shrink(string src, Func<string, string> change)
	{
		// Keeps the keys in step with the shorter text; otherwise old keys and the keys of later
		// stages would mix positions of two texts and break the order. E.g. when spaces are
		// removed, key 4 in a + b becomes 2, the length of a+.
		var moved = Nodes.ToList();
		Nodes.Clear();
		foreach (var node in moved)
			Nodes.Add(change(src.Substring(0, node.Key)).Length, node.Value);
		return change(src);
	}

	public void Compile(string src)
	{
		Nodes.Clear();
		if (Operators.Count == 0)
			Initialize();

		// The lazy ".*?" would stop at an escaped quote, so it is swapped for Quote first and
		// turned back in the value, e.g. "a\"b" gives Text a"b.
		var pure = src.Replace("\\\"", Quote.ToString());
		var dst = CompileAndReplace(pure, "\".*?\"", Symbol.Text, 1, 2);
		Console.WriteLine(dst);

		dst = Shrink(dst, s => s.Replace("\\[", LeftBrck.ToString()).Replace("\\]", RightBrck.ToString()));
		// [[ ]] goes before [ ], which would otherwise take [[x] and leave a stray ]; the brackets
		// escaped above let [a\]b] give LocalReference a]b.
		var gDst = CompileAndReplace(dst, @"\[\[.*?\]\]", Symbol.GlobalReference, 2, 4);
		Console.WriteLine(gDst);
		var lDst = CompileAndReplace(gDst, @"\[.*?\]", Symbol.LocalReference, 1, 2);
		Console.WriteLine(lDst);

		// Whitespace is removed only after strings and references are consumed, so spaces inside
		// them survive; their keys move with it, so every key is a place in the clipped text.
		var clip = Shrink(lDst, s => Regex.Replace(s, @"[ \f\n\t\r\v\u3000]+", ""));
		// A number starts the text or follows an operator or consumed text; digits in a name stay
		// in its Reference.
		var nDst = CompileAndReplace(clip, $@"(?<![^\xFF{OperatorChars}])[0-9]+(\.[0-9]+)?", Symbol.Value, 0, 0);
		Console.WriteLine(nDst);

		var oDst = CompileOperators(nDst);
		Console.WriteLine(oDst);

		// Whatever is left between consumed chars is a name, e.g. foo1 in foo1+2, whose 1 the
		// number pattern skipped.
		var rDst = CompileAndReplace(oDst, @"[^\xFF]+", Symbol.Reference, 0, 0);
		Console.WriteLine(rDst);

		/* 算术优先级
		第一级：^
		第二级：一元-
		第三级：* / %
		第四级：+ -

		词组
		Term:	^的两边，或者两个()

		根按配对出现结果
		( ) , { }
		当括中有两个以上的内容，其必然包含逗号
		当出现了逗号或括号，有可能构成数组、多元操作的参数组
		*/

		// The level of the operator at place k, by 算术优先级; what is no operator waits for nothing.
		int Level(int k)
		{
			if (k < 0 || k >= Nodes.Count)
				return int.MaxValue;
			switch (Nodes.Values[k].Operator)
			{
				case Symbol.Power: return 1;
				case Symbol.Multiply:
				case Symbol.Devide:
				case Symbol.Modulus: return 3;
				case Symbol.Add:
				case Symbol.Minus: return 4;
				case Symbol.Concat: return 5;
				default: return int.MaxValue;
			}
		}

		// Each round runs the passes from tightest to loosest binding, and rounds repeat while any
		// pass merged something. E.g. for a+2*3, keys 0 to 4: pass .3 merges keys 2-4 into a Term
		// at 3, then pass .4 merges a, + and that Term into one at 1.
		var isAnyDone = false;
		do
		{
			isAnyDone = false;

			// .1 词组与 ^ 运算
			for (int i = 1; i < Nodes.Keys.Count - 1; i++)
			{
				var l = Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = Nodes[l];
				var right = Nodes[r];
				var com = Nodes[m];

				// The Term takes the operator's key, and i-- makes the next check see it as a left
				// operand, so 2^3^4 groups as (2^3)^4.
				if (com.Operator != Symbol.Power || !left.IsTerm || !right.IsTerm)
					continue;

				var term = new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[3] { left, right, com };
				Nodes.Remove(l);
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);

				i--;
				isAnyDone = true;
			}

			// .2 负号 运算
			for(int i = 0; i < Nodes.Keys.Count - 1;i++)
			{
				// At rank 0 there is no left neighbour; a minus at the start or after an operator
				// is unary, e.g. 2*-3 negates 3 before .3 runs.
				var l = i == 0 ? -1 : Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = i == 0 ? null : Nodes[l];
				var com = Nodes[m];
				var right = Nodes[r];

				if (com.Operator != Symbol.Minus)
					continue;	// 不是负号

				if (left != null && left.IsTerm)
					continue;   // 不是开头的负号，暂时只考虑这种情况

				if (!right.IsTerm)
					continue;   // 负号后跟着的不是词组

				if (Level(i + 2) < 2)
					continue;   // the ^ after it goes first

				var term= new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[2] {right, new GTreeNode(Symbol.Negate, new MEmpty()) };
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);
				i--;
				isAnyDone = true;

			}
			// .3 * / % 运算
			for(int i = 1; i < Nodes.Keys.Count - 1;i++)
			{
				var l = Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = Nodes[l];
				var right = Nodes[r];
				var com = Nodes[m];

				if (com.Operator != Symbol.Multiply && com.Operator!= Symbol.Devide && com.Operator != Symbol.Modulus)
					continue;

				if (!left.IsTerm || !right.IsTerm)
					continue;

				// An operand that a higher operator beside it still waits for is left to it.
				if (Level(i - 2) < 3 || Level(i + 2) < 3)
					continue;

				var term = new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[3] { left, right, com };
				Nodes.Remove(l);
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);

				i--;
				isAnyDone = true;
			}

			// .4 + - 运算
			for (int i = 1; i < Nodes.Keys.Count - 1; i++)
			{
				var l = Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = Nodes[l];
				var right = Nodes[r];
				var com = Nodes[m];

				if (com.Operator != Symbol.Add && com.Operator != Symbol.Minus)
					continue;

				if (!left.IsTerm || !right.IsTerm)
					continue;

				// E.g. in a+b*(c) the + waits for *, whose right side becomes a Term only after
				// .4.5 wraps (c); the next round merges b*(c).
				if (Level(i - 2) < 4 || Level(i + 2) < 4)
					continue;

				var term = new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[3] { left, right, com };
				Nodes.Remove(l);
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);

				i--;
				isAnyDone = true;
			}
			// .4.5 数组定义 ()
			for (int i = 1; i < Nodes.Keys.Count - 1; i++)
			{
				var l = Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = Nodes[l];
				var right = Nodes[r];
				var com = Nodes[m];

				// Only parentheses around a single operand merge; (a,b) is left as it is.
				if (left.Operator != Symbol.LeftPth || right.Operator != Symbol.RightPth)
					continue;

				if (!com.IsTerm)
					continue;

				var term = new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[1] { com };
				Nodes.Remove(l);
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);

				isAnyDone = true;
			}

			// .5 & 运算
			for (int i = 1; i < Nodes.Keys.Count - 1; i++)
			{
				var l = Nodes.Keys[i - 1];
				var r = Nodes.Keys[i + 1];
				var m = Nodes.Keys[i];
				var left = Nodes[l];
				var right = Nodes[r];
				var com = Nodes[m];

				if (com.Operator != Symbol.Concat)
					continue;

				if (!left.IsTerm || !right.IsTerm)
					continue;

				// & binds loosest, so it waits while any arithmetic operator sits beside its
				// operands.
				if (Level(i - 2) < 5 || Level(i + 2) < 5)
					continue;

				var term = new GTreeNode(Symbol.Term, new MEmpty());
				term.Terms = new GTreeNode[3] { left, right, com };
				Nodes.Remove(l);
				Nodes.Remove(m);
				Nodes.Remove(r);
				Nodes.Add(m, term);
				i--;
				isAnyDone = true;
			}

			// .6 {} 套件结构解析
			for (int i = 0; i < Nodes.Keys.Count - 1; i++)
			{
				var midKeys = new List<int>();
				var midNodes = new List<GTreeNode>();

				var l = Nodes.Keys[i];
				var left = Nodes[l];
				if (left.Operator != Symbol.LeftBrc)
					continue;
				midKeys.Add(l);
				midNodes.Add(left);
				var failed = false;
				for(int j = 1;i+j < Nodes.Keys.Count;j++)
				{
					var r = Nodes.Keys[i + j];
					var right = Nodes[r];

					if (right.Operator != Symbol.RightBrc)
						continue;
					// 找到封闭的 {}

					for(int k = 1; k < j;k++)
					{
						if (k % 2 == 1)
						{
							midKeys.Add(Nodes.Keys[i + k]);
							midNodes.Add(Nodes[midKeys.Last()]);
							if (midNodes.Last().IsTerm)
								continue;
							else
							{
								midKeys.Clear();
								midNodes.Clear();
								// On a body not reduced yet, scanning goes on at the next node, so an
								// inner set is still visited.
								failed = true;
								break;
							}
						}
						else
						{
							midKeys.Add(Nodes.Keys[i + k]);
							if (Nodes[midKeys.Last()].Operator != Symbol.Comma)
							{
								midKeys.Clear();
								midNodes.Clear();
								failed = true;
								break;
							}
						}
					}
					if (failed)
						break;
					midKeys.Add(Nodes.Keys[i + j]);

					midNodes.Add(new GTreeNode(Symbol.Comma, new MEmpty()));

					var term = new GTreeNode(Symbol.Term, new MEmpty());
					term.Terms = midNodes.ToArray();

					foreach (var v in midKeys)
						Nodes.Remove(v);

					Nodes.Add(midKeys[0], term);
					isAnyDone = true;
				}
			}

		} while (isAnyDone);

		

		// More than one node left means some tokens never merged.
		if (Nodes.Count > 1)
			Console.Write("可能有语法错误。");

		PrintNodes();

	}

	/// <summary>
	/// Writes leaves only, depth first; binary Terms store the operator last, so a+2*3 prints a, 2,
	/// 3, Multiply, Add in postfix order.
	/// </summary>
	public void PrintNodes()
	{
		void GoNode(GTreeNode n)
		{
			if (n.Terms != null)
			{
				foreach (var node in n.Terms)
					GoNode(node);

				return;
			}

			Console.WriteLine($"{n.Operator} {(n.Value is MEmpty ? "" : n.Value.AsString)}");
		}
		foreach (var n in Nodes.Values)
		{
			GoNode(n);
		}
	}

	/// <summary>
	/// Walks the same trees but writes every node, each Term after its children.
	/// </summary>
	public List<long> Compile()
	{
		void GoNode(GTreeNode n)
		{
			if(n.Terms != null)
			{
				foreach (var node in n.Terms)
					GoNode(node);
			}
			switch(n.Operator)
			{
				case Symbol.Text:
					break;
			}
			Console.WriteLine($"{n.Operator} {(n.Value is MEmpty ? "" : n.Value.AsString)}");
		}

		List<long> cstring = new List<long>();
		foreach (var n in Nodes.Values)
		{
			GoNode(n);
		}

		return cstring;
	}
}
