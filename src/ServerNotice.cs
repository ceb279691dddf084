/*
 * Requests the notice from the server and maps the JSON reply onto ServerNoticeResult's title and
 * text fields. The callback gets false on a request error or an empty title, and true once the
 * notice is queued as a normal dialog.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 * サーバからのお知らせがあればダイアログで表示する
 */
public class ServerNotice : SingletonMonoBehaviour<ServerNotice>
{
    public void CheckServerNotice(Action<bool> callback)
    {
        this.StartCoroutine(this.GetNotice(callback));
    }

    private IEnumerator GetNotice(Action<bool> callback)
    {
        WWW www = new WWW(Define.SERVER_NOTICE_URL);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            callback(false);
            yield break;
        }

        ServerNoticeResult notice = LitJson.JsonMapper.ToObject<ServerNoticeResult>(www.text);
        if (string.IsNullOrEmpty(notice.title))
        {
            callback(false);
            yield break;
        }

        Dialog.ShowNormalDialog(notice.title, notice.text);
        callback(true);
    }
}

[System.Serializable]
public class ServerNoticeResult
{
    public string title;

    public string text;
}
