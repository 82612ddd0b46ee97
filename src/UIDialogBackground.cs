/*
 * Centre-crops a RawImage's uvRect so that a rect smaller than 921x624 shows the middle part of
 * the texture unscaled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIDialogBackground : MonoBehaviour {

    public void SizeChanged()
    {
        var image = GetComponent<RawImage>();
        if (image == null)
            return;

        const float width = 921f;
        const float height = 624f;

        // Fraction cut from each side, never negative. For example, width 721 gives
        // (921-721)/2/921 ≈ 0.109, leaving a uv width of about 0.783.
        var rectW = Mathf.Max((width - image.rectTransform.rect.size.x) / 2 / width, 0);
        var rectH = Mathf.Max((height - image.rectTransform.rect.size.y) / 2 / height, 0);
        
        image.uvRect = new Rect(rectW, rectH, 1 - 2 * rectW, 1 - 2 * rectH);
    }

    IEnumerator Start ()
    {
        // Waits for end of frame so layout has sized the rect before it is read.
        yield return new WaitForEndOfFrame();
        SizeChanged();
	}
}
