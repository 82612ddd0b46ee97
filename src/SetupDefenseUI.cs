/*
 * Lets the player arrange the home defense on the kingdom's battle map. ShowDefense builds the map
 * under mapTrans and edits a clone of the model's defense forces, so nothing changes the model
 * until Confirm passes the clone to the caller. The map calls back to redraw the totals and to
 * report a troop-size increase. OnUIRemoved unhooks and destroys the map.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class SetupDefenseUI : UIController {
    public TextMeshProUGUI numHeroes, numSoldiers;
    public Transform mapTrans;

    private System.Action<ArmyForceParams> _onConfirm;
    private FightingMap fightingMap;
    private ArmyForceParams forcesData;
    private int _troopSize;

    private DialogAnim dialogAnim;

    public void ShowDefense(System.Action<ArmyForceParams> onConfirm, System.Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        string prefab = LocalizeHelper.GetBattleMapPath(clientModel.KingdomInfo.Map);
        fightingMap = Instantiate(Resources.Load<FightingMap>(prefab));
        fightingMap.transform.SetParent(mapTrans, true);
        fightingMap.transform.localPosition = Vector3.zero;
        fightingMap.transform.localScale = Vector3.one;
        // A clone, so edits stay local until confirmed, and closing without confirming leaves the
        // stored defense as it was.
        forcesData = clientModel.BattleData.DefenseInfo.Clone();
        _troopSize = clientModel.BattleData.TroopSize;
        fightingMap.ShowMap(clientModel.KingdomInfo.Map, forcesData, null, _troopSize, false, RefreshOverviewInfo, MapSizeUpdated);
        RefreshOverviewInfo();
        RegisterActiveListener(fightingMap);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        _onConfirm(forcesData);
    }

    private void RefreshOverviewInfo()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // Unlike the attack screen, the hero limit is read from the model's TroopSize each time,
        // not from the stored field.
        numHeroes.text = string.Format("{0}/{1}", DataHelper.NumDeployHeroes(forcesData), clientModel.BattleData.TroopSize);
        int maxSoldiers = DataHelper.NumMaxDeploySoldiers(forcesData, clientModel);
        int deploySoldiers = DataHelper.NumDeploySoldiers(forcesData);
        numSoldiers.text = string.Format("{0}/{1}", deploySoldiers.FormatNumber(), maxSoldiers.FormatNumber());
    }

    /// <summary>
    /// When the troop size grows, the working copy is replaced by a fresh clone of the model's
    /// defense. Placements not yet confirmed are dropped, and the map gets the new forces and size
    /// through cb.
    /// </summary>
    private void MapSizeUpdated(System.Action<ArmyForceParams, int> cb)
    {
        BattleModel battleModel = GameFlow.Instance.ClientModel.BattleData;
        if (_troopSize < battleModel.TroopSize)
        {
            _troopSize = battleModel.TroopSize;
            forcesData = battleModel.DefenseInfo.Clone();
            cb(forcesData, _troopSize);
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
        // The map was instantiated in ShowDefense, so it is destroyed here after being
        // unregistered.
        Destroy(fightingMap.gameObject);
        forcesData = null;
    }
}
