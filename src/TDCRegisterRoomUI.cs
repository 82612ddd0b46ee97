using System;
using UnityEngine;

/// <summary>
/// Room choice for the castle battle: lists the time slots as the schedule does and hands the
/// chosen slot's match id to the register callback.
/// </summary>
public class TDCRegisterRoomUI : UIController
{
    public ThanhDamTimeRow[] rooms;
    public GameObject[] objSelected;

    private int selectedIdx;
    private Action<int> _onRegister;
    private DialogAnim dialogAnim;

    public void Show(Action<int> onRegister, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onRegister = onRegister;

        TDCMatchesData data = GameFlow.Instance.TDCMatchInfo;
        int myMatchId = GameFlow.Instance.ClientModel.BattleData.TDCData.RoomId;
        // Same rows as ThanhDamWarUI: row i shows Matches[i + 1], rows beyond the list are hidden.
        for (int i = 0; i < rooms.Length; i++)
        {
            bool show = i + 1 < data.Matches.Count;
            rooms[i].gameObject.SetActive(show);
            if (show)
            {
                rooms[i].Show(data.Matches[i + 1].MatchId, data.Matches[i + 1].JoinedMembers,
                    data.Matches[i + 1].StartAt, myMatchId);
            }
        }
        SelectRoom(0);
    }

    public void SelectRoom(int index)
    {
        selectedIdx = index;
        for (int i = 0; i < objSelected.Length; i++)
        {
            objSelected[i].SetActive(i == index);
        }
    }

    public void Register()
    {
        _onRegister(GameFlow.Instance.TDCMatchInfo.Matches[selectedIdx + 1].MatchId);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
