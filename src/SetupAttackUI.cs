/*
 * Lets the player place heroes and troops on a battle map before an attack. ShowAttack builds a
 * map instance under mapTrans, loads the locally stored attack forces and hands both to the map.
 * The map calls back to redraw the hero and soldier totals and to report a troop-size change.
 * Confirm sends the forces on only if they pass validation. OnUIRemoved unhooks and destroys the
 * map.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class SetupAttackUI : UIController {
    public TextMeshProUGUI numHeroes, numSoldiers;
    public Transform mapTrans;

    private System.Action<ArmyForceParams> _onConfirm;
    private FightingMap fightingMap;
    private ArmyForceParams forcesData;
    private int _numBases;
    private DialogAnim dialogAnim;

    public void ShowAttack(int mapId, int numBases, System.Action<ArmyForceParams> onConfirm, System.Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);
        _numBases = numBases;
        // The map prefab is instantiated, then parented with its local position and scale reset,
        // so it sits at the anchor at unit scale.
        fightingMap = Instantiate(Resources.Load<FightingMap>(LocalizeHelper.GetBattleMapPath(mapId)));
        fightingMap.transform.SetParent(mapTrans, true);
        fightingMap.transform.localPosition = Vector3.zero;
        fightingMap.transform.localScale = Vector3.one;
        forcesData = GameFlow.Instance.GetLocalAttackInfo(mapId, numBases);
        fightingMap.ShowMap(mapId, forcesData, null, numBases, true, RefreshOverviewInfo, MapSizeUpdated);
        RefreshOverviewInfo();
        // Registered after ShowMap so the map receives this UI's activity events. OnUIRemoved
        // unregisters it before destroying it.
        RegisterActiveListener(fightingMap);
    }

    public void SetNPCMapName(string npcMap)
    {
        fightingMap.SetMapName(npcMap);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        // Invalid forces get a message and the dialog stays open.
        if (DataHelper.IsFightingForcesValid(forcesData, _numBases))
        {
            _onConfirm(forcesData);
        }
        else
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(160), null);
        }
    }

    private void RefreshOverviewInfo()
    {
        // Heroes are shown against _numBases, which MapSizeUpdated can raise.
        numHeroes.text = string.Format("{0}/{1}", DataHelper.NumDeployHeroes(forcesData), _numBases);
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        int maxSoldiers = DataHelper.NumMaxDeploySoldiers(forcesData, clientModel);
        int deploySoldiers = DataHelper.NumDeploySoldiers(forcesData);
        numSoldiers.text = string.Format("{0}/{1}", deploySoldiers.FormatNumber(), maxSoldiers.FormatNumber());
    }

    /// <summary>
    /// Only growth is handled. The slot count rises to the model's TroopSize, and any missing slot
    /// key from 0 up gets an empty PackTroopParams(7). For example, with 3 bases and a TroopSize of
    /// 5, keys 3 and 4 are added if absent, and existing slots are kept. The map is then told
    /// through cb.
    /// </summary>
    private void MapSizeUpdated(System.Action<ArmyForceParams, int> cb)
    {
        BattleModel battleModel = GameFlow.Instance.ClientModel.BattleData;
        if (_numBases < battleModel.TroopSize)
        {
            _numBases = battleModel.TroopSize;
            for (int i = 0; i < _numBases; i++)
            {
                int k = i;
                if (!forcesData.Dictionary.ContainsKey(k))
                {
                    forcesData.Dictionary.Add(k, new PackTroopParams(7));
                }
            }
            cb(forcesData, _numBases);
        }
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIRemoved()
    {
        _onConfirm = null;
        UnregisterActiveListener(fightingMap);
        Destroy(fightingMap.gameObject);
        forcesData = null;
    }
}
