/*
 * Loading overlay run by a five-state machine: Show moves it from Hide through a short DelayShow
 * and FadingIn to Show, and Hide moves it through FadingOut back to Hide and deactivates the
 * object. A request hidden again before DELAY_SHOW_TIME never becomes visible, and once visible
 * the overlay stays up at least SHOW_TIME before fading. Calls that arrive mid-fade are deferred
 * by coroutines that poll the state and retry. While shown, the status text cycles a trailing dot
 * count every half second.
 */
using System.Collections;

using UnityEngine;
using TMPro;
using UnityEngine.UI;



public class LoadingUI : MonoBehaviour
{

    public enum eDisplayStatus
    {
        DelayShow,
        FadingIn,
        Show,
        FadingOut,
        Hide,
    };
    public TextMeshProUGUI textStatus;
    public Canvas canvas;
    public CanvasGroup canvasGroup;
    string m_loadingMsg;
    bool m_isAnimating = false;
    float m_delayShowTime;
    float m_showTime;
    public const float DELAY_SHOW_TIME = 0.2f;    
    public const float SHOW_TIME = 0.5f;
    bool m_isDelayHide;

    eDisplayStatus m_displayStatus = eDisplayStatus.Hide;
    ActionEaseInverval m_easeFadeIn = new ActionEaseInverval();
    ActionEaseInverval m_easeFadeOut = new ActionEaseInverval();

    public bool shouldOnTop = true;

    int m_animateStep = 0;

    string[] m_animateStepStrings = new string[] { "", ".", "..", "..." };


    public bool IsAnimating
	{
		get
		{
			return m_isAnimating;
		}

		set
		{
			m_isAnimating = value;
		}
	}

    public bool IsHidden()
    {
        return m_displayStatus == eDisplayStatus.Hide;
    }

    public eDisplayStatus DisplayStatus
    {
        get
        {
            return m_displayStatus;
        }
    }

    /// <summary>
    /// Set when Show arrives during fade-in; Hide clears it, so a hide issued during the fade
    /// cancels the deferred re-show.
    /// </summary>
    bool requireNextShow;
    public void Show(string message, bool delay = true, bool fadeIn = true)
    {
        // The message is stored first so the text updates even when the rest of the call is
        // deferred.
        SetStatus(message);

        if (m_displayStatus == eDisplayStatus.FadingOut)
        {
            // Retries the whole call once the fade-out has finished and the state is Hide.
            StartCoroutine(WaitUntilHiddenAndCallback(() => {
                Show(message, delay, fadeIn);
            }));
            return;
        }
        if (m_displayStatus == eDisplayStatus.FadingIn)
        {
            requireNextShow = true;
            // wait until fading in finish, then continue if requireNextShow is still valid
            StartCoroutine(WaitUntilShownAndCallback(() => {
                if (requireNextShow)
                {
                    requireNextShow = false;
                    Show(message, delay, false);                                        
                }
            }));
            return;
        }

        // Any new Show cancels a pending minimum-time hide.
        m_isDelayHide = false;
        m_isAnimating = true;
        if (m_displayStatus == eDisplayStatus.DelayShow)
        {
            float timeDiff = Time.time - m_delayShowTime;
            // A call earlier than the delay, such as a second Show during DelayShow, only updates
            // the text.
            if (timeDiff >= DELAY_SHOW_TIME)
            {
                // start show
                m_showTime = Time.time;
                StartCoroutine(AnimatingStatus());
                if (fadeIn)
                {
                    m_displayStatus = eDisplayStatus.FadingIn;
                    StartCoroutine(FadeIn());
                }
                else
                {
                    m_displayStatus = eDisplayStatus.Show;
                    canvasGroup.alpha = 1;
                }
            }
        }
        else if (m_displayStatus == eDisplayStatus.Hide)
        {
            gameObject.SetActive(true);
            m_displayStatus = eDisplayStatus.DelayShow;
            // With delay on, the next branch forces alpha back to 0 regardless.
            if (!fadeIn)
                canvasGroup.alpha = 1;
            if (delay)
            {
                canvasGroup.alpha = 0;
                // delay show
                m_delayShowTime = Time.time;
                // The retry after DELAY_SHOW_TIME lands in the DelayShow branch with enough
                // elapsed time to start showing.
                StartCoroutine(WaitAndCallback(LoadingUI.DELAY_SHOW_TIME, () => {
                    Show(message, delay, fadeIn);
                }));
            }
            else
            {
                // directly show
                m_delayShowTime = Time.time - DELAY_SHOW_TIME - 0.1f;
                // The start time above is backdated by 0.3 seconds, so this recursive call passes
                // the DELAY_SHOW_TIME check at once.
                Show(message, delay, fadeIn);
            }
        }
    }


