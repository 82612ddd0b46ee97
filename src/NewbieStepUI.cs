/*
 * Tutorial overlay that highlights a UI element and points at it. ShowTouch moves and sizes a
 * touch spot over the target rect and picks an arrow: 1 for up, 0 for down, and 2 for a sliding
 * arrow. The sliding arrow is animated by a coroutine that loops while showingSliderArrow is set.
 */
using UnityEngine;
using System.Collections;

public class NewbieStepUI : MonoBehaviour
{
    public GameObject objGroupTouch;
    public RectTransform touchSpot;
    public GameObject objArrowUp;
    public GameObject objArrowDown;

    public Transform transArrowSlider;
    public Transform transSliderFrom;
    public Transform transSliderTo;
    bool showingSliderArrow;

    public void HideAll()
    {
        objGroupTouch.SetActive(false);
    }

    public void ShowTouch(RectTransform rectTouch, Vector2 spotExtra, int arrowDir)
    {
        objGroupTouch.SetActive(true);
        touchSpot.position = rectTouch.position;
        // The spot is 12 units larger than the target in each dimension, plus spotExtra; for
        // example 100x40 becomes 112x52.
        touchSpot.sizeDelta = rectTouch.sizeDelta + new Vector2(12, 12) + spotExtra;

        objArrowUp.SetActive(arrowDir == 1);
        objArrowDown.SetActive(arrowDir == 0);
        bool show = arrowDir == 2;
        if(transArrowSlider.gameObject.activeInHierarchy != show) {
            transArrowSlider.gameObject.SetActive(show);
        }

        // The flag stops a second coroutine from starting while one runs; any other direction
        // clears it, which ends the loop.
        if(!showingSliderArrow && arrowDir == 2) {
            showingSliderArrow = true;
            StartCoroutine(ShowArrowSlider());
        } else if(arrowDir != 2) {
            showingSliderArrow = false;
        }
    }

    IEnumerator ShowArrowSlider() {
        float time = 0.75f;
        float t = 0;
        while (showingSliderArrow)
        {
            transArrowSlider.localPosition = Vector2.Lerp(transSliderFrom.localPosition, transSliderTo.localPosition, t / time);
            yield return null;
            t += Time.deltaTime;
            // After each 0.75-second sweep the arrow rests at the end point for 0.75 seconds, then
            // restarts from the start point.
            if (t > time)
            {
                t = 0;
                yield return new WaitForSeconds(0.75f);
            }
        }
    }

    void OnEnable() {
        // Disabling the object stops its coroutines, so the animation is restarted when the object
        // is enabled again.
        if(showingSliderArrow) {
            StartCoroutine(ShowArrowSlider());
        }
    }
}
