using UnityEngine;

/**
 * 最初に登場するマネージャ
 * ゲームの全体的なステータスを起動時:0/毎フレーム:1/一時停止時:2/終了時:3、などで管理して、
 * 各ステータスに応じた処理を行う
 */
public class AppManager : MonoBehaviour {

    private float AD_SHOW_INTERVAL_SEC = 60; // 広告が表示こされる間隔[sec]

    public GameObject player;

    public GameObject uiCanvas;

    public GameObject buttons;

    public GameObject texts;

    public GameObject watchEndButton;

    private GrowManager growManager;

    private WaterManager waterManager;

    private FoodManager foodManager;

    private Player playerClass;

    private AdManager adManager;

    private float updateIntervalCount = 0;

    private string firstBootFlagSaveKey = "firstBootFlag";

    private bool isWatchMode = false;


    public STATE state { get; set; }

    public enum STATE
    {
        NONE,

        NEW,

        NEW_WAITING,

        START,

        RESUME,

        NORMAL,

        WAITING,

        CANT_UPDATE_WAITING,

        WATER_CHANGE,

        WATER_CHANGE_END,

        PICTURE,

        POOL_LV_UP,

        DIE,

        RESET

    }

    void Awake()
    {
        // 垂直同期を無効にする
        QualitySettings.vSyncCount = 0;

        //fps
        Application.targetFrameRate = 60;

        this.growManager = FindObjectOfType<GrowManager>();

        this.waterManager = FindObjectOfType<WaterManager>();

        this.foodManager = FindObjectOfType<FoodManager>();

        this.playerClass = FindObjectOfType<Player>();

        this.adManager = FindObjectOfType<AdManager>();
    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt(this.firstBootFlagSaveKey) != 1)
        {
            PlayerPrefs.SetInt(this.firstBootFlagSaveKey, 1);

            this.state = STATE.NEW;
        }
        else
        {
            this.state = STATE.START;
        }

        // BGM再生
        FindObjectOfType<BgmManager>().PlayCurrentBgm();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (this.state != STATE.NORMAL)
        {
            this.updateIntervalCount = 0;
        }

