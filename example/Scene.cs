// The engine's part: builds the scene the scene file would hold, wired as the inspector would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is handed to Engine.sceneBuilder and runs on every scene load, creating all objects from
/// scratch, so nothing made here outlives a reload.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        var managers = new GameObject("Managers");
        var app = managers.AddComponent<AppManager>();
        var buttonManager = managers.AddComponent<ButtonManager>();
        managers.AddComponent<Player>();
        managers.AddComponent<TimeManager>();
        managers.AddComponent<AdManager>();
        managers.AddComponent<ConfigManager>();
        managers.AddComponent<InstantTimer>();
        managers.AddComponent<ScreenShot>();
        managers.AddComponent<ServerNotice>();
        managers.AddComponent<BgmManager>().bgmNameList = new List<string> { "bgm_1", "bgm_2", "bgm_3" };
        // The AudioSource is added to the same Managers object and passed to AudioManager as its
        // output.
        managers.AddComponent<AudioManager>().bgmSource = managers.AddComponent<AudioSource>();

        app.player = new GameObject("Fish");
        managers.AddComponent<WaterManager>().water = new GameObject("Water").AddComponent<Image>();

        app.uiCanvas = new GameObject("Canvas");
        app.texts = Child(app.uiCanvas, "Texts");
        managers.AddComponent<GrowManager>().dayText = Child(app.texts, "Day").AddComponent<Text>();
        managers.AddComponent<FoodManager>().foodText = Child(app.texts, "Food").AddComponent<Text>();
        app.buttons = Child(app.uiCanvas, "Buttons");
        // Each of these buttons records ButtonManager as target, OnButtonInput as method, and its
        // own name as both argument and label.
        foreach (var name in new[] { "food", "water", "picture", "pool", "watch", "menu" })
        {
            Button(app.buttons, name, buttonManager, "OnButtonInput", name);
        }
        app.watchEndButton = Button(app.uiCanvas, "watch_end", buttonManager, "OnButtonInput", "watch_end");
        app.watchEndButton.SetActive(false);

        buttonManager.menuPanel = Child(app.uiCanvas, "Menu");
        buttonManager.menuPanelUTList = new List<uTools.uTweenAlpha> { buttonManager.menuPanel.AddComponent<uTools.uTweenAlpha>() };
        foreach (var name in new[] { "name", "reset", "sound", "bgm", "review", "other_apps", "data_transfer_add", "data_transfer_get", "quit", "menu_close" })
        {
            Button(buttonManager.menuPanel, name, buttonManager, "OnButtonInput", name);
        }
        // Find returns the first active object with that name, so this relies on the Menu panel
        // still being active here and on no earlier active object named sound or bgm; the Text
        // found is the button's label.
        buttonManager.soundConfigButtonText = GameObject.Find("sound").GetComponent<Text>();
        buttonManager.bgmConfigButtonText = GameObject.Find("bgm").GetComponent<Text>();
        buttonManager.quitButton = GameObject.Find("quit");

        // The panel is created active; its own Start, on the first frame, hides it when a fish
        // type is already saved.
        var typeSelect = Child(app.uiCanvas, "TypeSelect").AddComponent<TypeSelectPanel>();
        Child(typeSelect.gameObject, "Title").AddComponent<Text>().text = "選擇你要養的魚";
        // The arguments 1 and 2 are parsed as ints by TypeSelectPanel.OnButtonClick; the labels
        // differ from the names, so Screen prints name and label.
        Button(typeSelect.gameObject, "type1", typeSelect, "OnButtonClick", "1", "紅色的魚");
        Button(typeSelect.gameObject, "type2", typeSelect, "OnButtonClick", "2", "藍色的魚");

        buttonManager.nameInputPanelPrefab = InputPanel<NameInputPanel>("NameInputPanel", "請輸入名字", null);
        managers.AddComponent<DataTransferManager>().codeInputPanelPrefab = InputPanel<DataTransferCodeInputPanel>("CodeInputPanel", "請輸入手機變更編號", "OnTextChange");

        // Canvasが消えても表示されるダイアログ
        var dialog = new GameObject("Dialog").AddComponent<DialogManager>();
        dialog.dialogPanel = Child(dialog.gameObject, "Panel");
        // The panel must start hidden, because DialogManager opens a queued dialog only while the
        // panel is inactive.
        dialog.dialogPanel.SetActive(false);
        dialog.titleText = Child(dialog.dialogPanel, "Title").AddComponent<Text>();
        dialog.bodyText = Child(dialog.dialogPanel, "Body").AddComponent<Text>();
        // DialogManager.OnButtonClick treats ok and yes alike, as true; only no gives false.
        dialog.submitButton = Button(dialog.dialogPanel, "ok", dialog, "OnButtonClick", "ok");
        dialog.yesButton = Button(dialog.dialogPanel, "yes", dialog, "OnButtonClick", "yes");
        dialog.noButton = Button(dialog.dialogPanel, "no", dialog, "OnButtonClick", "no");
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // New objects start as roots; SetParent takes the child out of Engine.roots, so only the
        // top objects stay roots.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static GameObject Button(GameObject parent, string name, Component target, string method, string argument, string label = null)
    {
        var button = Child(parent, name);
        var component = button.AddComponent<Button>();
        component.target = target;
        component.method = method;
        component.argument = argument;
        button.AddComponent<Text>().text = label ?? name;
        return button;
    }

    // プレハブ：入力欄とok/cancel、シーンには置かない
    private static GameObject InputPanel<T>(string name, string title, string onTextChange) where T : MonoBehaviour, new()
    {
        var prefab = new GameObject(name);
        var panel = prefab.AddComponent<T>();
        prefab.AddComponent<Text>().text = title;
        var field = Child(prefab, "InputField").AddComponent<InputField>();
        // T must declare a public instance field named inputField, as NameInputPanel does; it is
        // looked up by that name and set to the new field.
        typeof(T).GetField("inputField").SetValue(panel, field);
        field.target = panel;
        field.method = onTextChange;
        Button(prefab, "ok", panel, "OnButtonClick", "ok");
        Button(prefab, "cancel", panel, "OnButtonClick", "cancel");
        // Taking the prefab out of Engine.roots makes it and its children inactive in hierarchy,
        // so it gets no Awake, Start or Update and FindObjectOfType never sees it.
        Engine.roots.Remove(prefab);
        return prefab;
    }
}
