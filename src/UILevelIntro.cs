/*
 * Controls the intro overlay for a level. Activating it makes the label blink. Deactivating it
 * fades the background and label to transparent and drains the panel's fill from 1 to 0 over
 * m_endDuration.
 */
using UnityEngine;

public class UILevelIntro : MonoBehaviour
{
    [SerializeField]
    private GameObject m_background;

    [SerializeField]
    private UISprite m_panel;

    [SerializeField]
    private UILabel m_label;

    [SerializeField]
    private float m_endDuration = 0.5f;

    public void SetActive(bool active)
    {
        // All three objects are switched on in both branches, so the closing tweens have visible
        // objects to animate.
        m_background.gameObject.SetActive(true);
        m_panel.gameObject.SetActive(true);
        m_label.gameObject.SetActive(true);

        if (active)
        {
            TweenAlpha tween;
            m_background.GetComponent<UIButton>().enabled = true;
            tween = TweenAlpha.Begin(m_label.gameObject, 0.5f, 0.0f);
            // PingPong keeps the label fading between its alpha and 0 every 0.5 seconds until
            // another tween replaces it.
            tween.style = UITweener.Style.PingPong;
        }
        else
        {

            // The button is disabled first, so the fading background cannot be clicked again.
            m_background.GetComponent<UIButton>().enabled = false;
            TweenAlpha.Begin(m_background.gameObject, m_endDuration, 0.0f);
            TweenAlpha.Begin(m_label.gameObject, m_endDuration, 0.0f);
            LeanTween.value(m_panel.gameObject, 1f, 0f, m_endDuration).setOnUpdate((float val) => { m_panel.fillAmount = val; });
        }
    }
}
