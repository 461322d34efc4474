/*
 * Builds the whole scene in code and then starts it. Each root is made inactive, and its
 * components' fields are wired to freshly made children while nothing can wake. Roots flagged as
 * shown are then switched on in the order they were created. That order runs Camera,
 * MrAudioManager, MrGameController, MrAdManager, MrUIManager, LoadingUIForm, MrMainPanel and
 * MrBgControl. MrGamePanel, MrResultPanel, MrShopPanel and MrLoading stay inactive until game code
 * shows them. Calling Load again clears the shown list and builds a new set of objects.
 */
using System.Collections.Generic;
using DALVANIX.MyBoyLogic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as a scene file would hold it, and loaded as Unity loads a scene:
/// the shown roots wake in order (managers first), then one frame runs their Start.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Each chapter holds 16 levels, which matches the 16 items per MrChapterPanel and the 16-entry
    /// rows of MrSave.normalLevelData, so this gives 80 levels.
    /// </summary>
    public const int ChapterCount = 5;
    public const int LevelCount = ChapterCount * 16;

    /// <summary>
    /// Holds the roots to activate at the end of Load, in creation order; that order decides which
    /// Awake runs first.
    /// </summary>
    private static readonly List<GameObject> shown = new List<GameObject>();

    public static void Load(string dataFolder)
    {
        // Every root stays inactive until the end of Load, so the data folder is in place before
        // any component's Awake or Start can read it.
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        shown.Clear();

        var cam = Root("Main Camera", true).AddComponent<Camera>();

        // Audio comes ahead of the game controller in the shown list, so it wakes before anything
        // that plays sound.
        var audio = Root("MrAudioManager", true).AddComponent<MrAudioManager>();
        audio.bgAudio = Add<AudioSource>("bgAudio", audio.transform);
        audio.bgAudio.clip = Resources.Load<AudioClip>(MrAudioManager.clip_bgm);
        audio.normalAudio = Add<AudioSource>("normalAudio", audio.transform);
        audio.otherAudio = Add<AudioSource>("otherAudio", audio.transform);

        var game = Root("MrGameController", true).AddComponent<MrGameController>();
        game.mainCam = cam;
        game.totalChapterNum = ChapterCount;
        game.bgSprites = Sprites("bg", ChapterCount);
        // LevelObjs[i] holds the level whose id is i + 1, so ids run from 1 to 80.
        game.LevelObjs = new GameObject[LevelCount];
        game.totalBulletNum = new int[LevelCount];
        game.goldBulletNum = new int[LevelCount];
        Sprite[] skin = Sprites("enemySkin", 11);
        for (int i = 0; i < LevelCount; i++)
        {
            game.LevelObjs[i] = Level(i + 1, skin);
            // The counts cycle with the index: i = 0 gives 3 total and 1 gold, i = 1 gives 4 and
            // 2, i = 2 gives 5 and 1, and i = 3 gives 3 and 2 again, so the pattern repeats every
            // six levels.
            game.totalBulletNum[i] = 3 + i % 3;
            game.goldBulletNum[i] = 1 + i % 2;
        }

        var ad = Root("MrAdManager", true).AddComponent<MrAdManager>();
        ad.tipsTxt = Hidden(Add<Text>("tipsTxt", ad.transform));
        ad.commitPanel = Hidden(Add<RectTransform>("commitPanel", ad.transform));
        // commitBg and redeemBg are children of their panels, so hiding a panel hides its
        // background with it.
        ad.commitBg = Add<RectTransform>("commitBg", ad.commitPanel);
        ad.redeemPanel = Hidden(Add<RectTransform>("redeemPanel", ad.transform));
        ad.redeemBg = Add<RectTransform>("redeemBg", ad.redeemPanel);
        ad.redeemInput = Add<InputField>("redeemInput", ad.redeemBg);
        ad.hutuiImg = Hidden(Add<Image>("hutuiImg", ad.transform));
        ad.coinEffect = Add<ParticleSystem>("coinEffect", ad.transform);

        var ui = Root("MrUIManager", true).AddComponent<MrUIManager>();
        Root("LoadingUIForm", true).AddComponent<LoadingUIForm>();

        var main = Root("MrMainPanel", true).AddComponent<MrMainPanel>();
        // This cast works only because Root makes every root with a RectTransform.
        main.mainRecttrans = (RectTransform)main.transform;
        // The field takes the start Button's Transform, not the Button itself.
        main.mr_buttle_start_button = Add<Button>("startBtn", main.transform).transform;
        main.settingBtn = Add<Button>("settingBtn", main.transform);
        main.skinBtn = Add<Button>("skinBtn", main.transform);
        main.norListBtn = Add<Button>("norListBtn", main.transform);
        // Label puts the coin particle effect at child index 0, which is where PlayCoinEffect
        // looks with GetChild(0).
        main.coinTxt = Label("coinTxt", main.transform);
        main.mode_1_starNumber = Add<Text>("mode_1_starNumber", main.transform);
        main.starsTxt = Add<Text>("starsTxt", main.transform);
        main.norImgBg = Add<Image>("norImgBg", main.transform);
        main.channelPromos = new[] { Hidden(Add<Image>("channelPromo", main.transform)).gameObject };
        main.addCoinsBtn = Add<Button>("addCoinsBtn", main.transform).gameObject;
        // The level list is the one panel under the main menu that is not hidden.
        main.mrNorListPanel = NorList(main.transform);
        // Hidden children keep their components from waking at load. MrSkinPanel's OnEnable reads
        // the save only once the panel is shown.
        main.mrSettingPanel = Hidden(Add<MrSettingPanel>("MrSettingPanel", main.transform));
        var setting = main.mrSettingPanel;
        setting.bgImg = Add<Image>("bgImg", setting.transform);
        setting.recttrans = (RectTransform)setting.transform;
        setting.music = Add<Button>("music", setting.transform);
        setting.sound = Add<Button>("sound", setting.transform);
        setting.musicImg = Add<Image>("musicImg", setting.transform);
        setting.soundImg = Add<Image>("soundImg", setting.transform);
        main.mrSkinPanel = Hidden(Add<MrSkinPanel>("MrSkinPanel", main.transform));
        main.mrSkinPanel.bgImg = Add<Image>("bgImg", main.mrSkinPanel.transform);
        main.mrSkinPanel.recttrans = (RectTransform)main.mrSkinPanel.transform;
        main.mrSkinPanel.coinTxt = Label("coinTxt", main.mrSkinPanel.transform);
        main.mrSkinPanel.vendingCoinTxt = Label("vendingCoinTxt", main.mrSkinPanel.transform);
        main.levelSelectUIPanel = Hidden(Add<LevelSelectUIPanel>("LevelSelectUIPanel", main.transform));

        // Passing false keeps this root out of the shown list, so Load never activates it.
        var hud = Root("MrGamePanel", false).AddComponent<MrGamePanel>();
        hud.skipPanel = Hidden(Add<MrSkipPanel>("MrSkipPanel", hud.transform));
        hud.skipPanel.coinTxt = Label("coinTxt", hud.skipPanel.transform);
        hud.totalBulletTxt = Add<Text>("totalBulletTxt", hud.transform);
        hud.goldBulletTxt = Add<Text>("goldBulletTxt", hud.transform);
        hud.chapterTxt = Hidden(Add<Text>("chapterTxt", hud.transform));

        var result = Root("MrResultPanel", false).AddComponent<MrResultPanel>();
        result.recttrans = (RectTransform)result.transform;
        result.commentSprites = Sprites("comment", 4);
        // The star images are stored in order star1, star2, star3.
        result.starImgs = new[] { Add<Image>("star1", result.transform), Add<Image>("star2", result.transform), Add<Image>("star3", result.transform) };
        result.coinTxt = Add<Text>("coinTxt", result.transform);
        result.coinTxtTitle = Label("coinTxtTitle", result.transform);
        result.bottomPanel = Add<RectTransform>("bottomPanel", result.transform);
        result.topPanel = Add<RectTransform>("topPanel", result.transform);
        result.videoBtn = Add<Button>("videoBtn", result.transform);
        result.videoBtn2 = Add<Button>("videoBtn2", result.transform);
        result.title = Add<Image>("title", result.transform);
        result.addCoinsBtn = Add<Button>("addCoinsBtn", result.transform);
        result.channelPromos = new[] { Hidden(Add<Image>("channelPromo", result.transform)).gameObject };

        var shop = Root("MrShopPanel", false).AddComponent<MrShopPanel>();
        shop.bgImg = Add<Image>("bgImg", shop.transform);
        shop.recttrans = (RectTransform)shop.transform;
        shop.videoBtn = Add<Button>("videoBtn", shop.transform);
        shop.closeBtn = Add<Button>("closeBtn", shop.transform);
        // The same shop panel is referenced both here and by MrUIManager.
        main.mrShopPanel = shop;

        var loading = Root("MrLoading", false).AddComponent<MrLoading>();
        loading.loadTxt = Add<Text>("loadTxt", loading.transform);
        // The CanvasGroup sits on the loading root itself, so its alpha covers every child.
        loading.cg = loading.gameObject.AddComponent<CanvasGroup>();

        // Although this root is made last, it is shown, so it wakes after MrMainPanel.
        var bg = Root("MrBgControl", true).AddComponent<MrBgControl>();
        bg.bgImg = Add<Image>("bgImg", bg.transform);

        // These links are set before any activation, so every Awake and Start already finds them
        // filled in.
        ui.mrMainPanel = main;
        ui.mrGamePanel = hud;
        ui.mrResultPanel = result;
        ui.mrShopPanel = shop;
        ui.mrBgControl = bg;
        ui.mrLoading = loading;

        shown.ForEach(go => go.SetActive(true));
        // Start runs only after every shown root has woken, so Start code can use an instance that
        // any Awake set.
        Engine.Frame();
    }

    /// <summary>The level list: active at load, parked below the screen where its Display starts.</summary>
    private static MrNorListPanel NorList(Transform parent)
    {
        var list = Add<MrNorListPanel>("MrNorListPanel", parent);
        list.panel = (RectTransform)list.transform;
        // The list is moved 100 units down from its anchor.
        list.panel.anchoredPosition = new Vector2(0, -100);
        list.chapterPanel = Add<RectTransform>("chapterPanel", list.transform);
        list.closeBtn = Add<Button>("closeBtn", list.transform);
        list.levelTxt = Add<Text>("levelTxt", list.transform);
        list.chapterPanels = new MrChapterPanel[ChapterCount];
        for (int c = 1; c <= ChapterCount; c++)
        {
            // Chapter objects are named Chapter1 to Chapter5, and chapterId counts from 1 to
            // match.
            var chapter = Add<MrChapterPanel>("Chapter" + c, list.chapterPanel);
            chapter.chapterId = c;
            chapter.mrLevelItems = new MrLevelItem[16];
            for (int i = 0; i < 16; i++)
            {
                // The number is the global level id; for example, c = 2 and i = 0 give
                // LevelItem17. chapterId and mrLevelItems must be set before MrChapterPanel.Awake
                // calls Init with that same formula. That holds because the whole tree stays
                // inactive until the end of Load.
                var item = Add<MrLevelItem>("LevelItem" + ((c - 1) * 16 + i + 1), chapter.transform);
                // The Button is added to the item object itself rather than to a child.
                item.levelBtn = item.gameObject.AddComponent<Button>();
                item.btnImg = Add<Image>("bg", item.transform);
                item.rectImg = Add<Image>("rect", item.transform);
                item.unableImg = Add<Image>("lock", item.transform);
                item.selectImg = Add<Image>("selectImg", item.transform);
                item.currentImg = Add<Image>("current", item.transform);
                item.levelIdTxt = Add<Text>("num", item.transform);
                item.stars = new[] { Add<Image>("star1", item.transform).gameObject, Add<Image>("star2", item.transform).gameObject, Add<Image>("star3", item.transform).gameObject };
                chapter.mrLevelItems[i] = item;
            }
            list.chapterPanels[c - 1] = chapter;
        }
        return list;
    }

    /// <summary>A level prefab: two enemies of ten parts each, and the background's target.</summary>
    private static GameObject Level(int id, Sprite[] skin)
    {
        // Level roots are not made through Root, so they never join the shown list and carry no
        // RectTransform.
        var root = new GameObject("Level" + id);
        Engine.Prefab(root);
        var level = root.AddComponent<MrLevel>();
        // With ui set to false the child has a plain Transform, and Add returns that existing
        // Transform instead of adding a component.
        level.bgTarget = Add<Transform>("bgTarget", root.transform, false);
        level.bgTarget.position = new Vector3(0, 2, 0);
        level.enemySkinSprites = skin;
        level.enemys = new MrEnemy[2];
        string[] parts = { "Body", "Head", "LeftHandTop", "LeftHandBottom", "RightHandTop", "RightHandBottom", "LeftLegTop", "LeftLegBottom", "RightLegTop", "RightLegBottom" };
        for (int e = 0; e < 2; e++)
        {
            level.enemys[e] = Add<MrEnemy>("Enemy" + (e + 1), root.transform, false);
            foreach (string part in parts)
            {
                // Each enemy gets ten children, and each child carries a Rigidbody2D and a
                // SpriteRenderer, which makes 20 parts per level.
                Add<Rigidbody2D>(part, level.enemys[e].transform, false).gameObject.AddComponent<SpriteRenderer>();
            }
        }
        return root;
    }

    private static GameObject Root(string name, bool shownAtLoad)
    {
        // The RectTransform is what makes the (RectTransform) casts on roots in Load valid.
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        if (shownAtLoad) shown.Add(go);
        return go;
    }

    /// <summary>A child object holding a T (a UI one, with a RectTransform, unless said otherwise).</summary>
    private static T Add<T>(string name, Transform parent, bool ui = true) where T : Component
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        // GetComponent is tried first, so asking for Transform or RectTransform returns the one
        // the object was made with.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A coin label, with the particle effect that the code plays on its first child.</summary>
    private static Text Label(string name, Transform parent)
    {
        var label = Add<Text>(name, parent);
        Add<ParticleSystem>("coinEffect", label.transform);
        return label;
    }

    private static T Hidden<T>(T component) where T : Component
    {
        // Only the child's own object is deactivated. Returning the component lets Hidden wrap an
        // Add call inline.
        component.gameObject.SetActive(false);
        return component;
    }

    private static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        // Sprite names count from 1, so Sprites("comment", 4) gives comment1 to comment4.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + (i + 1) };
        return sprites;
    }
}
