using UnityEngine;

/// <summary>
/// Keeps what the tooltip shows: its title, its text and the place it stands at.
/// </summary>
public static class ToolTipManager
{
	public static string Title, Text;
	public static RectTransform Place;

	public static void OnModuleEnter(RectTransform place, string title, string text)
	{
		Place = place;
		Title = title;
		Text = text;
	}
}
