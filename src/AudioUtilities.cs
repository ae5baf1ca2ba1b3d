/*
 * Static helpers that move an AudioSource's volume toward 1 or 0 by a rate per second times
 * Time.deltaTime, so each call applies one frame's step. A caller has to call them every frame,
 * for example from Update, until the fade is done. The one-argument overloads use a rate of 0.1
 * per second, so a full fade takes about ten seconds of calls.
 */
using UnityEngine;

public class AudioUtilities {
    #region methods
    //--------------------------------------------------------
    ///<summary>Fades audio level to max</summary>
    //--------------------------------------------------------
    public static void FadeIn (AudioSource audio) {
		if (audio.volume < 1) {
			audio.volume += 0.1f * Time.deltaTime;
		}
	}


    //--------------------------------------------------------
    ///<summary>Fades audio level to zero</summary>
    //--------------------------------------------------------
    public static void FadeOut (AudioSource audio) {
		if (audio.volume > 0) {
			audio.volume -= 0.1f * Time.deltaTime;
		}
	}

    //--------------------------------------------------------
    ///<summary>Fades audio level to max</summary>
    //--------------------------------------------------------
	public static void FadeIn (AudioSource audio, float increment) {
		if (audio.volume < 1) {
			// With an increment of 0.5 and a frame of about 0.0167 seconds, each call adds about
			// 0.0083, so a fade from 0 to 1 takes about two seconds.
			audio.volume += increment * Time.deltaTime;
		}
	}

    //--------------------------------------------------------
    ///<summary>Fades audio level to zero</summary>
    //--------------------------------------------------------
	public static void FadeOut (AudioSource audio, float increment) {
		if (audio.volume > 0) {
			audio.volume -= increment * Time.deltaTime;
		}
	}
    #endregion
}
