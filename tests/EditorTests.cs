/*
 * Drives the editor's blocks through the same wiring the scene uses and checks what they leave
 * behind: palette selection and tooltip, dropdown changes and the undo history, saving a block to
 * a line and loading it back, Align's size and the numbering of nested execution lines.
 * DragManager, Operate and ToolTipManager keep static state, so the tests read it right after
 * acting and measure the undo history against its count before acting, not from zero.
 */
using System.Collections.Generic;
using December;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

// One class, so the tests that read the editor's shared state never run side by side.
public class EditorTests
{
	/// <summary>
	/// Without SetParent, GetComponentInChildren on the parent would never reach the child's
	/// component.
	/// </summary>
	static T AddChild<T>(GameObject parent) where T : MonoBehaviour, new()
	{
		var child = new GameObject("child");
		child.transform.SetParent(parent.transform);
		return child.AddComponent<T>();
	}

	// As the scene wires it: a child dropdown of three options that tells the block of a change.
	static DragEnumeration Enumeration()
	{
		var block = new GameObject("Drag3").AddComponent<DragEnumeration>();
		var dropdown = AddChild<Dropdown>(block.gameObject);
		dropdown.AddOptions(new List<Dropdown.OptionData> { new("a"), new("b"), new("c") });
		dropdown.onValueChanged.AddListener(_ => block.OnValueChanged());
		return block;
	}

	static DragExecution Execution()
	{
		var execution = new GameObject("Exec").AddComponent<DragExecution>();
		execution.LineNumber = AddChild<Text>(execution.gameObject);
		return execution;
	}

	[Fact]
	public void PaletteEntrySelectsOnPressAndShowsTipOnHover()
	{
		var module = new GameObject("Module").AddComponent<DragModule>();
		module.NameText = AddChild<Text>(module.gameObject);
		module.NameText.text = "Loop";
		module.Index = 4;
		module.ToolTipContent = "Repeats";

		module.OnPointerDown(new PointerEventData());
		module.OnPointerEnter(new PointerEventData());

		// SelectedModule and the tooltip fields are static, so they show the last press and hover
		// made anywhere.
		Assert.Equal(4, DragManager.SelectedModule);
		Assert.Equal("Loop", ToolTipManager.Title);
		Assert.Equal("Repeats", ToolTipManager.Text);
		Assert.Same(module.transform, ToolTipManager.Place);
	}

	[Fact]
	public void PickingAnOptionSetsContentAndRecordsOneUndoStep()
	{
		var block = Enumeration();
		// Earlier tests may already have added entries, so only entries after this count are
		// examined.
		var before = Operate.History.Count;
		block.Start();
		// Start must record no undo step.
		Assert.Equal(before, Operate.History.Count);

		// The value goes from 0 to 2, a change, so the listener runs once; GetRange takes only the
		// new entries and Single requires exactly one.
		block.GetComponentInChildren<Dropdown>().value = 2;

		Assert.Equal("2", block.Content.AsString);
		var change = Assert.IsType<ChangeValue>(Assert.Single(Operate.History.GetRange(before, Operate.History.Count - before)));
		Assert.Same(block, change.Target);
		Assert.Equal("0", change.OldValue.AsString);
		Assert.Equal("2", change.NewValue.AsString);
	}

	[Fact]
	public void SavedLineLoadsBackAndOutOfRangeFallsToZero()
	{
		var block = Enumeration();
		block.Start();
		block.GetComponentInChildren<Dropdown>().value = 2;
		var line = block.Serial();
		// Position is 0,0 for a block never moved, and the value carries the "(n)" number prefix.
		Assert.Equal("t:Enumeration x:0 y:0 d:Drag3 v:(n)2", line);

		var loaded = Enumeration();
		var before = Operate.History.Count;
		loaded.OnLoad(new DragText(line.Split(' ')).Data);
		Assert.Equal("2", loaded.Content.AsString);
		Assert.Equal(2, loaded.GetComponentInChildren<Dropdown>().value);

		// Index 7 lies past the three options 0 to 2; the block is expected to fall back to 0 in
		// both Content and dropdown, and neither load may add to the undo history.
		loaded.OnLoad(new Number64(7));
		Assert.Equal("0", loaded.Content.AsString);
		Assert.Equal(0, loaded.GetComponentInChildren<Dropdown>().value);
		Assert.Equal(before, Operate.History.Count);
	}

	[Fact]
	public void DragTextReadsEachWord()
	{
		// The empty "f:" word alone is expected to mark the block folded, and "m:" names its
		// group.
		var text = new DragText("t:Execution x:1.5 y:-2 d:Drag7 v:(n)3 f: m:Group".Split(' '));
		Assert.Equal((long)DragToken.Execution, text.Index);
		Assert.Equal(1.5f, text.X);
		Assert.Equal(-2f, text.Y);
		Assert.Equal("Drag7", text.DragName);
		Assert.Equal("3", text.Data.AsString);
		Assert.True(text.Folded);
		Assert.Equal("Group", text.MultiName);

		// "t:Nothing" matches no DragToken name and "(o)" is not the number prefix; Index is
		// expected to come out as Reference (1) and Data as null.
		var other = new DragText(new[] { "t:Nothing", "v:(o)" });
		Assert.Equal((long)DragToken.Reference, other.Index);
		Assert.Null(other.Data);
	}

	[Fact]
	public void AlignTakesItsSizeOnCompose()
	{
		var align = new GameObject("Align").AddComponent<Align>();
		align.OnCompose();
		Assert.Equal(120f, align.Shape.sizeDelta.x);
		Assert.Equal(30f, align.Shape.sizeDelta.y);
	}

	[Fact]
	public void ExecutionLinesNumberNestedBlocksOrNone()
	{
		var outer = Execution();
		var inner = Execution();
		outer.InsertSlots = AddChild<DragSlots>(outer.gameObject);
		outer.InsertSlots.Slots.Add(inner);

		Assert.Equal(3, outer.RefreshLine(1));
		Assert.Equal(("1", "2"), (outer.LineNumber.text, inner.LineNumber.text));
		Assert.Same(outer, DragManager.AllCatalog[1]);
		Assert.Same(inner, DragManager.AllCatalog[2]);

		DragManager.AllCatalog.Clear();
		Assert.Equal(-1, outer.RefreshLine(0));
		Assert.Equal(("", ""), (outer.LineNumber.text, inner.LineNumber.text));
		Assert.Equal(-1, inner.myLine);
		Assert.Same(outer, Assert.Single(DragManager.AllCatalog).Value);
	}
}
