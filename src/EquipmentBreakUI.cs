/*
 * Collects up to NUM_SLOTS pieces of equipment to break and shows their summed resource yields.
 * ShowBreakEquipment stores the source piece and callback and calls Refresh, which empties the
 * slots, zeroes the totals and seeds slot 0 with the source piece if it can be broken. OnAddEquip
 * opens a picker over the inventory and AddEquip puts the picks into free slots, while
 * OnRemoveEquip empties one slot. Each add or remove changes eight running totals by the same
 * per-piece amounts, so they stay equal to the sum over occupied slots. Confirm passes the slot
 * array, with empty slots as null, to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class EquipmentBreakUI : UIGroup
{
    public const int NUM_SLOTS = 9;// could be changed later
    public List<HeroEquipmentSlot> listSlots;
    // gifts
    public TextMeshProUGUI giftGold;
    public TextMeshProUGUI giftHacThach;
    public TextMeshProUGUI giftLucThiet;
    public TextMeshProUGUI giftHoangThiet;
    public TextMeshProUGUI giftXichThiet;
    public TextMeshProUGUI giftTuThiet;
    public TextMeshProUGUI giftTinhSa;
    public TextMeshProUGUI giftDacCheNgan;

    /// <summary>
    /// The piece the panel was opened with; Refresh seeds the slots with it when
    /// DataHelper.EquipmentCanBreak allows.
    /// </summary>
    private Equipment equipment;
    /// <summary>
    /// Fixed-length slot array in which null marks an empty slot; each index matches the same index
    /// in listSlots.
    /// </summary>
    private Equipment[] listBreak = new Equipment[NUM_SLOTS];
    private int numGold;
    private int numHacThach;
    private int numLucThiet;
    private int numHoangThiet;
    private int numXichThiet;
    private int numTuThiet;
    private int numTinhSa;
    private int numDacCheNgan;

    private Action<Equipment[]> _onBreak;

    /// <summary>
    /// When true, the next activation through OnSwitch runs Refresh. Deactivation sets it, while
    /// ShowBreakEquipment and the picker callbacks clear it so their state is kept.
    /// </summary>
    private bool needReset = true;

    public void ShowBreakEquipment(Equipment equip, Action<Equipment[]> onBreak)
    {
        equipment = equip;
        _onBreak = onBreak;

        needReset = false;
        Refresh();
    }

    public void Confirm()
    {
        // Hands over the array itself, null entries included.
        _onBreak(listBreak);
    }

    public void Clean()
    {
        _onBreak = null;
        equipment = null;
        // Drops the callback and source piece and replaces the slot array with an empty one.
        listBreak = new Equipment[NUM_SLOTS];
    }

    public void OnRemoveEquip(int index)
    {
        Equipment eq = listBreak[index];
        // An empty slot is ignored; otherwise the amounts AddEquip added are subtracted again,
        // e.g. removing a piece worth 50 gold from a total of 120 leaves 70.
        if (eq != null)
        {
            numGold -= DataHelper.EquipmentBreakGiftGold(eq);
            numHacThach -= DataHelper.EquipmentBreakGiftHacThach(eq);
            QualityInfo qInfo = QualityInfo.mapInfo[eq.Quality];
            numLucThiet -= DataHelper.EquipmentBreakGiftLucThiet(qInfo);
            numHoangThiet -= DataHelper.EquipmentBreakGiftHoangThiet(qInfo);
            numXichThiet -= DataHelper.EquipmentBreakGiftXichThiet(qInfo);
            numTuThiet -= DataHelper.EquipmentBreakGiftTuThiet(qInfo);
            numTinhSa -= DataHelper.EquipmentBreakGiftTinhhSa(eq);
            numDacCheNgan -= DataHelper.EquipmentBreakGiftDacCheNgan(eq);

            RefreshGifts();

            listBreak[index] = null;
            UpdateEquipSlot(index);
        }
    }

    public void OnAddEquip()
    {
        // Copies the inventory values so that filtering does not touch the inventory dictionary.
        List<Equipment> listEquipments = new List<Equipment>(GameFlow.Instance.ClientModel.Inventory.Equipments.Dictionary.Values);
        // remove already in breakslots
        foreach (Equipment e in listBreak)
        {
            if (e != null)
            {
                // Pieces already in a slot are dropped so the picker cannot offer them twice.
                listEquipments.Remove(e);
            }
        }

        //remove invalid type (for breaking this time) or geme
        listEquipments.RemoveAll(e => e.Geme1 > 0 || e.Geme2 > 0 || e.Geme3 > 0 || e.EquipmentInfo.Type == 6);

        // Pieces with any of Geme1 to Geme3 above 0, or whose info Type is 6, were removed just
        // above. The picker closes through Close after a selection and is released directly on
        // cancel; both paths set needReset false so the slots survive the panel becoming active
        // again.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridBreakUI>("UI/InventoryGridBreakUI", (InventoryGridBreakUI selectBreakEquipsUI) =>
        {
            selectBreakEquipsUI.Show(NUM_SLOTS, listEquipments,
                (List<Equipment> selectedEquips) => {
                    needReset = false;
                    AddEquip(selectedEquips);
                    selectBreakEquipsUI.Close();
                },
                () =>
                {
                    needReset = false;
                    GameUI.Instance.ReleaseUI(selectBreakEquipsUI, true);
                }
            );
        });
    }

    private void AddEquip(List<Equipment> addedEquips)
    {
        // A null list counts as zero picks, so the loop only redraws every slot; Refresh relies on
        // this when the source piece cannot be broken.
        int numEquipments = addedEquips != null ? addedEquips.Count : 0;
        int addedC = 0;
        for (int i = 0; i < NUM_SLOTS; i++)
        {
            // Picks fill empty slots in index order, and picks beyond the free slots are dropped;
            // e.g. with slots 0 and 2 taken, three picks go to 1, 3 and 4.
            if (addedC < numEquipments && listBreak[i] == null)
            {
                listBreak[i] = addedEquips[addedC];

                numGold += DataHelper.EquipmentBreakGiftGold(addedEquips[addedC]);
                numHacThach += DataHelper.EquipmentBreakGiftHacThach(addedEquips[addedC]);

                // Four of the totals depend only on the piece's quality entry and the rest on the
                // piece itself.
                QualityInfo qInfo = QualityInfo.mapInfo[addedEquips[addedC].Quality];
                numLucThiet += DataHelper.EquipmentBreakGiftLucThiet(qInfo);
                numHoangThiet += DataHelper.EquipmentBreakGiftHoangThiet(qInfo);
                numXichThiet += DataHelper.EquipmentBreakGiftXichThiet(qInfo);
                numTuThiet += DataHelper.EquipmentBreakGiftTuThiet(qInfo);
                numTinhSa += DataHelper.EquipmentBreakGiftTinhhSa(addedEquips[addedC]);
                numDacCheNgan += DataHelper.EquipmentBreakGiftDacCheNgan(addedEquips[addedC]);

                addedC++;
            }

            // Every slot is redrawn, not only the ones filled in this call.
            UpdateEquipSlot(i);
        }

        RefreshGifts();
    }

    private void RefreshGifts()
    {
        // Each label is shown only while its total is above 0.
        giftGold.gameObject.SetActive(numGold > 0);
        if (numGold > 0)
        {
            giftGold.text = StringHelper.FormatNumberDecimal(numGold);
        }
        giftHacThach.gameObject.SetActive(numHacThach > 0);
        if (numHacThach > 0)
        {
            giftHacThach.text = StringHelper.FormatNumberDecimal(numHacThach);
        }
        giftLucThiet.gameObject.SetActive(numLucThiet > 0);
        if (numLucThiet > 0)
        {
            giftLucThiet.text = StringHelper.FormatNumberDecimal(numLucThiet);
        }
        giftHoangThiet.gameObject.SetActive(numHoangThiet > 0);
        if (numHoangThiet > 0)
        {
            giftHoangThiet.text = StringHelper.FormatNumberDecimal(numHoangThiet);
        }
        giftXichThiet.gameObject.SetActive(numXichThiet > 0);
        if (numXichThiet > 0)
        {
            giftXichThiet.text = StringHelper.FormatNumberDecimal(numXichThiet);
        }
        giftTuThiet.gameObject.SetActive(numTuThiet > 0);
        if (numTuThiet > 0)
        {
            giftTuThiet.text = StringHelper.FormatNumberDecimal(numTuThiet);
        }
        giftTinhSa.gameObject.SetActive(numTinhSa > 0);
        if (numTinhSa > 0)
        {
            giftTinhSa.text = StringHelper.FormatNumberDecimal(numTinhSa);
        }
        giftDacCheNgan.gameObject.SetActive(numDacCheNgan > 0);
        if (numDacCheNgan > 0)
        {
            giftDacCheNgan.text = StringHelper.FormatNumberDecimal(numDacCheNgan);
        }
    }

    private void UpdateEquipSlot(int index)
    {
        listSlots[index].ShowEquip(listBreak[index], 0, false);
    }

    private void Awake()
    {
        // Sets the icon on the first child of each gift label from fixed item ids; the gold
        // label's icon is not set here.
        giftHacThach.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(6);
        giftLucThiet.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(2);
        giftHoangThiet.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(3);
        giftXichThiet.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(4);
        giftTuThiet.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(5);
        giftTinhSa.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(70);
        giftDacCheNgan.transform.GetChild(0).GetComponent<Image>().sprite = UIHelper.GetItemIcon(71);
    }

    protected override void OnSwitch(bool active)
    {
        // Reactivation reloads from the source piece only after a deactivation has set needReset;
        // ShowBreakEquipment clears the flag first so its own Refresh is not repeated.
        if (active && needReset)
        {
            needReset = false;
            Refresh();
        }
        else if (!active)
        {
            needReset = true;
        }
    }

    private void Refresh()
    {
        // Empties every slot and zeroes the totals before reseeding, so AddEquip starts from a
        // clean sum.
        Array.Clear(listBreak, 0, NUM_SLOTS);
        numGold = 0;
        numHacThach = 0;
        numLucThiet = 0;
        numHoangThiet = 0;
        numXichThiet = 0;
        numTuThiet = 0;
        numTinhSa = 0;
        numDacCheNgan = 0;

        List<Equipment> init = null;
        if (DataHelper.EquipmentCanBreak(equipment))
        {
            init = new List<Equipment>();
            init.Add(equipment);
        }

        AddEquip(init);
    }
}
