/*
 * Sets up one base's troop on a pre-battle screen. ShowSetup builds a soldier pool that leaves out
 * what the other bases have deployed and loads the base's terrain, then hands off to
 * ShowAssignHero, which picks the tactic, soldier type and deployed count for the hero. After
 * that, the slider, the text input and SelectSoldier change the count within the same bounds,
 * adjustRange and maxUsableSoldiers, and each of them writes into troopData. Two flags let the two
 * controls update each other without either one treating a change made by code as new input.
 * RefreshSoldiers ends every update by rewriting the input text and clearing both flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class FightingBasePageUI : MonoBehaviour
{
    public TextMeshProUGUI baseName;

    public HeroAssignDetail heroExecute;

    public TextMeshProUGUI chienphap;

    public Image chienphapIcon;

    public RawImage terrain;

    public TextMeshProUGUI terrainName;

    public TextMeshProUGUI bonusSoldier;

    public Image soldierType;

    public TextMeshProUGUI soldierName;

    public TextMeshProUGUI soldierNumMax;

    public TMP_InputField inputSoldiers;

    public TextMeshProUGUI maxSoldiers;

    public Slider slider;

    /// <summary>
    /// Troop entry for this base; every handler below writes hero, tactic, soldier type and count
    /// into it.
    /// </summary>
    private PackTroopParams troopData;

    private TerrainInfo terrainInfo;

    /// <summary>
    /// Copy of the terrain's deployable soldier ids; its first entry is the fallback type.
    /// </summary>
    private List<int> canDeploySoldiers;

    /// <summary>
    /// When true, the next OnSliderValueChanged call only clears this flag, so a slider change made
    /// by code is not handled as user input.
    /// </summary>
    private bool validatedSliderValue;

    /// <summary>
    /// Same one-shot guard for OnInputSoldiersValueChanged.
    /// </summary>
    private bool validatedInputValue;

    /// <summary>
    /// Upper clamp for the count: the smaller of adjustRange and the pool of the chosen soldier
    /// type.
    /// </summary>
    private int maxUsableSoldiers;

    /// <summary>
    /// Full slider scale: hero Soliders divided by the soldier Unit (integer division); slider
    /// value is currentSoldiers / adjustRange.
    /// </summary>
    private int adjustRange;

    private int currentSoldiers;

    /// <summary>
    /// Pool per soldier id that this base may still draw from.
    /// </summary>
    private SyncArrayPrimive<long> _totalSoldiers;

    private List<HeroModel> _listHeroes;

    private HeroModel _hero;

    public void ShowSetup(int mapId, int baseId, List<HeroModel> listHeroes, SyncArrayPrimive<long> totalSoldiers, ArmyForceParams forces)
    {
        baseName.text = TextData.getClientText(94) + (baseId + 1);
        troopData = forces.GetTroop(baseId);
        _listHeroes = listHeroes;
        _hero = _listHeroes.Find((HeroModel h) => h.Id == troopData.HeroId);
        // Works on a clone, then subtracts what every base with both a hero and a soldier type has
        // deployed and adds back this base's own count. Example: 500 of type 3, another base holds
        // 100 and this base holds 150, so 500 - 100 - 150 + 150 = 350 are available here.
        _totalSoldiers = totalSoldiers.Clone();
        foreach (PackTroopParams item in forces.Dictionary.Values)
        {
            if (item.HeroId > 0 && item.SoldierId > 0)
            {
                _totalSoldiers[item.SoldierId] -= item.DeployedNumber;
            }
        }
        _totalSoldiers[troopData.SoldierId] += troopData.DeployedNumber;

        int terrainId = MapInfo.mapInfo[mapId].Terrains[baseId];
        terrainInfo = TerrainInfo.mapInfo[terrainId];
        terrain.texture = UIHelper.GetTerrainImage(terrainInfo.Image);
        canDeploySoldiers = new List<int>(terrainInfo.CanDeploySoldiers);
        terrainName.text = string.Format(TextData.getClientText(237), terrainInfo.Name);
        // The bonus line appears only when the terrain names a bonus soldier and a positive bonus
        // value.
        bool flag = terrainInfo.BonusSoldier > 0 && terrainInfo.BonusValue > 0;
        bonusSoldier.gameObject.SetActive(flag);
        if (flag)
        {
            SoldierInfo soldierInfo2 = SoldierInfo.mapInfo[terrainInfo.BonusSoldier];
            bonusSoldier.text = string.Format("{0}: <i><color=#00FF1EFF>+{1}%</color></i>", soldierInfo2.Name, terrainInfo.BonusValue);
        }

        // autoFill false keeps the stored assignment for the first display.
        ShowAssignHero(_hero, false);
    }

    /// <summary>
    /// Applies a hero, or null, to the troop; autoFill true picks a fresh tactic and soldier setup,
    /// while false keeps the stored ones where the terrain still allows them.
    /// </summary>
    public void ShowAssignHero(HeroModel hero, bool autoFill)
    {
        heroExecute.ShowHero(hero);
        int num = 0;
        int num2 = ((hero != null) ? hero.Id : 0);
        int chienPhapId = troopData.ChienPhapId;
        int num3 = troopData.SoldierId;
        int num4 = troopData.DeployedNumber;
        if (hero != null)
        {
            if (autoFill)
            {
                // Kind 1 heroes draw from ChienPhap and the others from MuuLuoc; the first nonzero
                // entry of that pack is taken.
                PackChienPhap packChienPhap = ((hero.HeroInfo.Kind != 1) ? hero.MuuLuoc : hero.ChienPhap);
                chienPhapId = packChienPhap[0];
                int num5 = 1;
                while (chienPhapId == 0)
                {
                    chienPhapId = packChienPhap[num5];
                    num5++;
                }

                // The skill's BonusChienPhap is used instead when it equals the first entry of the
                // pack that matches the skill's Kind.
                SkillOfHeroInfo skillOfHeroInfo = SkillOfHeroInfo.mapInfo[hero.KyNang.Id];
                if (skillOfHeroInfo.BonusChienPhap > 0)
                {
                    PackChienPhap packChienPhap2 = ((skillOfHeroInfo.Kind != 1) ? hero.MuuLuoc : hero.ChienPhap);
                    if (skillOfHeroInfo.BonusChienPhap == packChienPhap2[0])
                    {
                        chienPhapId = packChienPhap2[0];
                    }
                }
            }

            num = hero.Soliders;
        }

        SoldierInfo soldierInfo = null;
        long num6 = 0L;
        // With no hero the capacity is 0, so this branch yields a count of 0.
        if (autoFill || hero == null)
        {
            if (num3 == 0)
            {
                // When no type is stored, the type is the terrain bonus soldier if the bonus is
                // active, or else the first deployable type; if the pool holds none of it, type 1
                // is used.
                num3 = ((terrainInfo.BonusSoldier > 0 && terrainInfo.BonusValue > 0) ? terrainInfo.BonusSoldier : canDeploySoldiers[0]);
                if (_totalSoldiers[num3] == 0)
                {
                    num3 = 1;
                }
            }
            int num7 = GameFlow.Instance.ClientModel.BattleData.SoldierLevel[num3];
            soldierInfo = SoldierInfo.mapInfo[num3];
            soldierName.text = $"{soldierInfo.Name} (Lv.{num7})";
            num6 = _totalSoldiers[num3];
            // Count = min(capacity / Unit, pool). Example: Soliders 1000, Unit 2 and a pool of 300
            // give 300.
            num4 = (int)Mathf.Min(num / soldierInfo.Unit, num6);
        }
        else if (!autoFill)
        {
            // Without autoFill the stored type is kept if the terrain allows it, and the stored
            // count can only shrink: min(capacity / Unit, stored count, pool).
            num3 = (canDeploySoldiers.Contains(troopData.SoldierId) ? troopData.SoldierId : canDeploySoldiers[0]);
            int num8 = GameFlow.Instance.ClientModel.BattleData.SoldierLevel[num3];
            soldierInfo = SoldierInfo.mapInfo[num3];
            soldierName.text = $"{soldierInfo.Name} (Lv.{num8})";
            num6 = _totalSoldiers[num3];
            num4 = (int)Mathf.Min(num / soldierInfo.Unit, troopData.DeployedNumber, num6);
        }

        soldierNumMax.text = $"/{StringHelper.FormatNumber(num6)}";
        soldierType.sprite = UIHelper.GetSoldierIcon(num3);
        adjustRange = num / soldierInfo.Unit;
        // Example: capacity 1000 / Unit 2 gives adjustRange 500; with 300 in the pool the count is
        // capped at 300, so the slider can reach only 0.6.
        maxUsableSoldiers = (int)Mathf.Min(adjustRange, num6);
        maxSoldiers.text = $"/{StringHelper.FormatNumber(adjustRange)}";
        // Raised before the slider moves, so a resulting OnSliderValueChanged call is ignored;
        // RefreshSoldiers clears any flag left unused.
        validatedInputValue = true;
        validatedSliderValue = true;
        currentSoldiers = num4;
        // Without a hero the slider is locked.
        slider.interactable = hero != null;
        slider.value = ((adjustRange == 0) ? 0f : ((float)currentSoldiers / (float)adjustRange));
        troopData.HeroId = num2;
        troopData.ChienPhapId = chienPhapId;
        troopData.SoldierId = num3;
        troopData.DeployedNumber = num4;
        _hero = hero;
        if (hero != null)
        {
            // The tactic display is refreshed only when a hero is assigned.
            RefreshTatics();
        }

        RefreshSoldiers();
    }

    /// <summary>
    /// Opens the tactic picker for the current hero; a pick writes the id into troopData and
    /// redraws, and the second callback releases the picker UI. Does nothing without a hero.
    /// </summary>
    public void ShowSelectTatics()
    {
        if (_hero == null)
        {
            return;
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/FightingSelectHeroTacticsUI", delegate (FightingSelectHeroTacticsUI taticsUI)
        {
            taticsUI.ShowSelectTactics(_hero, delegate (int taticsId)
            {
                troopData.ChienPhapId = taticsId;
                RefreshTatics();
                taticsUI.Close();
            }, delegate
            {
                GameUI.Instance.ReleaseUI(taticsUI);
            });
        });
    }

    /// <summary>
    /// Lets the player pick among the terrain's deployable types, with the pool shown per type; the
    /// pick goes through SelectSoldier.
    /// </summary>
    public void ShowSelectSoldier()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/FightingSelectSoldierUI", delegate (FightingSelectSoldierUI soldierUI)
        {
            soldierUI.Show(terrainInfo.CanDeploySoldiers, _totalSoldiers, delegate (int soldierId)
            {
                SelectSoldier(soldierId);
                soldierUI.Close();
            }, delegate
            {
                GameUI.Instance.ReleaseUI(soldierUI);
            });
        });
    }

    public void ShowInputSoldiers()
    {
        inputSoldiers.ActivateInputField();
    }

    /// <summary>
    /// Maps the slider to a count, rounds up, clamps it to maxUsableSoldiers and moves the slider
    /// to match. Example: range 500, cap 300, slider at 0.8 gives ceil(400) = 400, which is clamped
    /// to 300, and the slider is set to 0.6.
    /// </summary>
    public void OnSliderValueChanged()
    {
        if (validatedSliderValue)
        {
            validatedSliderValue = false;
            return;
        }

        currentSoldiers = Mathf.CeilToInt(slider.value * adjustRange);
        currentSoldiers = Mathf.Min(currentSoldiers, maxUsableSoldiers);
        slider.value = ((adjustRange == 0) ? 0f : ((float)currentSoldiers / (float)adjustRange));
        troopData.DeployedNumber = currentSoldiers;
        RefreshSoldiers();
    }

    public void OnInputSoldiersValueChanged()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }

        // Both flags are raised so that the slider move and the text rewrite below are not taken
        // as new input.
        validatedSliderValue = true;
        validatedInputValue = true;
        int result = 0;
        // Group separators are stripped before parsing; text that fails to parse, including a
        // number too large for int, leaves result at 0.
        string text = inputSoldiers.text.Replace(",", string.Empty);
        text = text.Replace(".", string.Empty);
        int.TryParse(text, out result);
        // Clamped to 0..maxUsableSoldiers, so "1,250" with a cap of 300 becomes 300.
        currentSoldiers = Mathf.Max(0, Mathf.Min(result, maxUsableSoldiers));
        troopData.DeployedNumber = currentSoldiers;
        slider.value = ((adjustRange == 0) ? 0f : ((float)currentSoldiers / (float)adjustRange));
        RefreshSoldiers();
    }

    /// <summary>
    /// Switches the soldier type and keeps hero and tactic; range, cap and count are recomputed as
    /// in the autoFill path, so the count becomes min(capacity / Unit, pool of the new type).
    /// </summary>
    private void SelectSoldier(int soldierId)
    {
        int num = ((_hero != null) ? _hero.Soliders : 0);
        int num2 = GameFlow.Instance.ClientModel.BattleData.SoldierLevel[soldierId];
        SoldierInfo soldierInfo = SoldierInfo.mapInfo[soldierId];
        soldierName.text = $"{soldierInfo.Name} (Lv.{num2})";
        long num3 = _totalSoldiers[soldierId];
        int num4 = (int)Mathf.Min(num / soldierInfo.Unit, num3);
        soldierNumMax.text = $"/{StringHelper.FormatNumber(num3)}";
        soldierType.sprite = UIHelper.GetSoldierIcon(soldierId);
        adjustRange = num / soldierInfo.Unit;
        maxUsableSoldiers = (int)Mathf.Min(adjustRange, num3);
        maxSoldiers.text = $"/{StringHelper.FormatNumber(adjustRange)}";
        validatedInputValue = true;
        validatedSliderValue = true;
        currentSoldiers = num4;
        slider.value = ((adjustRange == 0) ? 0f : ((float)currentSoldiers / (float)adjustRange));
        troopData.SoldierId = soldierId;
        troopData.DeployedNumber = num4;
        RefreshSoldiers();
    }

    /// <summary>
    /// Shows the name and description of the tactic stored in troopData, plus its icon.
    /// </summary>
    private void RefreshTatics()
    {
        ChienPhapInfo chienPhapInfo = ChienPhapInfo.mapInfo[troopData.ChienPhapId];
        chienphap.text = string.Format("{0}: <color=#7ED044FF><i>{1}</i></color>", chienPhapInfo.Name, chienPhapInfo.Description);
        chienphapIcon.sprite = UIHelper.GetChienPhapIcon(troopData.ChienPhapId);
    }

    /// <summary>
    /// Writes the formatted count into the input, then clears both flags; clearing them last means
    /// a flag raised for a change that never fired cannot swallow the next real user change.
    /// </summary>
    private void RefreshSoldiers()
    {
        inputSoldiers.text = StringHelper.FormatNumber(currentSoldiers);
        validatedSliderValue = false;
        validatedInputValue = false;
    }
}
