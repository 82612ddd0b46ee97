/*
 * Detail dialog for one mail. It fills the header fields, shows reward cells cloned from sample
 * cells, and decides which of the delete, receive and reply buttons appear. Delete and Receive
 * forward to callbacks stored by ShowMail, so ShowMail must run before either of them. Reply opens
 * the compose dialog addressed to the mail's sender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailInboxDetailUI : UIController 
{
    private DialogAnim dialogAnim;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI sender;
    public TMPro.TextMeshProUGUI date;
    public TMPro.TextMeshProUGUI content;
    public Image backgroundContent;

    public GameObject objRewards;
    public InventoryCell equipmentSample;
    public InventoryGemCell gemSample;
    public InventoryItemCell itemSample;
    public GiftResourceCell resourceSample;

    public GameObject objDelete;
    public GameObject objReceive;
    public GameObject objReply;

    /// <summary>
    /// Mail shown by the last ShowMail call; Reply reads its title and sender from here.
    /// </summary>
    private GiftPack _gift;
    private Action _onDelete;
    private Action _onReceive; 

    public void ShowMail(GiftPack gift, Action onReceive, Action onDelete, Action onClose)
    {
        _onDelete = onDelete;
        _onReceive = onReceive;

        dialogAnim.PlayShow(onClose);
        _gift = gift;

        // A mail counts as sent by a player when it has a sender id. Otherwise the sender line
        // uses a client text in place of a name.
        bool fromPlayer = !string.IsNullOrEmpty(gift.SenderId);        

        title.text = gift.Title;
        // 戰鬥(2)，去掉回復的次數，只保留類型
        string type;
        int replyCount = UIHelper.ProcessMailTitle(gift.Title, out type);
        // 只要次數超過零(原本的逾等於零)，Server傳過來的title會自動加回復的次數
        if (replyCount > 0)
        {
            title.text = string.Format("{0}({1})", type, replyCount);
        }
        sender.text = string.Format(TextData.getClientText(257), !fromPlayer ? TextData.getClientText(258) : gift.Sender);
        date.text = UIHelper.LocalTime(gift.CreateAt).ToString("HH:mm:ss dd/MM/yyyy");            
        content.text = gift.Description;

        bool isEmptyGift = gift.IsEmptyGift();
        objRewards.SetActive(!isEmptyGift);
        // Delete appears for player mail, for mail without rewards, or once rewards are claimed.
        // Receive appears only for unclaimed rewards, so system mail with unclaimed rewards offers
        // only receive.
        objDelete.SetActive(fromPlayer || isEmptyGift || gift.GotAt > 0);
        objReceive.SetActive(!isEmptyGift && gift.GotAt == 0);  

        // 從其他玩家寄過來
        objReply.SetActive(fromPlayer);  
        
        if (fromPlayer)
        {
            // Player mail also shows reply, so the delete button is moved to the mirror of the
            // reply button's x position.
            Vector3 pos = objDelete.transform.localPosition;
            pos.x = -objReply.transform.localPosition.x;
            objDelete.transform.localPosition = pos;
        }

        if (isEmptyGift)
        {
            // Without rewards, the content background is widened to a fixed width.
            backgroundContent.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 349.2f);
        }
        else
        {
            foreach (KeyValuePair<int, Equipment> equip in gift.Equipments.Dictionary)
            {
                // Each reward gets a clone of its sample cell under the sample's parent. Passing
                // false keeps the clone's local layout instead of its world position.
                InventoryCell clone = Instantiate<InventoryCell>(equipmentSample);
                clone.gameObject.SetActive(true);
                clone.transform.SetParent(equipmentSample.transform.parent, false);

                clone.Show(equip.Value, false);
            }

            foreach (KeyValuePair<int, GemCell> gem in gift.Gems.Dictionary)
            {
                InventoryGemCell clone = Instantiate<InventoryGemCell>(gemSample);
                clone.gameObject.SetActive(true);
                clone.transform.SetParent(gemSample.transform.parent, false);

                clone.ShowGem(gem.Value.GemId, gem.Value.Quantity, false);
            }

            foreach (KeyValuePair<int, ItemCell> item in gift.Items.Dictionary)
            {
                InventoryItemCell clone = Instantiate<InventoryItemCell>(itemSample);
                clone.gameObject.SetActive(true);
                clone.transform.SetParent(itemSample.transform.parent, false);

                clone.ShowItem(item.Value.Type, item.Value.Quantity, false);
            }

            foreach (KeyValuePair<int, ResourceCell> resource in gift.Resources.Dictionary)
            {
                GiftResourceCell clone = Instantiate<GiftResourceCell>(resourceSample);
                clone.gameObject.SetActive(true);
                clone.transform.SetParent(resourceSample.transform.parent, false);

                clone.Show(resource.Value.Type, resource.Value.Quantity, false);
            }
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Delete()
    {
        // Runs the delete callback that ShowMail stored.
        _onDelete();
    }

    public void Receive()
    {
        _onReceive();
    }

    public void Reply()
    {
        // The reply goes to the stored sender id, not to the receiver field, which ShowReply fills
        // with the id and name together.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI>("UI/MailSendMessageUI", sendUI =>
        {        
            sendUI.ShowReply(_gift.Title, _gift.SenderId, _gift.Sender,
            (reTitle, reTarget, reContent) =>
            {
                GameFlow.Instance.NET_SendMsg(_gift.SenderId, reTitle, reContent, (success) =>
                {
                    if (success)
                    {
                        sendUI.Close();
                    }
                });
            },
            () =>
            {
                GameUI.Instance.ReleaseUI(sendUI);
            });
        });
    }

    #region UnityCallback
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
