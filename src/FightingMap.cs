/*
 * Shows a map's bases and lets the player set up each one. ShowMap stores the forces and callbacks
 * and builds the soldier total. SetupBase opens the setup screen for one base and copies the
 * confirmed troops back into forcesData, and RefreshMap redraws every base slot. When this UI
 * becomes active again, OnActiveUI asks the owner for a new forces object and slot count and
 * carries the current troop assignments over to it. ShowMap must run before the other methods,
 * since they read the state it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FightingMap : MonoBehaviour, IActiveUIListener
{
    public TextMeshProUGUI mapName;

    public FightingBase[] listBases;

    private ArmyForceParams forcesData;

    private SyncArrayPrimive<long> totalSoldiers;

    private Action _onMapChanged;

    private Action<Action<ArmyForceParams, int>> _onMapSizeChanged;

    private int _mapId;

    private int _numBases;

    private bool _isEnemy;

    public void ShowMap(int mapId, ArmyForceParams forces, SyncArrayPrimive<long> soldiersData, int size, bool isEnemy, Action onMapChanged, Action<Action<ArmyForceParams, int>> onMapSizeChanged)
    {
        MapInfo mapInfo = MapInfo.mapInfo[mapId];
        mapName.text = mapInfo.Name;
        _onMapChanged = onMapChanged;
        _onMapSizeChanged = onMapSizeChanged;
        _mapId = mapId;
        _numBases = size;
        forcesData = forces;
        _isEnemy = isEnemy;
        totalSoldiers = soldiersData;
        // Without given data, the total comes from the player's soldier pack, with entry 1
        // replaced by RealPeasants.
        if (totalSoldiers == null)
        {
            totalSoldiers = GameFlow.Instance.ClientModel.GameModel.SoldiersPack.Clone();
            totalSoldiers[1] = GameFlow.Instance.ClientModel.RealPeasants();
        }

        // On the player's own map, soldiers already deployed are added back, so the total counts
        // idle and deployed soldiers together; the per-base setup then subtracts the other bases'
        // deployments again.
        if (!isEnemy)
        {
            foreach (PackTroopParams item in forcesData.Dictionary.Values)
            {
                if (item.HeroId > 0 && item.SoldierId > 0)
                {
                    totalSoldiers[item.SoldierId] += item.DeployedNumber;
                }
            }
        }

        RefreshMap();
    }

    public void SetMapName(string map)
    {
        mapName.text = map;
    }

    /// <summary>
    /// Base ids at or beyond _numBases are locked: a message offers an action that opens the
    /// research screen on its hero tab, and when that screen reports back it is released and the
    /// message is cancelled.
    /// </summary>
    public void SetupBase(FightingBase fightingBase)
    {
        if (fightingBase.BaseId >= _numBases)
        {
            GameUI.Instance.ShowMessageAction(TextData.getClientText(94) + (fightingBase.BaseId + 1), TextData.getClientText(373), delegate (MessageActionUI messageUI)
            {
                messageUI.SetNameActions(TextData.getClientText(118));
            }, delegate (MessageActionUI actionUI, int idx)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI researchCategoryUI)
                {
                    researchCategoryUI.ShowTabHero(delegate
                    {
                        GameUI.Instance.ReleaseUI(researchCategoryUI, false);
                        actionUI.Cancel();
                    });
                });
            });
            return;
        }

        var listHeroes = new System.Collections.Generic.List<HeroModel>(GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);
        // Setup works on a clone of the total.
        var remainSoldiers = totalSoldiers.Clone();
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/SetupFightingBaseUI", delegate (SetupFightingBaseUI setupUI)
        {
            // On confirm, each returned troop's four fields are copied onto the troop with the
            // same key in forcesData; then the map is redrawn, _onMapChanged fires and the setup
            // UI closes. The last callback releases it.
            setupUI.ShowSetup(_mapId, fightingBase.BaseId, remainSoldiers, _numBases, forcesData, listHeroes, delegate (ArmyForceParams newFocesData)
            {
                foreach (var item in newFocesData.Dictionary)
                {
                    var key = item.Key;
                    var value = item.Value;
                    PackTroopParams troop = forcesData.GetTroop(key);
                    troop.HeroId = value.HeroId;
                    troop.ChienPhapId = value.ChienPhapId;
                    troop.SoldierId = value.SoldierId;
                    troop.DeployedNumber = value.DeployedNumber;
                }
                
                RefreshMap();
                _onMapChanged.Invoke();
                setupUI.Close();
            }, delegate
            {
                GameUI.Instance.ReleaseUI(setupUI);
            });
        });
    }

    /// <summary>
    /// Slots unlock by array position: slot i shows its base's troop when i &lt; _numBases and is
    /// shown locked otherwise. A HeroId of 0 or less draws the base with no hero.
    /// </summary>
    private void RefreshMap()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        for (int i = 0; i < listBases.Length; i++)
        {
            if (i < _numBases)
            {
                PackTroopParams troop = forcesData.GetTroop(listBases[i].BaseId);
                HeroModel hero = ((troop.HeroId <= 0) ? null : clientModel.GetHero(troop.HeroId));
                listBases[i].ShowBase(hero, troop.ChienPhapId, troop.SoldierId, troop.DeployedNumber, _isEnemy);
            }
            else
            {
                listBases[i].ShowLocked();
            }
        }
    }

    public void OnStartUI(UIController controller)
    {
    }

    /// <summary>
    /// The owner callback receives a function that takes new forces and a size; that function
    /// adopts both, then copies every entry of the previous forces onto the new troop with the same
    /// key, so edits survive the swap. Nothing happens when no callback was given.
    /// </summary>
    public void OnActiveUI(UIController controller)
    {
        _onMapSizeChanged?.Invoke(delegate (ArmyForceParams forces, int size)
        {
            _numBases = size;
            ArmyForceParams forces2 = forcesData;
            forcesData = forces;

            foreach (KeyValuePair<int, PackTroopParams> dictionary in forces2.Dictionary)
            {
                PackTroopParams troop2 = forcesData.GetTroop(dictionary.Key);
                troop2.HeroId = dictionary.Value.HeroId;
                troop2.ChienPhapId = dictionary.Value.ChienPhapId;
                troop2.SoldierId = dictionary.Value.SoldierId;
                troop2.DeployedNumber = dictionary.Value.DeployedNumber;
            }

            RefreshMap();
        });
    }

    public void OnDeactiveUI(UIController controller)
    {
    }

    public void OnRemoveUI(UIController controller)
    {
    }
}
