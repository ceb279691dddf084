/*
 * Shows one dialog at a time on a single panel: each Show call queues a closure that fills title,
 * body, button visibility and labels, and a queued dialog opens only while the panel is hidden. A
 * button click hides the panel, passes the answer to that dialog's callback and opens the next
 * waiting one, so dialogs appear in the order requested.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/**
 * ダイアログ表示
 * 表示中に要求されたダイアログは順番待ちになる
 */
public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
    public GameObject dialogPanel;
    public Text titleText;
    public Text bodyText;
    public GameObject submitButton;
    public GameObject yesButton;
    public GameObject noButton;

    private string[] labels = { string.Empty, string.Empty, string.Empty };
    private Queue<Action> waitingDialogs = new Queue<Action>();
    private Action<bool> callback;

    public void SetLabel(string submitLabel, string yesLabel, string noLabel)
    {
        this.labels = new[] { submitLabel, yesLabel, noLabel };
    }

    public void ShowSubmitDialog(string title, Action<bool> callback)
    {
        this.ShowSubmitDialog(title, string.Empty, callback);
    }

    public void ShowSubmitDialog(string title, string body, Action<bool> callback)
    {
        this.Show(title, body, false, callback);
    }

    public void ShowSelectDialog(string title, Action<bool> callback)
    {
        this.ShowSelectDialog(title, string.Empty, callback);
    }

    public void ShowSelectDialog(string title, string body, Action<bool> callback)
    {
        this.Show(title, body, true, callback);
    }

    private void Show(string title, string body, bool isSelect, Action<bool> callback)
    {
        // Capturing the current array keeps this dialog's labels even if SetLabel runs again
        // before it opens; SetLabel replaces the array and never edits it.
        var labels = this.labels;
        this.waitingDialogs.Enqueue(() =>
        {
            this.titleText.text = title;
            this.bodyText.text = body;
            this.submitButton.SetActive(!isSelect);
            this.yesButton.SetActive(isSelect);
            this.noButton.SetActive(isSelect);
            this.submitButton.GetComponent<Text>().text = labels[0];
            this.yesButton.GetComponent<Text>().text = labels[1];
            this.noButton.GetComponent<Text>().text = labels[2];
            this.callback = callback;
            this.dialogPanel.SetActive(true);
        });

        this.ShowNextDialog();
    }

    public void OnButtonClick(string buttonName)
    {
        // Hiding before the callback lets a dialog queued from inside the callback open at once,
        // still in queue order; in that case the ShowNextDialog after it finds the panel active
        // and does nothing.
        this.dialogPanel.SetActive(false);
        this.callback(buttonName != "no");

        this.ShowNextDialog();
    }

    private void ShowNextDialog()
    {
        if (this.dialogPanel.activeSelf == false && this.waitingDialogs.Count > 0)
        {
            this.waitingDialogs.Dequeue()();
        }
    }
}