    public void Hide()
    {
        requireNextShow = false;
        if (m_displayStatus == eDisplayStatus.FadingIn || m_displayStatus == eDisplayStatus.Show)
        {
            // check min delay
            float timeDiff = Time.time - m_showTime;
            // If the overlay appeared 0.2 seconds ago, the hide waits the remaining 0.3 seconds
            // and retries, unless a Show cleared m_isDelayHide meanwhile.
            if (timeDiff >= SHOW_TIME)
            {
                m_displayStatus = eDisplayStatus.FadingOut;
                StartCoroutine(FadeOut());
            }
            else
            {
                m_isDelayHide = true;
                StartCoroutine(WaitAndCallback(SHOW_TIME - timeDiff, () => {
                    if (m_isDelayHide)
                    {
                        m_isDelayHide = false;
                        Hide();
                    }
                }));
            }
        }
        else if (m_displayStatus == eDisplayStatus.DelayShow)
        {
            // Nothing is visible yet during the delay, so it hides at once without fading; in Hide
            // and FadingOut states the call does nothing.
            m_displayStatus = eDisplayStatus.Hide;
            gameObject.SetActive(false);
        }
        
    }

    public void StopAnimating()
    {
        m_isAnimating = false;
    }

    public void StartAnimating()
    {
		m_isAnimating = true;
		StartCoroutine(AnimatingStatus());
    }



	IEnumerator FadeIn()
    {
        m_easeFadeIn.tweenType = TweenFunc.TweenType.Cubic_EaseOut;
        m_easeFadeIn.duration = .15f;
        m_easeFadeIn.Reset();

        // Eases alpha from 0.25 to 1 over 0.15 seconds; reaching Show releases callers waiting in
        // WaitUntilShownAndCallback.
        float fadeVal = 0;
        while(true)
        {
            fadeVal = m_easeFadeIn.Step(Time.deltaTime);
            canvasGroup.alpha = Mathf.Lerp(.25f, 1, fadeVal);
            if (!m_easeFadeIn.IsFinished)
                yield return null;
            else
                break;
        }
        m_displayStatus = eDisplayStatus.Show;
    }

    IEnumerator FadeOut()
    {
        
        m_easeFadeOut.tweenType = TweenFunc.TweenType.Cubic_EaseOut;
        m_easeFadeOut.duration = .15f;
        m_easeFadeOut.Reset();

        float fadeVal = 0;
        while (!m_easeFadeOut.IsFinished)
        {
            fadeVal = m_easeFadeOut.Step(Time.deltaTime);
            // Fades from 1 down to 0.25, not 0; the object is deactivated right after the loop.
            canvasGroup.alpha = Mathf.Lerp(1, 0.25f, fadeVal);
            if (!m_easeFadeOut.IsFinished)
                yield return null;
            else
                break;
        }
        m_displayStatus = eDisplayStatus.Hide;
        gameObject.SetActive(false);
    }

    IEnumerator WaitUntilHiddenAndCallback(System.Action cb)
    {
        while (m_displayStatus != eDisplayStatus.Hide)
        {
            yield return null;
        }
        cb();
    }

    IEnumerator WaitUntilShownAndCallback(System.Action cb)
    {
        while (m_displayStatus != eDisplayStatus.Show)
        {
            yield return null;
        }
        cb();
    }

    IEnumerator WaitAndCallback(float time, System.Action cb)
    {
        yield return new WaitForSeconds(time);
        cb();
    }

    void SetStatus(string status)
    {
        m_loadingMsg = status;
        m_animateStep = 0;
        ShowStatus();
    }

	private void Update()
	{
        // Forced every frame so the overlay stays above canvases with a lower sorting order.
        if(shouldOnTop)
            canvas.sortingOrder = 100;
    }

	IEnumerator AnimatingStatus()
	{
        // Each tick waits half a second and advances the step modulo 4, giving suffixes "", ".",
        // "..", "..." in turn; the loop ends once animation stops or the overlay is hidden.
        yield return new WaitForEndOfFrame();
		while ( m_isAnimating && m_displayStatus != eDisplayStatus.Hide)
		{
			yield return new WaitForSeconds(0.5f);
			m_animateStep ++;
			m_animateStep %= 4;

			ShowStatus();
		}
	}

	void ShowStatus()
	{
		textStatus.text = m_loadingMsg + m_animateStepStrings[m_animateStep] ;
	}
}
