/*
 * Fills a hero detail tab with the hero's tieusu text, the LienKet and LienHop member groups, base
 * stats with a diamond graph, and dev bonuses. Show stores the view-only mode and assigns Hero.
 * The setter rebuilds at once when the object is active in the hierarchy; otherwise it sets a flag
 * that OnSwitch handles when the tab is switched on. versionHero keeps the hero's Version from the
 * last rebuild, so a repeat assignment or a tab switch redraws only after that Version changes.
 * Avatar cells are cloned from templates on demand and pooled across heroes, and Clean clears the
 * cached hero between uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class HeroDetailTabLienKet : UIGroup {
  public GameObject objLienKet;
  public GameObject objLienHop;
  public GameObject objLienKetNone;
  public GameObject objLienHopNone;
  public HeroAvatarActiveStatus lienketTemplate;
  public HeroAvatarActiveStatus lienhopTemplate;
  public TextMeshProUGUI effectLienKet;
  public TextMeshProUGUI effectLienHop;
  public RectTransform scrollContent;
  public TextMeshProUGUI tieusu;
  public Text tieusuSample;
  public RectTransform rectLienKet;
  public RectTransform rectLienHop;
  public TextMeshProUGUI baseInt;
  public TextMeshProUGUI baseStr;
  public TextMeshProUGUI baseAgi;
  public TextMeshProUGUI baseSoldier;
  public TextMeshProUGUI devInt;
  public TextMeshProUGUI devStr;
  public TextMeshProUGUI devAgi;
  public TextMeshProUGUI devSoldier;
  public DiamondGraph statGraph;

  /// <summary>
  /// When true, each member avatar takes its active state from the hero's own group flag instead of
  /// from the client model's owned heroes.
  /// </summary>
  bool isViewOnly;
  /// <summary>
  /// Space reserved above the story text; RefreshContent adds it to the measured text height plus a
  /// 10-unit margin to size the story panel.
  /// </summary>
  const float tieuSuTitleHeight = 44;
  /// <summary>
  /// Pooled cells where cell i shows member i of the current group; cells past the group's size are
  /// hidden, not destroyed, and reused by later heroes.
  /// </summary>
  List<HeroAvatarActiveStatus> listLienKet = new List<HeroAvatarActiveStatus>();
  List<HeroAvatarActiveStatus> listLienHop = new List<HeroAvatarActiveStatus>();

  /// <summary>
  /// isViewOnly is set before Hero so that a rebuild started by the setter already uses the new
  /// mode.
  /// </summary>
  public void Show(HeroModel hero, bool viewOnly) {
    isViewOnly = viewOnly;
    Hero = hero;
  }

  /// <summary>
  /// With _hero null, the next assignment of any hero counts as a change and forces a rebuild.
  /// </summary>
  public void Clean() {
    versionHero = 0;
    _hero = null;
    isViewOnly = false;
  }

  private HeroModel _hero;
  /// <summary>
  /// Set when the hero changes while the tab is inactive; OnSwitch rebuilds and clears it.
  /// </summary>
  private bool needRefreshContent = false;
  private int versionHero;
  public HeroModel Hero {
    set {
      // The second test catches changes made in place to the same model: with versionHero 3 and
      // _hero.Version now 4, the same reference still triggers a rebuild.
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

  void RefreshContent() {
    // Recorded first so later setter and OnSwitch checks compare against this rebuild.
    versionHero = _hero.Version;
    // Tieu su
    HeroStoryInfo storyInfo = HeroStoryInfo.mapInfo[_hero.HeroInfo.Story];
    // The story height is measured with the legacy Text sample at its own width; scaleFactor 1
    // keeps the canvas scale out of the measured height.
    var tsSize = tieusuSample.rectTransform.rect.size;
    TextGenerationSettings generationSettings = tieusuSample.GetGenerationSettings(tsSize);
    generationSettings.scaleFactor = 1.0f;
    float tieusuHeight = tieusuSample.cachedTextGeneratorForLayout.GetPreferredHeight(storyInfo.Story, generationSettings);
    // Example: text measuring 200 gives a story panel of 44 + 200 + 10 = 254.
    float storyHeight = tieuSuTitleHeight + tieusuHeight + 10;
    RectTransform rectStory = tieusu.transform.parent as RectTransform;
    rectStory.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, storyHeight);
    tieusu.text = storyInfo.Story;

    // The 20 covers the two 10-unit gaps between the three stacked blocks; with sections of 300
    // and 200 and a story of 254, the content height is 774.
    float contentHeight = rectLienKet.rect.size.y + rectLienHop.rect.size.y + storyHeight + 20;
    scrollContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);

    // Each block's y is the previous block's y minus its height minus 10. This reads the story
    // height just set above, so the resize must come first. Story at y 0 with height 254 puts
    // LienKet at -264; with LienKet height 300, LienHop goes to -574.
    var pos = rectLienKet.anchoredPosition;
    pos.y = rectStory.anchoredPosition.y - rectStory.rect.size.y - 10;
    rectLienKet.anchoredPosition = pos;
    pos = rectLienHop.anchoredPosition;
    pos.y = rectLienKet.anchoredPosition.y - rectLienKet.rect.size.y - 10;
    rectLienHop.anchoredPosition = pos;

    // lien ket
    objLienKet.SetActive(_hero.HeroInfo.LienKet > 0);
    objLienKetNone.SetActive(_hero.HeroInfo.LienKet == 0);
    if (_hero.HeroInfo.LienKet > 0) {
      UIHelper.SetHeroLienKetEffect(effectLienKet, _hero.HeroInfo, _hero.IsActiveLienKet);
      ClientModel Model = GameFlow.Instance.ClientModel;
      LienKetInfo LKInfo = LienKetInfo.mapInfo[_hero.HeroInfo.LienKet];
      // The loop is fixed at five slots, so members past index 4 never get a cell. After a
      // five-member hero, a three-member group reuses cells 0–2 and hides cells 3–4.
      for (int i = 0; i < 5; i++) {
        if (i < LKInfo.heroes.Length) {
          HeroAvatarActiveStatus heroAvatar = null;
          // Cells are appended in index order, so a count no greater than i means cell i does not
          // exist yet.
          if (i + 1 > listLienKet.Count) {
            heroAvatar = GameObject.Instantiate<HeroAvatarActiveStatus>(lienketTemplate);
            heroAvatar.gameObject.SetActive(true);
            // The clone is attached to the template's parent, then its local position is reset to
            // zero and its scale to one.
            heroAvatar.transform.SetParent(lienketTemplate.transform.parent, true);
            heroAvatar.transform.localPosition = Vector3.zero;
            heroAvatar.transform.localScale = Vector3.one;
            listLienKet.Add(heroAvatar);
          } else {
            heroAvatar = listLienKet[i];
            heroAvatar.gameObject.SetActive(true);
          }
          // In view-only mode every avatar shares the hero's IsActiveLienKet flag. Otherwise each
          // avatar is active when the client model returns that member from GetHero.
          bool isActive = _hero.IsActiveLienKet;
          if (!isViewOnly) {
            isActive = Model.GetHero(LKInfo.heroes[i]) != null;
          }
          // The last argument is true for all but the last member; three members give true, true,
          // false.
          heroAvatar.SetHero(HeroInfo.mapInfo[LKInfo.heroes[i]], isActive, i < LKInfo.heroes.Length - 1);
        } else {
          if (i < listLienKet.Count) {
            listLienKet[i].gameObject.SetActive(false);
          }
        }
      }
    }

    // lien hop
    objLienHop.SetActive(_hero.HeroInfo.LienHop > 0);
    objLienHopNone.SetActive(_hero.HeroInfo.LienHop == 0);
    if (_hero.HeroInfo.LienHop > 0) {
      UIHelper.SetHeroLienHopEffect(effectLienHop, _hero.HeroInfo, _hero.IsActiveLienHop);
      ClientModel Model = GameFlow.Instance.ClientModel;
      LienHopInfo LHInfo = LienHopInfo.mapInfo[_hero.HeroInfo.LienHop];
      for (int i = 0; i < 5; i++) {
        if (i < LHInfo.heroes.Length) {
          HeroAvatarActiveStatus heroAvatar = null;
          if (i + 1 > listLienHop.Count) {
            heroAvatar = GameObject.Instantiate<HeroAvatarActiveStatus>(lienhopTemplate);
            heroAvatar.gameObject.SetActive(true);
            heroAvatar.transform.SetParent(lienhopTemplate.transform.parent, true);
            heroAvatar.transform.localPosition = Vector3.zero;
            heroAvatar.transform.localScale = Vector3.one;
            listLienHop.Add(heroAvatar);
          } else {
            // As in the first group, reused cells are re-activated, so a cell hidden by a smaller
            // previous group shows again.
            heroAvatar = listLienHop[i];
            heroAvatar.gameObject.SetActive(true);
          }
          bool isActive = _hero.IsActiveLienHop;
          if (!isViewOnly) {
            isActive = Model.GetHero(LHInfo.heroes[i]) != null;
          }
          heroAvatar.SetHero(HeroInfo.mapInfo[LHInfo.heroes[i]], isActive, i < LHInfo.heroes.Length - 1);
        } else {
          if (i < listLienHop.Count) {
            listLienHop[i].gameObject.SetActive(false);
          }
        }
      }
    }

    // su menh
    baseInt.text = _hero.HeroInfo.Intelligence.ToString();
    baseStr.text = _hero.HeroInfo.Strength.ToString();
    baseAgi.text = _hero.HeroInfo.Agility.ToString();
    baseSoldier.text = _hero.HeroInfo.Soldiers.ToString();
    // Each graph value is the stat divided by 105, so a Strength of 84 gives 0.8. Setup receives
    // them in Str, Agi, Int, Sol order.
    float valueStr = _hero.HeroInfo.Strength / 105f;
    float valueAgi = _hero.HeroInfo.Agility / 105f;
    float valueInt = _hero.HeroInfo.Intelligence / 105f;
    float valueSol = _hero.HeroInfo.Soldiers / 105f;
    statGraph.Setup(valueStr, valueAgi, valueInt, valueSol);

    // Each dev bonus comes from DataHelper for this hero and is shown with a leading "+".
    devInt.text = string.Format("+{0}", DataHelper.HeroDevIntelligence(_hero));
    devStr.text = string.Format("+{0}", DataHelper.HeroDevStrength(_hero));
    devAgi.text = string.Format("+{0}", DataHelper.HeroDevAgility(_hero));
    devSoldier.text = string.Format("+{0}", DataHelper.HeroDevSoldier(_hero));
  }

  /// <summary>
  /// Deactivation is ignored. On activation the tab rebuilds only when a change was deferred or the
  /// hero's Version has moved since the last rebuild.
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
