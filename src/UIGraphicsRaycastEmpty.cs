/*
 * A Graphic that builds no geometry, so it draws nothing but still takes raycasts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGraphicsRaycastEmpty : Graphic
{
    protected override void UpdateGeometry()
    {

    }
}
