/*
 * Stores designer-edited tips and returns the text of one tip picked at random among those valid
 * for the player's level progress. A tip is hidden once its InvalidAt level, or a variant of it,
 * is unlocked. A tip with a ValidAt level is shown only after that level or a variant is unlocked.
 * The first instance registers itself as a static instance that survives scene loads.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class TipsManager : MonoBehaviour
{

    [Serializable]
    public class Tip
    {
        [SerializeField]
        private string m_name;

        [SerializeField]
        private string m_text;

        [SerializeField]
        private string m_validAt;

        [SerializeField]
        private string m_invalidAt;

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public string Text
        {
            get
            {
                return m_text;
            }
        }

        public string ValidAt
        {
            get
            {
                return m_validAt;
            }
        }

        public string InvalidAt
        {
            get
            {
                return m_invalidAt;
            }
        }
    }

    private static TipsManager s_instance;

    [SerializeField]
    private List<Tip> m_tips;

    /// <summary>
    /// A later instance does not replace the stored one, but this code does not destroy it either.
    /// </summary>
    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
    }


    /// <summary>
    /// Collects every valid tip into a new list and picks one uniformly at random. When none
    /// qualifies, the result is an empty string.
    /// </summary>
    public string GetRandomTip()
    {
        var list = new List<Tip>();
        for (int i = 0; i < m_tips.Count; i++)
        {
            if (IsTipValid(m_tips[i]))     {
                list.Add(m_tips[i]);
            }
        }

        if (list.Count > 0)
        {
            var tip = list[UnityEngine.Random.Range(0, list.Count)];
            return tip.Text;
        }

        return string.Empty;
    }

    /// <summary>
    /// Invalidity is checked before validity, so when a level unlocks a tip and also invalidates
    /// it, the tip is not shown. Without level data, no tip is valid.
    /// </summary>
    private bool IsTipValid(Tip tip)
    {

        var levelData = GameData.GetInstance().GetLevelData();
        if (levelData == null)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(tip.InvalidAt)) {
            // For an InvalidAt of "X", unlocking any of "X", "XA", "XB" or "XC" hides the tip.
            var invalids = new string[] { tip.InvalidAt, tip.InvalidAt + "A", tip.InvalidAt + "B", tip.InvalidAt + "C" };
            for (int i = 0; i < invalids.Length; i++) {
                if (levelData.IsLevelUnlocked(invalids[i])) {
                    return false;
                }
            }
        }


        var valid = false;
        if (!string.IsNullOrEmpty(tip.ValidAt))
        {

            var valids = new string[] { tip.ValidAt, tip.ValidAt + "A", tip.ValidAt + "B", tip.ValidAt + "C" };

            for (int i = 0; i < valids.Length; i++) {
                if (levelData.IsLevelUnlocked(valids[i])) {
                    valid = true;
                    break;
                }
            }
        }
        else
        {
            // A tip with no ValidAt is valid from the start, unless the InvalidAt check has
            // already rejected it.
            valid = true;
        }

     	return valid;
    }

    public static TipsManager GetInstance()
    {
        return s_instance;
    }
}
