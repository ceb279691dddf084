/**
 * 定数
 */
public static class Define
{
    /// <summary>
    /// Name returned by Player.GetPlayerName while no name is saved.
    /// </summary>
    public const string DEFAULA_PLAYE_NAME = "小魚";

    /// <summary>
    /// Submit, yes and no labels, in the order DialogManager.SetLabel takes them; Dialog applies
    /// these before each dialog it queues.
    /// </summary>
    public const string NORMAL_DIALOG_SELECT_TEXT_1 = "確定";
    public const string NORMAL_DIALOG_SELECT_TEXT_2 = "是";
    public const string NORMAL_DIALOG_SELECT_TEXT_3 = "否";

    /// <summary>
    /// The review labels keep the same submit, yes, no order.
    /// </summary>
    public const string REVIEW_DIALOG_TITLE = "喜歡這個遊戲嗎？";
    public const string REVIEW_DIALOG_BODY = "如果喜歡、請給我們評分和留言。";
    public const string REVIEW_DIALOG_SELECT_TEXT_1 = "確定";
    public const string REVIEW_DIALOG_SELECT_TEXT_2 = "去評分";
    public const string REVIEW_DIALOG_SELECT_TEXT_3 = "以後再說";

    public const string SHARE_TEXT = "我的[p1]長大了！";
    public const string SHARE_URL_TEXT = "https://example.com/app";

    public const string AN_STORE_URL = "https://example.com/app/android";
    public const string IPHONE_STORE_URL = "https://example.com/app/ios";
    public const string OTHER_APPS_URL = "https://example.com/apps";

    public const string SERVER_URL = "http://localhost:8080/";
    /// <summary>
    /// The three request endpoints are SERVER_URL plus a path, joined at compile time, so changing
    /// SERVER_URL moves all of them.
    /// </summary>
    public const string SERVER_NOTICE_URL = SERVER_URL + "notice?v=1";
    public const string DATA_TRANSFER_ADD_URL = SERVER_URL + "data_transfer/add?v=1";
    public const string DATA_TRANSFER_GET_URL = SERVER_URL + "data_transfer/get?v=1";
}
