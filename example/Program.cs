// The start: plays the host and the scene. It builds what the editor's scene would hold with the
// real classes, sets them going, and prints what they did.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Parenting the new object under parent lets GetComponentInChildren on the parent reach this
// component, after the parent's own components.
T AddChild<T>(GameObject parent, string name) where T : MonoBehaviour, new()
{
	var child = new GameObject(name);
	child.transform.SetParent(parent.transform);
	return child.AddComponent<T>();
}

// An enumeration block whose child dropdown has three options and tells the block of a change.
DragEnumeration Enumeration(string name)
{
	var block = new GameObject(name).AddComponent<DragEnumeration>();
	var dropdown = AddChild<Dropdown>(block.gameObject, "Dropdown");
	dropdown.AddOptions(new List<Dropdown.OptionData> { new("zero"), new("one"), new("two") });
	// The listener drops the new index and only calls OnValueChanged; the dropdown fires it only
	// when its value actually changes.
	dropdown.onValueChanged.AddListener(_ => block.OnValueChanged());
	return block;
}

// Gives the block a child Text for its line number, which the tests expect RefreshLine to fill in.
DragExecution Execution(string name)
{
	var execution = new GameObject(name).AddComponent<DragExecution>();
	execution.LineNumber = AddChild<Text>(execution.gameObject, "LineNumber");
	return execution;
}

var module = new GameObject("Module").AddComponent<DragModule>();
module.NameText = AddChild<Text>(module.gameObject, "Name");
module.NameText.text = "Enumeration";
module.Index = 2;
module.ToolTipContent = "Picks one value of a list.";
// Press first, then hover: the press selects palette index 2, and the hover fills the static
// tooltip state printed below.
module.OnPointerDown(new PointerEventData());
module.OnPointerEnter(new PointerEventData());
Console.WriteLine($"Selected module: {DragManager.SelectedModule}");
Console.WriteLine($"Tooltip: {ToolTipManager.Title}: {ToolTipManager.Text} (at {ToolTipManager.Place.gameObject.name})");

var block = Enumeration("Drag3");
block.Start();
// The dropdown starts at 0, so assigning 2 is a change and fires the listener once; assigning 0
// here would fire nothing.
block.GetComponentInChildren<Dropdown>().value = 2;
Console.WriteLine($"Content: {block.Content.AsString}");
// History is static, so it holds every change recorded in this run; the foreach casts each entry
// to ChangeValue.
foreach (ChangeValue change in Operate.History)
	Console.WriteLine($"Undo history: {change.OldValue.AsString} -> {change.NewValue.AsString}");
// The saved line is space-separated "key:value" words, for example "t:Enumeration x:0 y:0 d:Drag3
// v:(n)2", which is why it is split on spaces below.
var line = block.Serial();
Console.WriteLine($"Serial: {line}");
var text = new DragText(line.Split(' '));
Console.WriteLine($"DragText: token {text.Index}, x {text.X}, y {text.Y}, name {text.DragName}, value {text.Data.AsString}");
// Rebuilds a block under the saved name and hands it the parsed value, as loading a file would.
var loaded = Enumeration(text.DragName);
loaded.OnLoad(text.Data);
Console.WriteLine($"Loaded: Content {loaded.Content.AsString}, option {loaded.GetComponentInChildren<Dropdown>().value}");

var align = new GameObject("Align").AddComponent<Align>();
align.OnCompose();
Console.WriteLine($"Align size: {align.Shape.sizeDelta.x} x {align.Shape.sizeDelta.y}");

// The outer block holds the inner one in its slots, so RefreshLine(1) numbers outer 1 and inner 2.
var outer = Execution("Outer");
var inner = Execution("Inner");
outer.InsertSlots = AddChild<DragSlots>(outer.gameObject, "Slots");
outer.InsertSlots.Slots.Add(inner);
outer.RefreshLine(1);
Console.WriteLine($"Line numbers: outer {outer.LineNumber.text}, inner {inner.LineNumber.text}");

// Compiles only when text is given; the second, argument-less Compile returns a result that is not
// used here.
if (args.Length > 0)
{
	var inscription = new Inscription();
	inscription.Compile(args[0]);
	inscription.Compile();
}
