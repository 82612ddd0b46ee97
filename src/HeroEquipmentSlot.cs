/*
 * Shows one equipment or seal slot: an empty placeholder when the item is null or IsEmpty,
 * otherwise the item cell with its overview, plus the change control when not view-only and one is
 * assigned.
 */
using UnityEngine;

public class HeroEquipmentSlot : MonoBehaviour {
  public GameObject objNone;
  public GameObject objChange;
  public GameObject objSealLocked;
  public EquipmentCellUI cellEquip;

  public void ShowEquip(Equipment equip, int ownerId, bool viewOnly = false) {
    objNone.gameObject.SetActive(equip == null || equip.IsEmpty);
    cellEquip.gameObject.SetActive(equip != null && !equip.IsEmpty);
    if (objChange != null) {
      objChange.SetActive(!viewOnly);
    }
    if (equip != null && !equip.IsEmpty) {
      cellEquip.ShowEquipOverview(equip, ownerId);
    }
  }

  /// <summary>
  /// The locked marker appears only on an empty slot whose sealLocked is true; a filled slot always
  /// hides it.
  /// </summary>
  public void ShowSeal(Equipment equip, bool sealLocked, int ownerId, bool viewOnly = false) {
    objNone.gameObject.SetActive(equip == null || equip.IsEmpty);
    cellEquip.gameObject.SetActive(equip != null && !equip.IsEmpty);
    if (objChange != null) {
      objChange.SetActive(!viewOnly);
    }
    if (equip != null && !equip.IsEmpty) {
      objSealLocked.SetActive(false);
      cellEquip.ShowSealOverview(equip);
    } else {
      objSealLocked.SetActive(sealLocked);
    }
  }
}
