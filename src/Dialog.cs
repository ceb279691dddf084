/*
 * Thin wrappers over DialogManager.Instance that first reset its labels to Define's normal submit,
 * yes and no texts, since a queued dialog keeps the labels set when it was requested.
 * ShowNormalDialog ignores the answer; ShowTitleDialog is the same with an empty body.
 */
using System;

/**
 * 通常ラベルのダイアログ
 */
public static class Dialog
{
    public static void ShowSelectDialog(string message, Action<bool> callback)
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSelectDialog(message, callback);
    }

    public static void ShowNormalDialog(string title, string text)
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSubmitDialog(title, text, (bool result) => { });
    }

    public static void ShowTitleDialog(string title)
    {
        ShowNormalDialog(title, string.Empty);
    }
}
