/*
 * Accepts the raycasts the base graphic accepts, except those at points inside m_clipRect, which
 * leaves a click-through hole. With no clip rect it behaves like the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGraphicsRaycastClipRect : UIGraphicsRaycastEmpty
{
    [SerializeField]
    private RectTransform m_clipRect;

    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
        bool bResult = base.Raycast(sp, eventCamera);
        if (bResult && m_clipRect != null)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_clipRect, sp, eventCamera, out localPos);

            bResult = !m_clipRect.rect.Contains(localPos);
        }

        return bResult;
    }
}
