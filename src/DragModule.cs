/*
 * Palette entry for one block kind: a press selects module Index through DragManager, and hovering
 * shows its name and ToolTipContent beside its rect through ToolTipManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragModule : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
{
	public Text NameText;
	public Image ComImage;
	public int Index;
	public string ToolTipContent;

	public Color ComColor, BackColor;
	public Dictionary<string, GameObject> DragGO;
	public List<int> ComposeInfo;

	public void OnPointerDown(PointerEventData eventData)
	{
		DragManager.SelectModule(Index);
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		ToolTipManager.OnModuleEnter(transform as RectTransform, NameText.text, ToolTipContent);
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
