/*
 * Saves and restores the player's name and first-save date through a web API, using a transfer
 * code. AddData asks for confirmation, sends the name, the date and a locally kept user id, and
 * shows the title and text the server returns. StartGetData opens the code input panel, whose "ok"
 * calls GetData. GetData loads the returned name and date into Player and TimeManager and then
 * reloads the scene. Both requests go through the GetJson coroutine, which signals failure with an
 * empty string.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class DataTransferManager : MonoBehaviour {
    private const string USER_ID_SAVE_KEY = "USER_ID_SAVE_KEY";

    public GameObject codeInputPanelPrefab;

    public void AddData()
    {
        string confirmDialogMessage = "本功能的目的、是為了更換手機時臨時保存資料、在新手機中可以還原。\n確定要保存資料、並生成手機變更編碼嗎？";
        // Nothing is sent unless the player accepts the dialog.
        Dialog.ShowSelectDialog(confirmDialogMessage
                                , (bool dialogResult) =>
                                {
                                    if (dialogResult)
                                    {
                                        // API叩く
                                        var url = Define.DATA_TRANSFER_ADD_URL;
                                        // Only the name is URL-escaped; the date text and user id
                                        // are appended as they are returned.
                                        url += "&name=" + WWW.EscapeURL(FindObjectOfType<Player>().GetPlayerName());
                                        url += "&date_text=" + FindObjectOfType<TimeManager>().getFirstSaveDateString();
                                        url += "&user_id=" + this.GetUserId();

                                        Debug.Log(url);

                                        StartCoroutine(GetJson(url, (resultText) =>
                                        {
                                            // Empty text is GetJson's failure signal, covering
                                            // both network errors and bodies that are not JSON.
                                            if (resultText != string.Empty)
                                            {
                                                // Only the title and text of the result are shown;
                                                // the code field is not read here.
                                                DataTransferAddResult jsonObj = LitJson.JsonMapper.ToObject<DataTransferAddResult>(resultText);

                                                Dialog.ShowNormalDialog(jsonObj.title, jsonObj.text);
                                            }
                                            else
                                            {
                                                Dialog.ShowTitleDialog("發生錯誤");
                                            }
                                        }));
                                    }
                                });
    }

    public void StartGetData()
    {
        // The new panel is parented to the object named "Canvas" with worldPositionStays false, so
        // it keeps its prefab-local layout.
        var codeInputPanel = UnityEngine.Object.Instantiate(this.codeInputPanelPrefab);
        codeInputPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    public void GetData(string code)
    {
        // API叩く
        var url = Define.DATA_TRANSFER_GET_URL;
        url += "&code=" + code;

        StartCoroutine(GetJson(url, (resultText) =>
        {
            if (resultText != string.Empty)
            {
                DataTransferGetResult jsonObj = LitJson.JsonMapper.ToObject<DataTransferGetResult>(resultText);

                // Overwrites the local name and first save date with the server's values; the
                // scene is reloaded only after the player submits the dialog.
                FindObjectOfType<Player>().SetPlayerName(jsonObj.name);

                FindObjectOfType<TimeManager>().forceSetFirstSaveDate(jsonObj.date_text);

                string message = "已成功輸入手機變更編號。還原資料。";
                DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
                DialogManager.Instance.ShowSubmitDialog(message
                                                        , (bool dialogResult) =>
                                                        {
                                                            Application.LoadLevel(Application.loadedLevelName);
                                                        });
            }
            else
            {
                Dialog.ShowTitleDialog("輸入機種變更編號時發生錯誤。請再次輸入機種變更編號。");
            }
        }));
    }

    private IEnumerator GetJson(string url, Action<string> callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW object suspends the coroutine until the request completes.
        yield return www;

        // The callback runs exactly once: with the raw body on success, or with an empty string on
        // an error or non-JSON text.
        if (www.error == null && this.IsJson(www.text))
        {
            callback(www.text);
        }
        else
        {
            Debug.Log(www.error);
            callback(string.Empty);
        }
    }

    private bool IsJson(string input)
    {
        // Trims whitespace, then accepts text that starts and ends with matching braces or
        // brackets. Because && binds tighter than ||, either pair passes: " {\"a\":1} " passes
        // while "{\"a\":1]" fails. Only the outer characters are checked, not full JSON syntax.
        input = input.Trim();
        return input.StartsWith("{") && input.EndsWith("}") || input.StartsWith("[") && input.EndsWith("]");
    }

    // ユーザID取得・作成
    private string GetUserId()
    {
        // The id is made once, stored, and reused on every later call.
        var _value = PlayerPrefs.GetString(USER_ID_SAVE_KEY, string.Empty);

        if (_value == string.Empty)
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first five are kept as
            // the id.
            _value = System.Guid.NewGuid().ToString("N").Substring(0, 5);
            PlayerPrefs.SetString(USER_ID_SAVE_KEY, _value);
        }

        return _value;
    }

    private static void _addDataCallBack(string resultText)
    {
        if (resultText != string.Empty)
        {
            DataTransferAddResult jsonObj = LitJson.JsonMapper.ToObject<DataTransferAddResult>(resultText);

            Dialog.ShowNormalDialog(jsonObj.title, jsonObj.text);
        }
        else
        {
            Dialog.ShowTitleDialog("發生錯誤");
        }
    }

    private static void _getDataCallBack(string resultText)
    {
        if (resultText != string.Empty)
        {
            DataTransferGetResult jsonObj = LitJson.JsonMapper.ToObject<DataTransferGetResult>(resultText);

            FindObjectOfType<Player>().SetPlayerName(jsonObj.name);

            FindObjectOfType<TimeManager>().forceSetFirstSaveDate(jsonObj.date_text);

            DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                    , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                    , Define.NORMAL_DIALOG_SELECT_TEXT_3);
            DialogManager.Instance.ShowSubmitDialog("已成功輸入手機變更編號。還原資料。"
                                                    , (bool dialogResult) =>
                                                    {
                                                        Application.LoadLevel(Application.loadedLevelName);
                                                    });
        }
        else
        {
            Dialog.ShowTitleDialog("輸入機種變更編號時發生錯誤。請再次輸入機種變更編號。");
        }
    }
}