        switch (this.state)
        {
            case STATE.NEW:
                this.state = STATE.NORMAL;
                this.growManager.updatePlayerSizeOnly();
                this.growManager.updateDayText();
                this.waterManager.updateWaterColor();
                this.foodManager.updateFoodText();
                break;

            case STATE.START:
            case STATE.RESUME:
                // 一度ローカル通知の登録を解除する
                Notification.ResetAllLocalNotifications();

                if (FindObjectOfType<Player>().GetPlayerType() == 0) // タイプ選択中は処理をしない
                {
                    break;
                }

                if (this.waterManager.isAlive() && this.foodManager.isAlive())
                {
                    if (this.state == STATE.START)
                    {
                        // 起動時(前回死んでいない)は育成日数と大きさを更新する
                        this.growManager.updatePlayerSizeAndDispDialog();

                        ServerNotice.Instance.CheckServerNotice((bool result) => { });
                    }
                    else
                    {
                        // 復帰した場合は大きさのみ更新する
                        this.growManager.updatePlayerSizeOnly();

                        // 観賞モード中だったらバナー広告再表示
                        if (this.isWatchMode == true)
                        {
                            this.adManager.ShowInst(1, 0);
                        }
                    }

                    // 起動時は育成日数を「0→1」と表示されないようにする
                    this.state = STATE.NORMAL;
                    this.growManager.updateDayText();
                    this.waterManager.updateWaterColor();
                    this.foodManager.updateFoodText();

                    GoogleAnalytics.Send("/Boot/Day" + this.growManager.getDay());
                }
                else
                {
                    // 起動時に死んでしまっていたら水と餌の更新だけして状態を表示して終了
                    this.waterManager.updateWaterColor();
                    this.foodManager.updateFoodText();

                    this.state = STATE.DIE;
                }

                break;

            case STATE.NORMAL:
                break;

            case STATE.WATER_CHANGE:
                this.state = STATE.WAITING;
                this.waterManager.changeWater();
                break;

            case STATE.WATER_CHANGE_END:
                this._showWaterChangeEndDialog();
                this.state = STATE.NORMAL;
                break;

            case STATE.PICTURE:
                this.state = STATE.WAITING;
                this._takePicture();
                break;

            case STATE.POOL_LV_UP:
                this.state = STATE.WAITING;
                this._showPoolLvUpDialog();
                break;

            case STATE.DIE:
                this.uiCanvas.SetActive(false);
                this.player.SetActive(false);
                this.waterManager.updateWaterColor();
                this.foodManager.updateFoodText();
                this.state = STATE.CANT_UPDATE_WAITING;
                this._showDieDialog();
                break;

            case STATE.RESET:
                PlayerPrefs.DeleteAll();
                Application.LoadLevel(Application.loadedLevel);
                break;

            case STATE.WAITING:
                break;

            case STATE.CANT_UPDATE_WAITING:
                break;

            default:
                break;
        }
    }

    public void ShowNewDialog()
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSubmitDialog("養成屬於你自己的" + Define.DEFAULA_PLAYE_NAME + "吧!"
                                                , "育成方法非常簡單。\n請注意4天餵一次食、一個星期換一次水。\n" + Define.DEFAULA_PLAYE_NAME + "每天都會成長一點。"
                                                , (bool result) =>
                                                {
                                                    DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                                                                    , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                                                                    , Define.NORMAL_DIALOG_SELECT_TEXT_3);
                                                    DialogManager.Instance.ShowSubmitDialog("趕快給它餵食吧！"
                                                                                            , Define.DEFAULA_PLAYE_NAME + "好像有點餓了。\n給它餵飽吧。"
                                                                                            , (bool nextresult) =>
                                                                                            {
                                                                                            });
                                                });

        this.waterManager.SetWaterCleen();

        this.state = STATE.NORMAL;
    }

    private void _showWaterChangeEndDialog()
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSubmitDialog("水乾淨了！", "請注意一個星期換一次水！"
            , (bool result) =>
            {
                if (this._showReviewDialog() == false)
                {
                    // 広告をロードする
                    this.adManager.ShowInst(1, 0);
                }
            });
    }

    private bool _showReviewDialog()
    {
        // レビューを見たかどうかのフラグ
        string reviewFlagName = "reviewFlag";

        // レビュー見た場合はダイアログを出さない
        int reviewFlag = PlayerPrefs.GetInt(reviewFlagName);
        if (reviewFlag != 0)
        {
            return false;
        }

        // 育成開始から日数が一定以上経っていない場合はダイアログを出さない
        if (this.growManager.getDay() < 7)
        {
            return false;
        }

        // 一定確率でダイアログを出す
        int rand = Random.Range(0, 2);
        if (rand != 0)
        {
            return false;
        }

        DialogManager.Instance.SetLabel(Define.REVIEW_DIALOG_SELECT_TEXT_1
                                        , Define.REVIEW_DIALOG_SELECT_TEXT_2
                                        , Define.REVIEW_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSelectDialog(Define.REVIEW_DIALOG_TITLE
                                                , Define.REVIEW_DIALOG_BODY
                                                , (bool result) =>
                                                {
                                                    PlayerPrefs.SetInt(reviewFlagName, 1);

                                                    // OKだった場合はストア掲載ページを開く
                                                    if (result == true)
                                                    {
                                                        string url = string.Empty;

                                                        #if UNITY_ANDROID
                                                            url = Define.AN_STORE_URL;
                                                        #elif UNITY_IOS
                                                            url = Define.IPHONE_STORE_URL;
                                                        #endif

                                                        Application.OpenURL(url);
                                                    }
                                                });

        return true;
    }

    /**
     * 死んだ時に開くダイアログ
     */
    private void _showDieDialog()
    {
        string playerName = this.playerClass.GetPlayerName();
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSubmitDialog(playerName + "死掉了…。\n重新再育一隻" + Define.DEFAULA_PLAYE_NAME + "吧！"
                                                , (bool result) =>
                                                {
                                                    this.state = STATE.RESET;
                                                });
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause:" + pauseStatus.ToString());
        if (pauseStatus == true)
        {
            // 通知登録
            this._registerLocalNotifications();
        }
        else
        {
            this.state = STATE.RESUME;
        }
    }

    private void _takePicture()
    {
        // ボタンを見えなくする
        this.buttons.SetActive(false);

        ScreenShot.Instance.Take((string imagePath) =>
        {
            // ボタンを見えるように戻す
            this.buttons.SetActive(true);

            string playerName = FindObjectOfType<Player>().GetPlayerName();

            string tweetText = Define.SHARE_TEXT + "\n" + Define.SHARE_URL_TEXT;
            tweetText = tweetText.Replace("[p1]", playerName);

            SocialConnector.Share(tweetText, string.Empty, imagePath);

            this.state = STATE.NORMAL;
        });
    }

    private void _showPoolLvUpDialog()
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_2
                                        , Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSelectDialog("要不要換成大魚缸？"
                                                , "(換成大魚缸後、" + Define.DEFAULA_PLAYE_NAME + "看上去就會比以往小一些)"
                                                , (bool result) =>
                                                {
                                                    if (result == true)
                                                    {
                                                        this.growManager.incrementPoolLv();
                                                    }
                                                    else
                                                    {
                                                        this.state = STATE.NORMAL;
                                                    }
                                                });
    }

    private void _registerLocalNotifications()
    {
        string playerName = this.playerClass.GetPlayerName();

        // 一度ローカル通知の登録を解除する
        Notification.ResetAllLocalNotifications();

        int id = 0;

        // エサが減って来た時の通知を登録
        string message;
        double registerTime;
        registerTime = this.foodManager.getHungryNoticeSeconds(50);
        if (registerTime > 0)
        {
            message = playerName + "想得到食物！";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        registerTime = this.foodManager.getHungryNoticeSeconds(25);
        if (registerTime > 0)
        {
            message = playerName + "非常想得到食物。";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        registerTime = this.foodManager.getHungryNoticeSeconds(10);
        if (registerTime > 0)
        {
            message = "請趕緊餵食！\u3000" + playerName + "快要死了！";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        registerTime = this.foodManager.getHungryNoticeSeconds(5);
        if (registerTime > 0)
        {
            message = "請立刻餵食！\u3000" + playerName + "快要死了！";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        // 水が汚れて来た時の通知を登録
        registerTime = this.waterManager.getHalfWaterQualitySeconds();
        if (registerTime > 0)
        {
            message = "水越來越髒。" + playerName + "好想讓你幫忙換水。";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        registerTime = this.waterManager.getNearDeathWaterQualitySeconds();
        if (registerTime > 0)
        {
            message = "請趕緊換水！\u3000" + playerName + "快要死了！";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }

        // 育成を忘れないようにする通知を登録
        // とりあえず10週先まで登録しておく
        for (int i = 2; i <= 10; i++)
        {
            registerTime = (604800 * i);
            message = "請時常想著" + Define.DEFAULA_PLAYE_NAME + "…";
            Notification.RegisterLocalNotification(id++, registerTime, message);
        }
    }

    public void SetWatchMode(bool flag)
    {
        this.texts.gameObject.SetActive(!flag);

        this.buttons.gameObject.SetActive(!flag);

        this.watchEndButton.gameObject.SetActive(flag);

        this.isWatchMode = flag;

        this.updateIntervalCount = 0;

        if (flag == false)
        {
            // 観賞モードが解除された場合バナー広告を再表示
            this.adManager.ShowInst(1, 0);
        }
    }

    public void QuitApp()
    {
        _registerLocalNotifications();

        Application.Quit();
    }
}
