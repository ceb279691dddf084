/*
 * Visible from Start only while no fish type is saved; a choice stores its parsed argument, hides
 * the panel and calls AppManager.ShowNewDialog.
 */
using UnityEngine;

/**
 * 初回起動時のタイプ選択
 */
public class TypeSelectPanel : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(FindObjectOfType<Player>().GetPlayerType() == 0);
    }

    public void OnButtonClick(string type)
    {
        FindObjectOfType<Player>().SetPlayerType(int.Parse(type));

        this.gameObject.SetActive(false);

        FindObjectOfType<AppManager>().ShowNewDialog();
    }
}
