/*
 * Shows a health bar for one enemy, placed under the UI camera and kept over the enemy's screen
 * position by a UIFollowTarget. OnEnable runs Initialise once, which creates the bar from the
 * prefab and wires it to the enemy and both cameras. After that, Update polls
 * enemyScript.DisplayHealthBar every frame. When the flag is set it fades the bar in and refreshes
 * the fill from the enemy's health. Once lifetime seconds have passed it fades the bar out and
 * clears the flag. m_isHidden records whether the bar is shown, so each fade-in or fade-out starts
 * once per show or hide rather than on every frame.
 */
using UnityEngine;

public class UIEnemyHealthBar : MonoBehaviour {
    #region members
    [SerializeField]
	private GameObject healthBar;
	/// <summary>
	/// Seconds the bar stays up after it is shown; zero keeps it up until DisplayHealthBar is
	/// cleared.
	/// </summary>
	[SerializeField]
	private float lifetime;
	[SerializeField]
	private string gameCameraTag;
	[SerializeField]
	private string UICameraTag;
	[SerializeField]
	private AIEnemy enemyScript;
    /// <summary>
    /// Length in seconds of each alpha tween started by FadeBar.
    /// </summary>
    [SerializeField]
    private float m_fadeDuration = 0.1f;

    private GameObject m_healthBarObj;
    /// <summary>
    /// Seconds the bar has been shown; reset on enable and when lifetime runs out.
    /// </summary>
    private float m_stateTime;
    private UISlider m_bar;
    private bool m_isInitialised;
    private bool m_isHidden;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    void OnEnable() {
        m_stateTime = 0;

        if (!m_isInitialised) {
            Initialise();
        }

        if (m_healthBarObj != null) {
            m_healthBarObj.SetActive (false);
            // Hidden again, so that Update shows and fades in the bar when the enemy next asks for it.
            m_isHidden = true;
        }
    }

    //--------------------------------------------------------------------------
    void OnDestroy() {
        // The bar lives under the UI camera, not under the enemy, so it goes with the enemy here.
        if (m_healthBarObj != null) {
            Object.Destroy (m_healthBarObj);
        }
    }

    //--------------------------------------------------------------------------
    void Initialise() {
        Camera gameCamera = GameObject.FindWithTag (gameCameraTag).GetComponent<Camera> ();
        Camera UICamera = GameObject.FindWithTag (UICameraTag).GetComponent<Camera> ();
    
        // On this early return m_isInitialised stays false and m_healthBarObj stays null, so
        // Update does nothing and the next OnEnable tries Initialise again.
        if (enemyScript == null || gameCamera == null || UICamera == null || healthBar == null) {
            return;
        }

        //instantiate health bat
        m_healthBarObj = (GameObject)Object.Instantiate(healthBar);

        m_healthBarObj.transform.parent = UICamera.transform;
        var constantScale = 1.760563f;
        m_healthBarObj.transform.localScale = new Vector3 (constantScale, constantScale, 1);
        
        m_healthBarObj.SetActive (true);
        
        m_bar = m_healthBarObj.GetComponentInChildren<UISlider> ();
        // Starts fully transparent, so the first FadeBar(1) in Update fades it in from nothing.
        m_bar.alpha = 0;

        //parent script to dialog to follow object
        UIFollowTarget followScript = m_healthBarObj.AddComponent<UIFollowTarget> ();

        followScript.target = transform;
        followScript.gameCamera = gameCamera;
        followScript.uiCamera = UICamera;
        followScript.disableIfInvisible = true;

        m_isHidden = true;
        m_isInitialised = true;
    }

    //--------------------------------------------------------------------------
    void Update () {
        if ( m_healthBarObj == null ) {
            return;
        }

        // Showing starts the fade-in and activates the object only on the first frame of each
        // request, because m_isHidden is cleared straight away.
        if ( enemyScript.DisplayHealthBar ) {
            if (m_isHidden) {
				FadeBar( 1f );
                if (!m_healthBarObj.activeInHierarchy) {
                    m_healthBarObj.SetActive (true);
                }
                m_isHidden = false;
            }

            // With lifetime 3, the bar fades out on the first frame when m_stateTime reaches 3.
            // Clearing DisplayHealthBar sends the next frame to the else branch, which marks the
            // bar hidden so that a later request fades it in again.
            if (m_stateTime >= lifetime && lifetime != 0) {
				FadeBar( 0f );
                enemyScript.DisplayHealthBar = false;

                m_stateTime = 0;
            } else {
                m_stateTime += Time.deltaTime;
                // The fill is CurrentHealth divided by Health. It is refreshed every frame while
                // the bar is shown, but not on the frame it expires.
                m_bar.value = enemyScript.CurrentHealth / enemyScript.Health;
            }

        } else {
            if (!m_isHidden) {
				FadeBar( 0f );
                m_isHidden = true;
            }
        }
    }
	
    //--------------------------------------------------------------------------
    void FadeBar( float alpha ) {
		// Fades both the slider object and its first child, so the slider must have at least one
		// child.
		TweenAlpha.Begin( m_bar.gameObject, m_fadeDuration, alpha );
		TweenAlpha.Begin( m_bar.transform.GetChild(0).gameObject, m_fadeDuration, alpha );
	}
    #endregion
}
