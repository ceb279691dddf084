/*
 * Plays, labels and cycles background music using one saved index into bgmNameList, where an index
 * equal to or past the list length means music off.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgmManager : MonoBehaviour {

    private const string CURRENT_BGM_INDEX_SAVE_KEY = "CURRENT_BGM_INDEX_SAVE_KEY";
        
    public List<string> bgmNameList = new List<string>();

    public void PlayCurrentBgm()
    {
        int currentBgmIndex = this.GetCurrentBgmIndex();

        // An index of Count or more is the off slot, so playback stops instead of reading past the
        // list.
        if (this.bgmNameList.Count > currentBgmIndex)
        {
            AudioManager.Instance.PlayBgm(this.bgmNameList[currentBgmIndex]);
        }
        else
        {
            AudioManager.Instance.StopBgmImmediately();
        }
    }

    private int GetCurrentBgmIndex()
    {
        return PlayerPrefs.GetInt(CURRENT_BGM_INDEX_SAVE_KEY, 0);
    }

    public string GetCurrentBgmNoText()
    {
        int currentBgmIndex = this.GetCurrentBgmIndex();

        if (this.bgmNameList.Count > currentBgmIndex)
        {
            // Shown 1-based, so index 0 reads "1".
            return (currentBgmIndex + 1).ToString();
        }
        else
        {
            return "OFF";
        }
    }

    public void ProgressCurrentBgmIndex()
    {
        int currentBgmIndex = this.GetCurrentBgmIndex() + 1;

        // Index runs 0..Count; with three names it steps 0, 1, 2, 3 (off), then 4 exceeds 3 and
        // wraps back to 0.
        if (currentBgmIndex > this.bgmNameList.Count)
        {
            currentBgmIndex = 0;
        }
        PlayerPrefs.SetInt(CURRENT_BGM_INDEX_SAVE_KEY, currentBgmIndex);
    }
}
