using com.ootii.Messages;
using UnityEngine;

/**
 * @brief Base class for all game related scenes.
 **/
public class GameScene : SGScene
{
    /// \brief Main camera
    [SerializeField]
    protected Camera m_camera;

    /// <summary>
    /// Called when the scene is set and displayed. Used to set scene variables. Links variables from current scene with this class.
    /// Good place for configuration if scene is shown.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        // Only the shown scene's camera listens, so only one listener is active at a time.
        AudioListener audioListener = m_camera.GetComponent<AudioListener>();

        if(audioListener != null)
        {
            audioListener.enabled = true;
        }
    }

    /// <summary>
    /// Called when the scene is hidden. Used to clear scene variables etc but to not destory them.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();

        AudioListener audioListener = m_camera.GetComponent<AudioListener>();

        if (audioListener != null)
        {
            audioListener.enabled = false;
        }
    }
}
