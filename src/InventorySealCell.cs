/*
 * Shows one seal slot in one of three states: no equipment, empty equipment, or a seal with its
 * overview and selection mark.
 */
using System;
using Tacticsoft;
using UnityEngine;

public class InventorySealCell : MonoBehaviour 
{
	public int Index {get; set;}
	public EquipmentCellUI sealCell;
	public GameObject objNone;
	public GameObject objContent;
	public GameObject objUnplug;
	public GameObject objSelected;

	/// <summary>
	/// A null equip shows objNone only, and an empty one shows objNone and objUnplug. Otherwise
	/// objContent is shown and the selection mark refreshed; objSelected is left untouched in the
	/// other two states.
	/// </summary>
	public void Show(Equipment equip, bool selected = false, int ownerId = 0)
    {
        if (objUnplug != null) {
            objUnplug.SetActive(equip != null && equip.IsEmpty);
        }
        if (objNone != null)
        {
            objNone.SetActive(equip == null || equip.IsEmpty);
        }
		this.objContent.SetActive (equip != null && !equip.IsEmpty);
        if (equip != null && !equip.IsEmpty)
        {
            this.sealCell.ShowSealOverview(equip);
            RefreshSelected(selected);
        }
    }

    public void RefreshSelected(bool selected)
    {
        if (objSelected != null)
        {
            objSelected.SetActive(selected);
        }
    }
}
