/*
 * Holds editor-assigned lists of RectTransforms and references to several UI widgets. It has no
 * behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialClickUI : MonoBehaviour {
	public List<RectTransform> lastSiblingRects;
	public List<RectTransform> regionRects;

	public HeroSelectList heroSelectList;
	public UnityEngine.UI.Slider slider;
	public QuestTabMain questMain;
	public InventoryGridEquipmentUI gridEquipment;
	public List<RectTransform> kingdomMainSoldierResearchCells;
	public List<RectTransform> kingdomRecruitMainSoldiers;
}
