/*
 * ok stores the field's text as the player name, even when empty, and both ok and cancel destroy
 * the panel; other names are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameInputPanel : MonoBehaviour
{
    public InputField inputField;

    public void OnButtonClick(string buttonName)
    {
        switch (buttonName)
        {
            case "ok":
                FindObjectOfType<Player>().SetPlayerName(this.inputField.text);

                // 自身を消す
                Destroy(this.gameObject);
                break;

            case "cancel":
                // 自身を消す
                Destroy(this.gameObject);
                break;
        }
    }
}
