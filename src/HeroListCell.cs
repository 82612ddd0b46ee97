/*
 * Shows one hero in a list slot, using one of four panel groups picked by a mode number, and
 * raises click events for the tactic and equipment slots. Show stores the hero, swaps the visible
 * group and calls RefreshView to fill it. In mode 0, Update redraws the job countdown once per
 * whole second of Time.time. OnDisable and OnEnable carry over a refresh that was missed while the
 * cell was disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event carries the clicked cell and a slot index. The class is serializable so that listeners
/// can be wired in the inspector.
/// </summary>
[System.Serializable]
public class ClickHeroTacticsData : UnityEngine.Events.UnityEvent<HeroListCell, int>
{
}

/// <summary>
/// This event has the same signature as the tactics event, and ShowEquip raises it with an
/// equipment slot index.
/// </summary>
[System.Serializable]
public class ClickHeroEquipmentData : UnityEngine.Events.UnityEvent<HeroListCell, int>
{
}

public class HeroListCell : MonoBehaviour
{
    public GameObject objContent;
    public TextMeshProUGUI textEmpty;

    #region View Left

    public HeroDetailCell heroDetail;
    public TextMeshProUGUI nameLeft;
    public Image kingdom;
    /// <summary>
    /// The array is indexed by view mode, so it needs an entry for every mode that Show may
    /// receive.
    /// </summary>
    public UIGroup[] groupViews;

    public TextMeshProUGUI funcLeft;
    public GameObject objfuncEmptyLeft;
    public TextMeshProUGUI jobLeft;
    public GameObject objJobEmptyLeft;
    public TextMeshProUGUI cityLeft;

    // Equipment
    public HeroEquipmentSlot slotHelmet;
    public HeroEquipmentSlot slotArmor;
    public HeroEquipmentSlot slotWeapon;
    public HeroEquipmentSlot slotRiding;
    public HeroEquipmentSlot slotBoots;
    public HeroEquipmentSlot slotGloves;

    // Stat
    public TextMeshProUGUI statIntel;
    public TextMeshProUGUI statStrength;
    public TextMeshProUGUI statAgility;
    public TextMeshProUGUI statSoldier;
    public TextMeshProUGUI statAge;
    public TextMeshProUGUI statLoyal;

    public UnityEngine.GameObject objRetire;
    public UnityEngine.GameObject objLoyalInc;

    // Tactics
    public TextMeshProUGUI skillName;
    public TextMeshProUGUI skillLevel;
    public Image skillIcon;
    public Sprite sprTacticsNone;
    public Image[] chienphapIcons;
    public Image[] muuluocIcons;

    #endregion

    public Image statType;
    public TextMeshProUGUI statValue;

    /// <summary>
    /// HeroListRow passes row*2 for the left cell and row*2+1 for the right cell.
    /// </summary>
    public int Index { get; private set; }
    HeroModel hero;

    /// <summary>
    /// This flag is true while the status panel has a live job countdown. RefreshTimers does
    /// nothing while it is false.
    /// </summary>
    bool leftTimerRunning = false;
    /// <summary>
    /// The value -1 never matches a whole-second Time.time, so the first Update in mode 0 always
    /// refreshes.
    /// </summary>
    int preSec = -1;
    bool needRefreshTimer = false;

    /// <summary>
    /// The initial value 0 assumes groupViews[0] starts visible, because Show only toggles groups
    /// when the mode changes.
    /// </summary>
    int viewMode = 0;
    // 0: Status, 1: Equipment, 2: Point, 3: Tactic

    public ClickHeroTacticsData onSelectCP;
    public ClickHeroTacticsData onSelectML;
    public ClickHeroEquipmentData onSelectEquip;

    public void Show(int index, HeroModel heroModel, int sType, int mode = 0)
    {
        Index = index;
        hero = heroModel;

        // Cells without objContent skip the empty-state handling, so they need a non-null hero.
        if (objContent != null)
        {
            objContent.SetActive(hero != null);
            textEmpty.gameObject.SetActive(hero == null);
            if (hero == null)
            {
                // The countdown is stopped so that RefreshTimers does not read the job of a null
                // hero.
                leftTimerRunning = false;
                return;
            }
        }

        statType.sprite = CaldaRenAssets.GetFilterSprite(sType);
        UIHelper.SetHeroStat(sType, hero, statValue);

        heroDetail.ShowHero(hero);

        UIHelper.SetHeroName(nameLeft, heroModel, false);
        kingdom.sprite = UIHelper.GetKingdomIcon(hero.HeroInfo.Kingdom);

        // Only the old group and the new group are toggled. For example, going from mode 0 to mode
        // 3 turns groupViews[0] off and groupViews[3] on.
        if (mode != viewMode)
        {
            groupViews[viewMode].Switch(false);
            groupViews[mode].Switch(true);
            viewMode = mode;
        }

        RefreshView();
    }

    public void ShowCP(int index)
    {
        onSelectCP.Invoke(this, index);
    }

    public void ShowML(int index)
    {
        onSelectML.Invoke(this, index);
    }

    public void ShowEquip(int index)
    {
        onSelectEquip.Invoke(this, index);
    }

    void OnEnable()
    {
        // This redraws a countdown that went stale while the cell was disabled and not receiving
        // Update.
        if (needRefreshTimer)
        {
            needRefreshTimer = false;
            RefreshTimers();
        }
    }

    void OnDisable()
    {
        // A disabled behaviour gets no Update calls, so a cell in the status view marks its
        // countdown to be redrawn on re-enable.
        needRefreshTimer = viewMode == 0;
    }

    void Update()
    {
        if (viewMode == 0)
        {
            // Comparing whole seconds limits redraws to one per second. At Time.time 12.3 a
            // refresh sets preSec to 12, so at 12.9 nothing is redrawn.
            var second = (int)Time.time;
            if (second != preSec)
                RefreshTimers();
        }
    }

    void RefreshView()
    {
        switch (viewMode)
        {
            case 0:
                // A FuncId above zero shows the function and the occupied castle at Func.CastleId.
                // Otherwise the empty object shows, and the city falls back to the kingdom's
                // capital from CastleInfo.
                funcLeft.gameObject.SetActive(hero.Func.FuncId > 0);
                objfuncEmptyLeft.SetActive(hero.Func.FuncId <= 0);
                if (hero.Func.FuncId > 0)
                {
                    funcLeft.text = hero.FuncInfo.Name.Replace("Quan", string.Empty);
                    var cityId = hero.Func.CastleId;
                    var castle = GameFlow.Instance.ClientModel.UserCastles.OccupiedCastles[cityId];
                    cityLeft.text = castle.CastleInfo.Name;
                }
                else
                {
                    var cityId = GameFlow.Instance.ClientModel.KingdomInfo.Capital;
                    var castle = CastleInfo.mapInfo[cityId];
                    cityLeft.text = castle.Name;
                }

                // The countdown is re-armed here, and RefreshTimers then decides from the hero's
                // job whether it keeps running.
                leftTimerRunning = true;
                RefreshTimers();
                break;
            case 1:
                slotHelmet.ShowEquip(hero.Helmet, hero.Id, false);
                slotArmor.ShowEquip(hero.Armor, hero.Id, false);
                slotWeapon.ShowEquip(hero.Weapon, hero.Id, false);
                slotRiding.ShowEquip(hero.Riding, hero.Id, false);
                slotGloves.ShowEquip(hero.Gloves, hero.Id, false);
                slotBoots.ShowEquip(hero.Boots, hero.Id, false);
                break;
            case 2:
                {
                    // The age effect is computed once and applied to all four stats.
                    int ageEffect = DataHelper.HeroAgeEffect(hero);
                    statIntel.text = UIHelper.HeroStats(DataHelper.HeroLevelIntelligence(hero), hero.Intelligence, ageEffect);
                    statStrength.text = UIHelper.HeroStats(DataHelper.HeroLevelStrength(hero), hero.Strength, ageEffect);
                    statAgility.text = UIHelper.HeroStats(DataHelper.HeroLevelAgility(hero), hero.Agility, ageEffect);
                    statSoldier.text = UIHelper.HeroStats(DataHelper.HeroLevelSoldiers(hero), hero.SoldiersBase, ageEffect);
                    
                    int age = hero.Age(ClientModel.ServerNow);
                    statAge.text = UIHelper.HeroAge(age);
                    // The retire object shows at age 70 or above.
                    objRetire.SetActive(age >= 70);

                    statLoyal.text = hero.Loyal.ToString();
                    statLoyal.color = UIHelper.LoyalColor(hero.Loyal);
                    // The loyalty increase object shows only while loyalty is below 110.
                    objLoyalInc.SetActive(hero.Loyal < 110);
                } 
                break;
            case 3:
                {
                    skillName.text = SkillOfHeroInfo.mapInfo[hero.KyNang.Id].Name;
                    // incLv is the bonus of TotalLevel over Level. Level 3 with TotalLevel 5 shows
                    // "(3+2)" with the +2 in green, and no bonus shows just "(3)".
                    var incLv = hero.KyNang.TotalLevel - hero.KyNang.Level;
                    skillLevel.text = incLv <= 0 ? string.Format("({0})", hero.KyNang.Level) : string.Format("({0}<color=#00ff00>+{1}</color>)", hero.KyNang.Level, incLv);
                    skillIcon.sprite = UIHelper.GetSkillIcon(hero.KyNang.Id);

                    // CP
                    for (int i = 0; i < 3; i++)
                    {
                        if (hero.ChienPhap[i] > 0)
                        {
                            chienphapIcons[i].sprite = UIHelper.GetChienPhapIcon(hero.ChienPhap[i]);
                            chienphapIcons[i].transform.GetChild(0).gameObject.SetActive(false);
                        }
                        else
                        {
                            chienphapIcons[i].sprite = sprTacticsNone;
                            chienphapIcons[i].transform.GetChild(0).gameObject.SetActive(true);
                        }

                    }
                    // ML
                    for (int i = 0; i < 3; i++)
                    {
                        if (hero.MuuLuoc[i] > 0)
                        {
                            muuluocIcons[i].sprite = UIHelper.GetChienPhapIcon(hero.MuuLuoc[i]);
                            muuluocIcons[i].transform.GetChild(0).gameObject.SetActive(false);
                        }
                        else
                        {
                            muuluocIcons[i].sprite = sprTacticsNone;
                            muuluocIcons[i].transform.GetChild(0).gameObject.SetActive(true);
                        }

                    }
                }
                break;
        }
    }

    void RefreshTimers()
    {
        // Setting preSec here restarts the whole-second check, including for calls that come from
        // RefreshView and OnEnable.
        preSec = (int)Time.time;

        if (leftTimerRunning)
        {
            var secFinished = hero.Job.FinishedTimer(ClientModel.ServerNow);
            // The countdown stays on only while the hero has a job id above zero and a
            // non-negative finish value. Once either fails, the empty-job object shows and later
            // calls do nothing until RefreshView re-arms the countdown.
            leftTimerRunning = hero.Job.Id > 0 && secFinished >= 0;
            jobLeft.gameObject.SetActive(leftTimerRunning);
            objJobEmptyLeft.SetActive(!leftTimerRunning);
            if (leftTimerRunning)
                jobLeft.text = string.Format("{0}: <color=#00ff00><i>{1}</i></color>", hero.JobInfo.Name, UIHelper.RunningTimer(secFinished));
        }
    }
}
