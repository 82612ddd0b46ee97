/*
 * Shows a hero's three ChienPhap and three MuuLuoc slots and its skill, and opens the dialogs that
 * act on them. It uses the same deferred refresh as the other tab: Show sets the mode and Hero,
 * and the setter rebuilds now or leaves it to OnSwitch, keyed by the hero's Version. ShowCP and
 * ShowML open the detail dialog for a filled slot, or the learn dialog for an empty one when not
 * view-only. Dialogs open asynchronously through GameUI, and their callbacks send GameFlow
 * requests. Most success paths close the dialog and call RefreshContent, and each dialog's last
 * callback releases it back to GameUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class HeroDetailTabSkill : UIGroup {
  public Sprite sprTacticsNone;
  public Image[] chienphapImages;
  public Image[] muuluocImages;
  public Image skillImage;
  public TextMeshProUGUI skillName;
  public TextMeshProUGUI skillInfo;
  public TextMeshProUGUI skillEffect;
  public GameObject objIncSkillExp;
  public GameObject objChangeSkill;
  public TextMeshProUGUI skillLevel;
  public TextMeshProUGUI skillExp;
  public Slider skillExpBar;
  public GameObject groupSkill;

  HeroModel _hero;
  bool needRefreshContent = false;
  /// <summary>
  /// In view-only mode the empty-slot markers and skill buttons are hidden and tapping an empty
  /// slot does nothing.
  /// </summary>
  bool isViewOnly = false;
  int versionHero;

  /// <summary>
  /// The mode is set before Hero so a rebuild started by the setter uses it.
  /// </summary>
  public void Show(HeroModel hero, bool viewOnly) {
    isViewOnly = viewOnly;
    Hero = hero;
  }

  /// <summary>
  /// Clearing the cached hero makes the next assignment of any hero count as a change.
  /// </summary>
  public void Clean() {
    versionHero = 0;
    _hero = null;
    isViewOnly = false;
  }

  public HeroModel Hero {
    set {
      // A repeat assignment of the same model still rebuilds when its Version differs from the one
      // seen at the last rebuild.
      if (_hero != value || (_hero != null && versionHero != _hero.Version)) {
        _hero = value;
        if(gameObject.activeInHierarchy) {
          RefreshContent();
        } else {
          needRefreshContent = true;
        }
      }
    }
  }

  /// <summary>
  /// A slot id above 0 counts as filled. full is true only when all three ChienPhap slots are
  /// filled, and it is passed to the detail dialog. An empty slot opens learning with type 1.
  /// </summary>
  public void ShowCP(int index) {
    if (_hero.ChienPhap[index] > 0) {
      bool full = _hero.ChienPhap[0] > 0 && _hero.ChienPhap[1] > 0 && _hero.ChienPhap[2] > 0;
      ShowBinhPhap(_hero.ChienPhap[index], index, full);
    } else {
      if (!isViewOnly) {
        LearnBinhPhap(index, 1);
      }
    }
  }

  /// <summary>
  /// The MuuLuoc counterpart of ShowCP, checking its own three slots and learning with type 2.
  /// </summary>
  public void ShowML(int index) {
    if (_hero.MuuLuoc[index] > 0) {
      bool full = _hero.MuuLuoc[0] > 0 && _hero.MuuLuoc[1] > 0 && _hero.MuuLuoc[2] > 0;
      ShowBinhPhap(_hero.MuuLuoc[index], index, full);
    } else {
      if (!isViewOnly) {
        LearnBinhPhap(index, 2);
      }
    }
  }

  public void ChangeSkill() {
    DoChangeSkill();
  }

  /// <summary>
  /// The close callback only releases the dialog; unlike the other dialogs, this path does not call
  /// RefreshContent itself.
  /// </summary>
  public void UpgradeSkill() {
    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroAddSkillExpUI>(
      "UI/HeroAddSkillExpUI",
      (addSkillExpUI) => {
        addSkillExpUI.Show(_hero, DataHelper.HeroAddSkillExpItems(), ()=>{
          GameUI.Instance.ReleaseUI(addSkillExpUI, true);
        });
      }
    );
  }

  /// <summary>
  /// The dialog's first callback receives the cash cost and sends the change request, and on
  /// success shows the returned skill id. The tab is rebuilt only in the close callback, just
  /// before the dialog is released.
  /// </summary>
  void DoChangeSkill() {
    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroChangeSkillUI>(
      "UI/HeroChangeSkillUI",
      (changeSkillUI) => {
        changeSkillUI.Show(_hero, (int costCash) => {
          GameFlow.Instance.NET_ChangeHeroSkill(_hero.Id, costCash, (ChangeHeroSkillResponse response) => {
            if (response.Success) {
              changeSkillUI.ShowRandomSkill(response.NewSkillId);
            }
          }, true);
        }, ()=>{
          RefreshContent();
          GameUI.Instance.ReleaseUI(changeSkillUI, true);        
        });
      }
    );    
  }

  /// <summary>
  /// The three callbacks handle destroy, swap and close. Destroy and swap close the dialog and
  /// rebuild the tab only on success, so on failure the dialog stays open.
  /// </summary>
  void ShowBinhPhap(int binhphapId, int index, bool full) {
    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChienPhapDetailUI>(
      "UI/ChienPhapDetailUI",
      (cpUI) => {
        cpUI.Show(binhphapId, index, full, isViewOnly,
          ()=>{
            GameFlow.Instance.NET_DestroyBinhPhap(_hero.Id, binhphapId, (bool success) => {
              if (success) {
                cpUI.Close();
                RefreshContent();
              }
            });
          },
          () => {
            GameFlow.Instance.NET_SwapBinhPhap(_hero.Id, binhphapId, (bool success) => {
              if (success) {
                cpUI.Close();
                RefreshContent();
              }
            });
          },
          ()=>{
            GameUI.Instance.ReleaseUI(cpUI, true);        
          }
        );
      }
    );
  }

  /// <summary>
  /// Lists items the hero could learn into this slot: ids 26–37 for type 1 and 38–49 otherwise. An
  /// item is skipped when its Params[0] matches any of the pack's three slot ids, or when the
  /// inventory count is zero. Example: if MuuLuoc slot 0 holds id X, any item in 38–49 whose
  /// Params[0] is X is left out.
  /// </summary>
  void LearnBinhPhap(int slot, int type) {
    List<int> items = new List<int>();
    InventoryModel inventory = GameFlow.Instance.ClientModel.Inventory;
    int start = type == 1 ? 26 : 38;
    int end = type == 1 ? 37 : 49;
    PackChienPhap packBinhPhap = type == 1 ? _hero.ChienPhap : _hero.MuuLuoc;
    for (int i = start; i <= end; i++) {
      ItemInfo itemInfo = ItemInfo.mapInfo[i];
      if (itemInfo.Params[0] == packBinhPhap[0] || itemInfo.Params[0] == packBinhPhap[1] || itemInfo.Params[0] == packBinhPhap[2]) {
        continue;
      }
      int count = inventory.GetItemCount(i);
      if (count > 0) {
        items.Add(i);
      }
    }
    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroLearnBinhPhapUI>(
      "UI/HeroLearnBinhPhapUI",
      (learnBinhPhapUI) => {
        learnBinhPhapUI.Show(type, _hero, items, 
          (int itemId) => {
            // The parameters are the hero id and target slot, and the quantity is 1; on success
            // the dialog closes and the tab is rebuilt.
            GameFlow.Instance.NET_UseItemHero(itemId, new int[]{_hero.Id, slot}, 1, (bool success) => {
              if (success) {
                learnBinhPhapUI.Close();
                RefreshContent();
              }
            });
          },
          ()=>{
            GameUI.Instance.ReleaseUI(learnBinhPhapUI, true);        
          }
        );
      }
    );
  }

  void RefreshContent() {
    versionHero = _hero.Version;
    // Each slot image must have two children: child 0, shown only for an empty slot outside
    // view-only mode, and child 1, a text object holding the name of a filled slot.
    for (int i = 0; i < 3; i++) {
      GameObject objLockedName = chienphapImages[i].transform.GetChild(1).gameObject;
      if (_hero.ChienPhap[i] > 0) {
        chienphapImages[i].sprite = UIHelper.GetChienPhapIcon(_hero.ChienPhap[i]);
        chienphapImages[i].transform.GetChild(0).gameObject.SetActive(false);
        objLockedName.SetActive(true);
        objLockedName.GetComponent<TextMeshProUGUI>().text = ChienPhapInfo.mapInfo[_hero.ChienPhap[i]].Name;
      } else {
        chienphapImages[i].sprite = sprTacticsNone;
        chienphapImages[i].transform.GetChild(0).gameObject.SetActive(!isViewOnly);
        objLockedName.SetActive(false);
      }
    }
    for (int i = 0; i < 3; i++) {
      GameObject objLockedName = muuluocImages[i].transform.GetChild(1).gameObject;
      if (_hero.MuuLuoc[i] > 0) {
        muuluocImages[i].sprite = UIHelper.GetChienPhapIcon(_hero.MuuLuoc[i]);
        muuluocImages[i].transform.GetChild(0).gameObject.SetActive(false);
        objLockedName.SetActive(true);
        objLockedName.GetComponent<TextMeshProUGUI>().text = ChienPhapInfo.mapInfo[_hero.MuuLuoc[i]].Name;
      } else {
        muuluocImages[i].sprite = sprTacticsNone;
        muuluocImages[i].transform.GetChild(0).gameObject.SetActive(!isViewOnly);
        objLockedName.SetActive(false);
      }
    }

    // An id of 0 or less hides the whole skill group and skips the updates below.
    groupSkill.SetActive(_hero.KyNang.Id > 0);
    if (_hero.KyNang.Id > 0) {
      UIHelper.SetHeroSkill(skillName, _hero);
      skillLevel.text = _hero.KyNang.Level.ToString();
      skillInfo.text = SkillOfHeroInfo.mapInfo[_hero.KyNang.Id].Description;
      skillEffect.text = UIHelper.HeroSkillEffect(_hero);
      // The exp text is hidden from level 5 on, and the bar is forced full only at exactly level
      // 5. Otherwise the bar is SkillExp / SkillExpUp, so 30 of 120 gives 0.25.
      skillExp.gameObject.SetActive(_hero.KyNang.Level < 5);
      if(_hero.KyNang.Level < 5) {
        skillExp.text = string.Format("{0}/{1}", _hero.SkillExp, _hero.SkillExpUp);  
      }
      skillExpBar.value = _hero.KyNang.Level == 5 ? 1 : _hero.SkillExp / (float)_hero.SkillExpUp;
      skillImage.sprite = UIHelper.GetSkillIcon(_hero.KyNang.Id);
      objIncSkillExp.SetActive(!isViewOnly);
      objChangeSkill.SetActive(!isViewOnly);
    }
  }
  
  /// <summary>
  /// Deactivation is ignored; activation rebuilds only after a deferred change or a Version change.
  /// </summary>
  protected override void OnSwitch(bool active) {
    if (!active) {
      return;
    }
    if (needRefreshContent || (_hero != null && versionHero != _hero.Version)) {
      RefreshContent();
      needRefreshContent = false;
    }
  }
}
