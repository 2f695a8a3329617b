/*
 * Dropdown block whose value is the ValueList entry at the selected index, or the index itself as
 * a Number64 when that list is null or empty. The static item and value lists are shared by every
 * instance unless a subclass overrides ItemList or ValueList. Serial writes the index, and OnLoad
 * reads it back.
 */
using System;
using System.Collections.Generic;
using December;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragEnumeration : DragSolver
{
	static string[] items;
	static List<IMemory> values;
	/// <summary>
	/// 是否带操作
	/// </summary>
	public bool WithOperate;

	public virtual string[] ItemList => items;
	public virtual List<IMemory> ValueList => values;

	public DragEnumeration()
	{
		TokenIndex = (long)DragToken.Enumeration;
		BaseTokenIndex = (long)DragToken.Reference;
		isDragSrc = true;
		canDrag = true;
	}

	int Index;

	public void Start()
	{
		var dd = GetComponentInChildren<Dropdown>();
		if (dd != null)
		{
			int index = dd.value;
			if (ItemList != null && ItemList.Length != 0)
			{
				dd.ClearOptions();
				var dop = new List<Dropdown.OptionData>();
				foreach (var s in ItemList)
				{
					dop.Add(new Dropdown.OptionData(s));
				}

				dd.AddOptions(dop);
			}

			


			// WithOperate is off while the dropdown is set, so a change event raised meanwhile
			// records no ChangeValue.
			WithOperate = false;
			dd.value = index;
			if (ValueList != null && ValueList.Count > 0)
			{
				Content = ValueList[index];
			}
			else
				Content = Number64.One * index;

			WithOperate = true;
		}
	}

	public override void OnLoad(IMemory v)
	{
		WithOperate = false;
		Index = (int)v.AsNumber;
		var dd = gameObject.GetComponentInChildren<Dropdown>();

		// An index outside the options falls back to 0, e.g. 5 with three options.
		if (Index < 0 || Index >= dd.options.Count)
			Index = 0;

		if (ValueList != null && ValueList.Count > 0)
		{
			dd.value = Index;
			Content = ValueList[Index];
		}
		else
		{
			Content = Number64.One * Index;
			dd.value = (int)Content.AsNumber;
		}
		WithOperate = true;
	}

	public override string Serial()
	{
		Number64 index;
		// Stores a position rather than the value: the ValueList index of Content, which OnLoad
		// reads back.
		if (ValueList != null && ValueList.Count > 0)
			index = ValueList.IndexOf(Content);
		else
			index = Content.AsNumber;
		return $"t:{TokenName} x:{Shape.position.x} y:{Shape.position.y} d:{gameObject.name} v:{index.Serialize()}";
	}

	public override void OnValueChanged()
	{
		var oldvalue = Content;
		var dd = gameObject.GetComponentInChildren<Dropdown>();
		if (ValueList != null && ValueList.Count > 0)
			Content = ValueList[dd.value];
		else
			Content = Number64.One * dd.value;

		if (WithOperate)
			Operate.Do(new ChangeValue(this, oldvalue, Content));
	}
}
