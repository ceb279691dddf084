using UnityEngine;
using System.Collections.Generic;

/**
 * ボタン入力処理を担当
 */
public class ButtonManager : MonoBehaviour {
    public GameObject menuPanel;
    public List<uTools.uTweenAlpha> menuPanelUTList;
    public UnityEngine.UI.Text bgmConfigButtonText;
    public UnityEngine.UI.Text soundConfigButtonText;
    public GameObject nameInputPanelPrefab;
    public GameObject quitButton;

    private Player player;
    private AppManager appManager;

    // Use this for initialization
    void Start()
    {
        this.appManager = FindObjectOfType<AppManager>();
        this.UpdateSoundConfigButtonText();
        this.UpdateBgmConfigButtonText();
        this.menuPanel.SetActive(false);
    }

    /**
     * 外部スクリプトから
     * ボタン入力があった場合に呼び出される
     */
    public void OnButtonInput(string buttonName)
    {
        if (this.appManager.state != AppManager.STATE.NORMAL)
        {
            return;
        }

        if (buttonName != "food")
        {
            GoogleAnalytics.Send("/Button/" + buttonName);
        }

        switch (buttonName)
        {
            case "water":
                this.appManager.state = AppManager.STATE.WATER_CHANGE;
                break;

            case "picture":
                this.appManager.state = AppManager.STATE.PICTURE;
                break;

            case "pool":
                this.appManager.state = AppManager.STATE.POOL_LV_UP;
                break;

            case "food":
                FindObjectOfType<FoodManager>().PostFood();
                break;

            case "option":
                break;

            case "reset":
                DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                                , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                                , Define.NORMAL_DIALOG_SELECT_TEXT_3);
                DialogManager.Instance.ShowSelectDialog("和現在的" + Define.DEFAULA_PLAYE_NAME + "說再見、重新養一隻新的" + Define.DEFAULA_PLAYE_NAME + "。真的考慮好了嗎？"
                                                        , (bool result) =>
                                                        {
                                                            if (result)
                                                            {
                                                                this.appManager.state = AppManager.STATE.RESET;
                                                            }
                                                        });
                break;

            case "name":
                this.CloseMenuPanel();
                var nameInputPanel = Object.Instantiate(nameInputPanelPrefab);
                nameInputPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
                break;

            case "watch":
                this.appManager.SetWatchMode(true);
                break;

            case "watch_end":
                this.appManager.SetWatchMode(false);
                break;

            case "menu":
                this.menuPanel.SetActive(true);
                foreach (var tween in this.menuPanelUTList)
                {
                    tween.Play(uTools.PlayDirection.Forward);
                }
                break;

            case "menu_close":
                this.CloseMenuPanel();
                FindObjectOfType<AdManager>().ShowInst(1, 0);
                break;

            case "data_transfer_add":
                FindObjectOfType<DataTransferManager>().AddData();
                break;

            case "data_transfer_get":
                this.CloseMenuPanel();
                FindObjectOfType<DataTransferManager>().StartGetData();
                break;

            case "other_apps":
                // ストア掲載ページを開く
                Application.OpenURL(Define.OTHER_APPS_URL);
                break;

            case "sound":
                FindObjectOfType<ConfigManager>().ToggleConfigFlag(ConfigManager.TYPE.SOUND);
                    this.UpdateSoundConfigButtonText();
                break;

            case "bgm":
                FindObjectOfType<BgmManager>().ProgressCurrentBgmIndex();
                FindObjectOfType<BgmManager>().PlayCurrentBgm();

                this.UpdateBgmConfigButtonText();
                break;

            case "review":
                // ストア掲載ページを開く
                var reviewUrl = string.Empty;

                    #if UNITY_ANDROID
                        reviewUrl = Define.AN_STORE_URL;
                    #elif UNITY_IOS
                        reviewUrl = Define.IPHONE_STORE_URL;
                    #endif

                Application.OpenURL(reviewUrl);
                break;

            case "quit":
                string dialogTitle = "你想退出應用程序？";
                DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                                , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                                , Define.NORMAL_DIALOG_SELECT_TEXT_3);
                DialogManager.Instance.ShowSelectDialog(dialogTitle
                                                        , (bool result) =>
                                                        {
                                                            if (result == true)
                                                            {
                                                                this.appManager.QuitApp();
                                                            }
                                                        });
                break;

            default:
                break;
        }
    }

    private void CloseMenuPanel()
    {
        foreach (var tween in this.menuPanelUTList)
        {
            tween.Play(uTools.PlayDirection.Reverse);
        }

        InstantTimer.Instance.Wait(this.menuPanelUTList[0].duration, () =>
        {
            this.menuPanel.SetActive(false);
        });
    }

    private void UpdateBgmConfigButtonText()
    {
        string text = "BGM：" + FindObjectOfType<BgmManager>().GetCurrentBgmNoText();

        this.bgmConfigButtonText.text = text;
    }

    private void UpdateSoundConfigButtonText()
    {
        bool isJapanese = Application.systemLanguage == SystemLanguage.Japanese;

        string text = !isJapanese ? "Sound " : "サウンド ";
        text += FindObjectOfType<ConfigManager>().GetConfigFlag(ConfigManager.TYPE.SOUND) ? "OFF" : "ON";

        this.soundConfigButtonText.text = text;
    }
}
