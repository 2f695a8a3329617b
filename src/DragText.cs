/*
 * Reads back one block from the words DragSolver.Serial writes: position, object name, token index
 * and value. Each word is known by its two-char prefix; unknown words are skipped, and a later
 * word overrides an earlier one.
 */
using December;

/// <summary>
/// 拖拽模块
/// </summary>
public struct DragText
{
	public float X, Y;
	public string DragName;
	public IMemory Data;
	public bool Folded;

	public string MultiName;

	public long Index;

	public DragText(string[] words)
	{
		X = 0f;
		Y = 0f;
		DragName = "Drag3";
		Data = new MEmpty();
		Folded = false;
		MultiName = "";
		Index = (long)DragToken.Enumeration;

		foreach(var word in words)
		{
			if(word.StartsWith("t:"))
			{
				var head = word.Substring(2);
				// A t: name missing from AllDragTokens gives Reference; with no t: word, the index
				// stays Enumeration.
				if (DragManager.AllDragTokens.ContainsKey(head))
					Index = DragManager.AllDragTokens[head];
				else
					Index = (long)DragToken.Reference;
				continue;
			}

			if(word.StartsWith("x:"))
			{
				X = float.Parse(word.Substring(2));
				continue;
			}
			if(word.StartsWith("y:"))
			{
				Y = float.Parse(word.Substring(2));
				continue;
			}
			if(word.StartsWith("d:"))
			{
				DragName = word.Substring(2);
				continue;
			}

			if(word.StartsWith("v:"))
			{
				// 格式应该是 v:<omscc>
				if(word[2] != '(' || word[4] != ')')
					continue;

				var v = word.Substring(5);
				switch(word[3])
				{
					case 'o': Data = null; break;
					case 'n': Data = Number64.Deserialize(v); break;
					case 's': Data = MString.Deserialize(v); break;
					case 'c': Data = MColor.Deserialize(v); break;
				}
				continue;
			}

			if(word.StartsWith("f:"))
			{
				Folded = true;
			}
			if(word.StartsWith("m:"))
			{
				MultiName = word.Substring(2);
			}
		}
	}
}
