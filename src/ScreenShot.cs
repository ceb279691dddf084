/*
 * Captures the screen to a fixed file name and hands the callback that file's full path under
 * Application.persistentDataPath; one frame passes before the capture and another before the
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 * スクリーンショットを撮って画像のパスを返す
 */
public class ScreenShot : SingletonMonoBehaviour<ScreenShot>
{
    private const string FILE_NAME = "screenshot.png";

    public void Take(Action<string> callback)
    {
        this.StartCoroutine(this.Capture(callback));
    }

    private IEnumerator Capture(Action<string> callback)
    {
        // ボタンが消えたフレームを撮る
        yield return null;

        Application.CaptureScreenshot(FILE_NAME);

        yield return null;

        callback(System.IO.Path.Combine(Application.persistentDataPath, FILE_NAME));
    }
}
