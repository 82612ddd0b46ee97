/*
 * A TextMeshProUGUI that turns pointer clicks on link tags into an onHrefClick event carrying the
 * link ID and the pointer data. Clicks outside the rect, or not on any link, raise nothing.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

public class TextMeshProHyperLink : TextMeshProUGUI, IPointerClickHandler
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string, PointerEventData> { }

    [SerializeField]
    private HrefClickEvent m_OnHrefClick = new HrefClickEvent();

    public HrefClickEvent onHrefClick { get { return m_OnHrefClick; } set { m_OnHrefClick = value; } }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_OnHrefClick == null)
            return;
        if (TMP_TextUtilities.IsIntersectingRectTransform(rectTransform, eventData.position, eventData.pressEventCamera))
        {
            // FindIntersectingLink returns -1 when no link lies under the pointer; otherwise the
            // index selects the entry in textInfo.linkInfo.
            int hrefIndex = TMP_TextUtilities.FindIntersectingLink(this, eventData.position, eventData.pressEventCamera);
            if (hrefIndex >= 0)
            {
                var hyperLink = textInfo.linkInfo[hrefIndex];
                m_OnHrefClick.Invoke(hyperLink.GetLinkID(), eventData);
            }
        }
    }
}
