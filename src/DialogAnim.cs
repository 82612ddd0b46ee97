/*
 * Slides a dialog's RootAnim child down from above on show and back up on close, then calls the
 * stored onClose callback. PlayShow animates only when the settings allow it and the object is
 * active; otherwise it snaps into place. The ShowInstantly methods snap the panel and store the
 * callback, and the NoAnim variant also makes the next Close skip the hide animation. SetClose can
 * block Close, and Update routes the Escape key to Close for the visible controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

//sử dụng để tạo hiệu ứng bật lên và đóng sẩy UI
public class DialogAnim : MonoBehaviour
{
    private Action onClose;
    /// <summary>
    /// Set in Awake only when the first child is named RootAnim; otherwise it stays null.
    /// </summary>
    private RectTransform rootAnim;
    /// <summary>
    /// Screen width over height, read once in Awake; 1280 divided by it gives the slide distance.
    /// </summary>
    private float aspect;
    private UIController controller;
    private bool showAndHideNoAnim;// nếu true thì lúc đóng UI sẽ không hiệu ứng

    private bool closeLocked;
    public void SetClose(bool locked)
    {
        closeLocked = locked;
    }

    public void PlayShow(Action _onClose)
    {
        closeLocked = false;
        if(CaldaRenSettings.ShowDialogAnim && this.gameObject.activeInHierarchy)
        {
            onClose = _onClose;
            StartCoroutine(Show());
        }
        else
        {
            ShowInstantlyAndHideWithAnim(_onClose);
        }
    }

    public void ShowInstantlyAndHideWithAnim(Action _onClose)
    {
        onClose = _onClose;
        Vector2 pos = rootAnim.anchoredPosition;
        pos.y = 0;
        rootAnim.anchoredPosition = pos;
    }

    public void ShowInstantlyAndHideNoAnim(Action _onClose)
    {
        closeLocked = false;
        onClose = _onClose;

        // Unlike ShowInstantlyAndHideWithAnim, this tolerates a missing RootAnim.
        if(rootAnim != null)
        {
            Vector2 pos = rootAnim.anchoredPosition;
            pos.y = 0;
            rootAnim.anchoredPosition = pos;
        }

        showAndHideNoAnim = true;
    }

    public void Close()
    {
        if (closeLocked) return;

        // The flag is cleared below on every unlocked Close, so a NoAnim show affects only one
        // Close.
        if (CaldaRenSettings.HideDialogAnim && this.gameObject.activeInHierarchy && !showAndHideNoAnim)
        {
            StartCoroutine(Hide());
        }
        else
        {
            onClose();
        }

        showAndHideNoAnim = false;
    }

    private IEnumerator Show()// hiển thị UI
    {
        float UIDesignW = 1280;
        // Slide distance in design units, e.g. 1280 / (1920/1080) = 720; the panel starts that far
        // up and eases down to 0.
        float height = UIDesignW / aspect;
        Vector2 pos = rootAnim.anchoredPosition;
        pos.y = height;
        rootAnim.anchoredPosition = pos;
        yield return null;// đợi một frame
        yield return null;// đơi một frame nữa (dùng khi width highget build)

        ActionEaseInverval action = new ActionEaseInverval();
        action.duration = 0.35f;
        action.tweenType = TweenFunc.TweenType.Back_EaseOut;

        float startY = pos.y;
        float deltaY = -height;
        while (!action.IsFinished)
        {
            // Time runs 1.35 times faster, so the 0.35 s tween ends in about 0.26 s; Hide uses
            // 1.5, which gives about 0.23 s.
            float dt = action.Step(Time.deltaTime * 1.35f);
            pos.y = startY + dt * deltaY;
            rootAnim.anchoredPosition = pos;
            yield return null;
        }
        // Ends exactly at 0, since startY + deltaY = height - height.
        pos.y = startY + deltaY;
        rootAnim.anchoredPosition = pos;
    }

    private IEnumerator Hide()
    {
        float UIDesignW = 1280;
        float height = UIDesignW / aspect;
        Vector2 pos = rootAnim.anchoredPosition;
        pos.y = 0;
        rootAnim.anchoredPosition = pos;

        ActionEaseInverval action = new ActionEaseInverval();
        action.duration = 0.35f;
        action.tweenType = TweenFunc.TweenType.Back_EaseIn;

        float startY = pos.y;
        float deltaY = height;
        while (!action.IsFinished)
        {
            float dt = action.Step(Time.deltaTime * 1.5f);
            pos.y = startY + dt * deltaY;
            rootAnim.anchoredPosition = pos;
            yield return null;
        }
        pos.y = startY + deltaY;
        rootAnim.anchoredPosition = pos;

        // Waits one more frame at the top before onClose runs.
        yield return null;
        onClose();
    }

    private void Awake()
    {
        Transform tf = transform.GetChild(0);
        if(tf.name == "RootAnim") rootAnim = tf.GetComponent<RectTransform>();
        aspect = (float)Screen.width / Screen.height;
        controller = GetComponent<UIController>();
    }

    private void Update()
    {
        if (!GameFlow.Instance.IsTutorialFinished()) return;// dùng khi tutorial
        if (SceneDirector.Instance.IsRunningTransition())
        return;

        // Escape closes the dialog only when its controller is visible in GameUI and a close
        // callback exists; the key is marked consumed before Close.
        if (controller != null&&GameUI.Instance.IsVisible(controller, false)
            && Input.GetKeyUp(KeyCode.Escape) && (onClose != null))
        {
            GameUI.Instance.ConsumedEscapeKey();
            Close();
        }
    }
}
