/*
 * Drives one side of the animated battle view. Setup picks the first usable troop slot as the
 * active hero and fills the queue cells with the usable slots after it, summing their soldiers
 * into a total. TakeDamage and TakeDamageAll subtract losses from the cloned troops and from a
 * running remaining count, then refresh the HP slider and label. TakeEffect stacks effect icons
 * per hero. When a hero falls, the NextHeroEnterBattle coroutine slides it out, destroys its icons
 * and promotes the next queue cell, repeating until the requested slot is active. activeTroopId,
 * nextHeroIdx and the soldier counters are shared by all of these, so Setup must run first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattlePlayer : MonoBehaviour
{
    public TextMeshProUGUI playerName;
    public Slider totalHP;
    public Image hpBar;
    public Transform rootEffect;
    public Image effectTemplate;
    public BattleHero activeHero;
    public RectTransform remainGroup;
    public List<BattleHero> remainHeroes;
    public TextMeshProUGUI allSoldiers;
    public BattleHeroEffect effectHero;
    /// <summary>
    /// Multiplies the -105 slide-out target in NextHeroEnterBattle, so its sign sets which way the
    /// outgoing hero leaves.
    /// </summary>
    public int leftOrRight;

    private SyncArrayObject<HeroModel> _heroes;
    /// <summary>
    /// Result of forces.Clone taken in Setup; damage is subtracted from this object, while Setup
    /// itself reads the forces it was passed.
    /// </summary>
    private ArmyForceParams _forces;
    /// <summary>
    /// Hero id of the troop at lastDefId, or 0 when lastDefId is negative; the queue fill and
    /// TakeDamageAll stop after this hero. No usable troop has HeroId 0, so 0 never cuts anything
    /// off.
    /// </summary>
    private int _lastHeroId;
    /// <summary>
    /// Slot index of the troop now fighting; it only moves forward, skipping slots that lack a
    /// hero, a soldier type or a deployed count.
    /// </summary>
    private int activeTroopId;
    /// <summary>
    /// Index in remainHeroes of the next cell to promote; TakeDamageAll also uses it to find queue
    /// cells.
    /// </summary>
    private int nextHeroIdx;
    /// <summary>
    /// Sum of DeployedNumber times SoldierInfo Unit over the active and queued troops;
    /// remainSoldiers / totalSoldiers is the slider value.
    /// </summary>
    private int totalSoldiers;
    private int remainSoldiers;
    /// <summary>
    /// Effect icons keyed by hero id, so they can all be destroyed when that hero leaves.
    /// </summary>
    private Dictionary<int, List<Image>> _takenEffects = new Dictionary<int, List<Image>>();

    public HeroModel GetActiveHero()
    {
        // Reads the troop from the cloned forces, then finds the hero model with that troop's
        // HeroId.
        var troop = _forces.GetTroop(activeTroopId);
        return _heroes.Find(h => { return h.Id == troop.HeroId; });
    }

    public bool WaitingNextHeroEnterBattle { get; private set; }

    public bool IsEffectTextShown { get { return effectHero.IsTextShown; } }

    public bool IsEffectEnd { get { return effectHero.IsEffectEnd; } }

    public void Setup(IndexModel playerInfo, SyncArrayObject<HeroModel> heroes, ArmyForceParams forces, int lastDefId, Color hpColor, Sprite hpSprite)
    {
        _heroes = heroes;
        _forces = forces.Clone<ArmyForceParams>();
        _lastHeroId = 0;
        // A negative lastDefId means no cut-off, so _lastHeroId stays 0.
        if (lastDefId >= 0)
        {
            var target = forces.GetTroop(lastDefId);
            _lastHeroId = target.HeroId;
        }
        playerName.text = playerInfo.RoleId;
        hpBar.sprite = hpSprite;
        activeTroopId = 0;
        var troopActive = forces.GetTroop(activeTroopId);
        // Skips unusable slots but stops at the last slot, so activeTroopId never passes Count -
        // 1. Example: slots 0 and 1 empty, slot 2 full, gives activeTroopId 2.
        while ((troopActive.HeroId == 0 || troopActive.DeployedNumber == 0 || troopActive.SoldierId == 0) && activeTroopId < (forces.Dictionary.Count - 1))
        {
            ++activeTroopId;
            troopActive = forces.GetTroop(activeTroopId);
        }
        // Only HeroId is tested here; if even the last slot has no hero, the active cell is
        // hidden.
        if (activeTroopId < forces.Dictionary.Count && troopActive.HeroId > 0)
        {
            var heroModel = heroes.Find(h => { return h.Id == troopActive.HeroId; });
            activeHero.Init(heroModel, troopActive, hpColor, true);
            // Soldiers are deployed count times unit size, e.g. 10 deployed with Unit 5 adds 50.
            totalSoldiers += troopActive.DeployedNumber * SoldierInfo.mapInfo[troopActive.SoldierId].Unit;
        }
        else
        {
            activeHero.gameObject.SetActive(false);
        }
        int count = 0;
        // When the active slot is itself lastDefId, no queue cells are filled.
        if (activeTroopId != lastDefId)
        {
            for (int i = 0; i < remainHeroes.Count; ++i)
            {
                // Queue cells take the slots after the active one; slot numbers above 5 are never
                // read.
                int troopId = activeTroopId + i + 1;
                if (troopId > 5)
                {
                    break;
                }
                var troop = forces.GetTroop(troopId);
                bool ok = troop.HeroId > 0 && troop.SoldierId > 0 && troop.DeployedNumber > 0;
                // Unusable slots use no cell, so count packs the filled cells from index 0 in slot
                // order.
                if (ok)
                {
                    var heroModel = heroes.Find(h => { return h.Id == troop.HeroId; });
                    remainHeroes[count].Init(heroModel, troop, hpColor, false);
                    totalSoldiers += troop.DeployedNumber * SoldierInfo.mapInfo[troop.SoldierId].Unit;
                    count++;
                    // Stops after the cut-off hero, so later troops are neither queued nor counted
                    // in the total.
                    if (troop.HeroId == _lastHeroId)
                    {
                        break;
                    }
                }
            }
        }
        for (int i = count; i < remainHeroes.Count; ++i)
        {
            remainHeroes[i].gameObject.SetActive(false);
        }
        nextHeroIdx = 0;
        remainSoldiers = totalSoldiers;
        allSoldiers.text = Utility.StringHelper.FormatNumber(remainSoldiers);
        // A zero total shows an empty bar instead of dividing by zero.
        totalHP.value = totalSoldiers <= 0 ? 0 : 1f;
    }

    public void PlayHeroEffect(Texture hero, string text)
    {
        effectHero.gameObject.SetActive(true);
        effectHero.Play(hero, text);
    }

    public void HideHeroEffect()
    {
        effectHero.gameObject.SetActive(false);
    }

    public IEnumerator NextHeroEnterBattle(int nextTroopId)
    {
        // Stays true until the requested slot is active, including across the recursive passes at
        // the end.
        WaitingNextHeroEnterBattle = true;
        ActionEaseInverval actionMoveout = new ActionEaseInverval { duration = 0.3f, tweenType = TweenFunc.TweenType.Cubic_EaseOut };
        var rectActive = (RectTransform)activeHero.transform;
        var posActive = rectActive.anchoredPosition;
        var xFrom = posActive.x;
        // Slides the active cell to x = -105 * leftOrRight over 0.3 s with a cubic ease-out.
        var xTo = -105f * leftOrRight;
        while (!actionMoveout.IsFinished)
        {
            var s = actionMoveout.Step(Time.deltaTime);
            posActive.x = Mathf.Lerp(xFrom, xTo, s);
            rectActive.anchoredPosition = posActive;
            yield return null;
        }

        var activeTroop = _forces.GetTroop(activeTroopId);
        // The outgoing troop's whole remaining deployed count, read from the damaged clone, is
        // taken off the remaining soldiers.
        int runAway = activeTroop.DeployedNumber * SoldierInfo.mapInfo[activeTroop.SoldierId].Unit;
        remainSoldiers -= runAway;
        totalHP.value = (float)remainSoldiers / totalSoldiers;
        allSoldiers.text = Utility.StringHelper.FormatNumber(remainSoldiers);
        List<Image> effects = null;
        if (_takenEffects.TryGetValue(activeTroop.HeroId, out effects))
        {
            _takenEffects.Remove(activeTroop.HeroId);
            foreach (var imgEffect in effects)
            {
                imgEffect.gameObject.SetActive(false);
                GameObject.Destroy(imgEffect.gameObject);
            }
        }
        activeHero.gameObject.SetActive(false);
        // Next hero
        activeHero = remainHeroes[nextHeroIdx];
        ++nextHeroIdx;
        ++activeTroopId;
        var troopActive = _forces.GetTroop(activeTroopId);
        // Same skip rule as in Setup, applied from the slot after the outgoing troop.
        while ((troopActive.HeroId == 0 || troopActive.DeployedNumber == 0 || troopActive.SoldierId == 0) && activeTroopId < (_forces.Dictionary.Count - 1))
        {
            ++activeTroopId;
            troopActive = _forces.GetTroop(activeTroopId);
        }
        actionMoveout = new ActionEaseInverval { duration = 0.3f, tweenType = TweenFunc.TweenType.Cubic_EaseIn };
        var actionMoveUp = actionMoveout;
        var posRemain = remainGroup.anchoredPosition;
        var yFrom = posRemain.y;
        // The queue group rises 95 while the promoted cell grows from 0.6 to 1 scale and moves to
        // y -133, over 0.3 s with a cubic ease-in.
        var yTo = yFrom + 95f;
        // Reparents with world position kept, so the cell stays put on screen and no longer moves
        // with remainGroup.
        activeHero.transform.SetParent(transform, true);
        rectActive = (RectTransform)activeHero.transform;
        posActive = rectActive.anchoredPosition;
        var yFromActive = rectActive.anchoredPosition.y;
        var yToActive = -133f;
        var scaleFromActive = 0.6f;
        var scaleToActive = 1f;
        while (!actionMoveUp.IsFinished)
        {
            var s = actionMoveUp.Step(Time.deltaTime);
            posRemain.y = Mathf.Lerp(yFrom, yTo, s);
            remainGroup.anchoredPosition = posRemain;
            var scale = Mathf.Lerp(scaleFromActive, scaleToActive, s);
            rectActive.localScale = new Vector3(scale, scale, scale);
            posActive.y = Mathf.Lerp(yFromActive, yToActive, s);
            rectActive.anchoredPosition = posActive;
            yield return null;
        }
        activeHero.ShowDetail();
        // Each pass promotes one cell. Example: active slot 1, nextTroopId 3, slot 2 usable: the
        // first pass reaches 2 and a second pass reaches 3.
        if (activeTroopId == nextTroopId)
        {
            WaitingNextHeroEnterBattle = false;
        }
        else
        {
            yield return StartCoroutine(NextHeroEnterBattle(nextTroopId));
        }
    }

    public void TakeEffect(int cpId, int heroId, bool up)
    {
        // The copy goes under the template's parent at local origin and unit scale; child 0 is
        // shown for up, child 1 for down.
        var imgEffect = Instantiate(effectTemplate);
        imgEffect.gameObject.SetActive(true);
        imgEffect.transform.SetParent(effectTemplate.transform.parent);
        imgEffect.transform.localPosition = Vector3.zero;
        imgEffect.transform.localScale = Vector3.one;
        imgEffect.sprite = UIHelper.GetChienPhapIcon(cpId);
        var objUp = imgEffect.transform.GetChild(0).gameObject;
        var objDown = imgEffect.transform.GetChild(1).gameObject;
        objUp.SetActive(up);
        objDown.SetActive(!up);
        // store and remove later
        List<Image> list = null;
        // TryGetValue leaves list null when the hero has no icons yet, so a new list is created
        // and registered.
        _takenEffects.TryGetValue(heroId, out list);
        if (list == null)
        {
            list = new List<Image>();
            _takenEffects.Add(heroId, list);
        }
        list.Add(imgEffect);
    }

    public void TakeDamage(int soldiers)
    {
        var troop = _forces.GetTroop(activeTroopId);
        // soldiers counts deployed units; removed men are that count times Unit, e.g. 3 at Unit 5
        // takes 15 off remainSoldiers.
        troop.DeployedNumber -= soldiers;
        int deads = soldiers * SoldierInfo.mapInfo[troop.SoldierId].Unit;
        remainSoldiers -= deads;
        totalHP.value = (float)remainSoldiers / totalSoldiers;
        allSoldiers.text = Utility.StringHelper.FormatNumber(remainSoldiers);
        activeHero.TakeDmg(soldiers);
    }

    public void TakeDamageAll(CombatTurnPack combatTurn)
    {
        // Number of slots from the active one to the last.
        int road = _forces.Dictionary.Count - activeTroopId;
        // Starts one before the next unpromoted cell. Example: nextHeroIdx 1, slot active+1 empty
        // and slot active+2 full gives cell 1 for active+2.
        int cell = nextHeroIdx - 1;
        for (int i = 0; i < road; ++i)
        {
            var troop = _forces.GetTroop(activeTroopId + i);
            if (i > 0 && troop.HeroId > 0 && troop.SoldierId > 0 && troop.DeployedNumber > 0)
            {
                ++cell;
            }
            int val = 0;
            // Damage for each slot is keyed at 46 plus the slot index; slots with no entry are
            // left unchanged.
            if (combatTurn.Dictionary.TryGetValue(46 + activeTroopId + i, out val))
            {
                troop.DeployedNumber -= val;
                remainSoldiers -= val * SoldierInfo.mapInfo[troop.SoldierId].Unit;
                totalHP.value = (float)remainSoldiers / totalSoldiers;
                if (i == 0)
                {
                    activeHero.TakeDmg(val);
                }
                else
                {
                    // Queue cell for slot activeTroopId + i, counting only non-empty slots from
                    // the cells not yet promoted.
                    remainHeroes[cell].TakeDmg(val);
                }
            }
            // Stops after the cut-off hero, matching the queue built in Setup.
            if (troop.HeroId == _lastHeroId)
            {
                break;
            }
        }
        // The label is refreshed once after all slots, while the slider is updated on each hit.
        allSoldiers.text = Utility.StringHelper.FormatNumber(remainSoldiers);
    }
}
