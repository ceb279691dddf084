/*
 * Input panel for a transfer code: it strips line breaks typed into the field and drops keyboard
 * focus, and on "ok" it passes the text to DataTransferManager.GetData before destroying itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DataTransferCodeInputPanel : MonoBehaviour
{
    public InputField inputField;

    // 入力された場合に発火
    public void OnTextChange()
    {
        if (inputField.text.Contains("\r") || inputField.text.Contains("\n"))
        {
            // \rや\n が入力された場合削除
            inputField.text = inputField.text.Replace("\r", string.Empty).Replace("\n", string.Empty);

            // A typed newline is taken as the end of entry, so focus is released after the text is
            // cleaned.
            StartCoroutine(DeselectInputField());
        }
    }

    // 入力フィールドのキーボード入力？フォーカスを強制的に解除
    private IEnumerator DeselectInputField()
    {
        // Waits a frame, hides the field, waits another frame, then shows it again, which clears
        // its focus.
        yield return null;

        this.inputField.gameObject.SetActive(false);

        yield return null;

        this.inputField.gameObject.SetActive(true);
    }

    public void OnButtonClick(string buttonName)
    {
        switch (buttonName)
        {
            case "ok":
                // 接続
                FindObjectOfType<DataTransferManager>().GetData(this.inputField.text);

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
