/*
 * Recreates in code the scene a Unity level would load, so the game scripts find the objects,
 * names, tags and inspector references they expect. Build brackets all creation between
 * Engine.BeginLoad and Engine.Load. It first fills an inactive Prefabs root with templates, then
 * makes the world objects, then the canvas and its panels. Small helpers (Obj, Img, Label, Btn,
 * Pad, Item) keep the naming and nesting uniform. The order of creation is significant, because
 * scripts start in that order. Names and nesting also matter, because Driver paths such as
 * "SmallPanels/HintPanel/Continue/Button" walk them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene and prefabs that Unity would load: every object, component and
/// inspector field that the scripts find or use. Art is blank placeholders.
/// </summary>
public static class Scene
{
    /// <summary>The UI canvas root, which the commands' paths start from.</summary>
    public static Transform Canvas;

    /// <summary>
    /// SetParent with worldPositionStays false keeps the given x, y, z as local offsets. A null
    /// parent makes a root object. Deactivating happens after positioning, so inactive objects
    /// still get their place.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (!active) go.SetActive(false);
        return go;
    }

    static Sprite Art(string path) { return (Sprite)Resources.Load(path, typeof(Sprite)); }

    static Sprite[] Frames(string path, int count)
    {
        var frames = new Sprite[count];
        // Frame names get a two-digit, one-based suffix, so Frames("Effect/coin", 4) loads
        // Effect/coin_01 to Effect/coin_04.
        for (int i = 0; i < count; i++) frames[i] = Art(path + "_" + (i + 1).ToString("00"));
        return frames;
    }

    static Text Label(Transform parent, string name, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).AddComponent<Text>();
    }

    static Image Img(Transform parent, string name, float x = 0, float y = 0, bool active = true)
    {
        return Obj(name, parent, x, y, 0, active).AddComponent<Image>();
    }

    /// <summary>
    /// Each call adds a new entry, even for a type the trigger already has. Driver.Pointer invokes
    /// every matching entry, and the listener is resolved by method name on target.
    /// </summary>
    static void On(EventTrigger trigger, EventTriggerType type, Object target, string method)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddPersistentListener(target, method);
        trigger.triggers.Add(entry);
    }

    /// <summary>A button with its pressed visuals (ButtonAni) wired to pointer down and up.</summary>
    static Button Btn(Transform parent, string name, float x, float y)
    {
        // ButtonAni gets the button's own transform in objs and an offset of 4. Item later points
        // objs at an inner image instead.
        var go = Obj(name, parent, x, y);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        var ani = go.AddComponent<ButtonAni>();
        ani.objs = new[] { go.transform };
        ani.offset = 4;
        var trigger = go.AddComponent<EventTrigger>();
        On(trigger, EventTriggerType.PointerDown, ani, "Down");
        On(trigger, EventTriggerType.PointerUp, ani, "Up");
        return button;
    }

    static Button LabelledBtn(Transform parent, string name, float x, float y)
    {
        var button = Btn(parent, name, x, y);
        Label(button.transform, "Text");
        return button;
    }

    /// <summary>A gift button as the shop and coin offer use it: label and ad icon, with the "off" cover beside it.</summary>
    static Button GiftBtn(Transform parent, float x, float y)
    {
        // The inactive "off" cover is created first, at the same spot, so it comes before BuyBtn
        // among its siblings.
        Img(parent, "WatchAdsOff", x, y, false);
        var button = LabelledBtn(parent, "BuyBtn", x, y);
        Img(button.transform, "WatchAds", -60, 0);
        return button;
    }

    static Transform Grid(Transform parent, int columns, float cell)
    {
        // The grid content sits 100 units below its panel's origin. The Vector3 cell size converts
        // implicitly to the Vector2 that cellSize holds.
        var grid = Obj("Content", parent, 0, -100).AddComponent<GridLayoutGroup>();
        grid.constraintCount = columns;
        grid.cellSize = new Vector3(cell, cell, 0);
        return grid.transform;
    }

    static T Pad<T>(Transform holder, string name, PostBase.PostType type) where T : PostBase
    {
        var go = Obj(name, holder);
        var post = go.AddComponent<T>();
        post.type = type;
        post.sprite = Obj("Sprite", go.transform).AddComponent<SpriteRenderer>();
        var raft = post as PostRaft;
        // A raft's collider moves with its sprite; PlayerCtrl finds the PostBase on the parent.
        var body = raft != null ? post.sprite.gameObject : go;
        body.tag = "Post";
        // Whichever object carries the Post tag gets a 1.4 by 1 by 1 box.
        body.AddComponent<BoxCollider>().size = new Vector3(1.4f, 1f, 1f);
        if (raft != null)
        {
            // Only rafts get the Line and Target children.
            raft.line = Obj("Line", go.transform).AddComponent<SpriteRenderer>();
            raft.targetTrans = Obj("Target", go.transform).transform;
        }
        // PostAniPlay is added last, after the sprite and the raft parts exist.
        go.AddComponent<PostAniPlay>();
        return post;
    }

    static GameObject Effect(Transform holder, string name, EffectAni.EffectType type)
    {
        var go = Obj(name, holder);
        var ani = go.AddComponent<EffectAni>();
        ani.effectType = type;
        ani.sprite = go.AddComponent<SpriteRenderer>();
        // Frames are named after the effect type, giving four frames from Effect/<type>_01.
        ani.aniSprites = Frames("Effect/" + type, 4);
        return go;
    }

    static T Item<T>(Transform holder, string name, string back) where T : MonoBehaviour
    {
        // The item button sits at its holder's origin. The back image is created before the Sprite
        // image, and the pressed visuals are moved to that inner image.
        var button = Btn(holder, name, 0, 0);
        Img(button.transform, back);
        var image = Img(button.transform, "Sprite");
        button.GetComponent<ButtonAni>().objs = new[] { image.transform };
        button.gameObject.AddComponent<ItemAni>().image = image;
        // The caller keeps the returned component as its prefab reference.
        return button.gameObject.AddComponent<T>();
    }

    /// <summary>Builds everything, then lets the engine wake it: Awakes first, then Starts in creation order.</summary>
    public static void Build()
    {
        // Every object below is created after BeginLoad and before the closing Engine.Load call,
        // so all of them exist before any script wakes.
        Engine.BeginLoad();
        // This root is inactive, so the templates under it are never active in the hierarchy. They
        // are reached through fields and through the Resources registration below.
        var prefabs = Obj("Prefabs", null, 0, 0, 0, false).transform;

        var sound = Obj("SoundMgr", prefabs).AddComponent<SoundMgr>();
        sound.bgMusic1 = Obj("BgMusic1", sound.transform).AddComponent<AudioSource>();
        sound.bgMusic2 = Obj("BgMusic2", sound.transform).AddComponent<AudioSource>();
        sound.audioSrc1 = Obj("AudioSrc1", sound.transform).AddComponent<AudioSource>();
        sound.audioSrc2 = Obj("AudioSrc2", sound.transform).AddComponent<AudioSource>();
        // Registered with Resources under the name "SoundMgr".
        Resources.Register("SoundMgr", sound.gameObject);

        // World: camera with background and water, player, aim line, effects, map.
        var camera = Obj("Main Camera", null, 0, 1, -10);
        // Camera.main finds the camera by this tag, and Look relies on it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The background and water are children of the camera at local z 11 and 10.4, so they
        // follow it and sit at world z 1 and 0.4 behind the scene.
        var background = Obj("Background", camera.transform, 0, 0, 11);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<BGMove>();
        var water = Obj("Water", camera.transform, 0, 0, 10.4f);
        water.tag = "Water";
        water.AddComponent<BoxCollider>().size = new Vector3(50, 50, 0.2f);

        // The player starts at y -1.5. The shadow sits just below it and slightly behind it at z
        // 0.01.
        var player = Obj("Player", null, 0, -1.5f);
        var playerCtrl = player.AddComponent<PlayerCtrl>();
        playerCtrl.sprite = Obj("Sprite", player.transform).AddComponent<SpriteRenderer>();
        playerCtrl.shadow = Obj("Shadow", player.transform, 0, -0.28f, 0.01f).transform;
        playerCtrl.shadow.gameObject.AddComponent<SpriteRenderer>();
        camera.AddComponent<CameraMove>().playerTrans = player.transform;

        var guideLine = Obj("GuideLine", null).AddComponent<GuideLine>();
        guideLine.playerTrans = player.transform;
        guideLine.headImg = Obj("Head", guideLine.transform).AddComponent<SpriteRenderer>();
        // The head starts fully transparent, so Look shows no aim head until its alpha is raised.
        guideLine.headImg.color = new Color(1, 1, 1, 0);
        guideLine.headImg.gameObject.AddComponent<GuideHeadTrigger>();
        var dots = Obj("Dot", guideLine.transform).transform;
        // Ten transparent dots, Dot_0 to Dot_9, under a single Dot parent.
        for (int i = 0; i < 10; i++) Obj("Dot_" + i, dots).AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        var effects = Obj("EffectMgr", null).AddComponent<EffectMgr>();
        effects.player = player.transform;
        var coinEffect = Obj("CoinEffect", prefabs).AddComponent<GetCoinEffect>();
        coinEffect.sprite = coinEffect.gameObject.AddComponent<SpriteRenderer>();
        coinEffect.aniSprites = Frames("Effect/coin", 4);
        effects.effectCoinPre = coinEffect.gameObject;
        effects.effectBaozhaPre = Effect(prefabs, "BaozhaEffect", EffectAni.EffectType.baozha);
        effects.effectShuiPre = Effect(prefabs, "ShuiEffect", EffectAni.EffectType.shui);
        effects.effectXingPre = Effect(prefabs, "XingEffect", EffectAni.EffectType.xing);
        effects.effectYanPre = Effect(prefabs, "YanEffect", EffectAni.EffectType.yan);
        var bird = Obj("Bird", prefabs);
        bird.AddComponent<SpriteRenderer>();
        bird.AddComponent<BirdFly>();
        effects.effectBridPre = bird;
        var yu = Obj("Yuyou", prefabs).AddComponent<Yuyou>();
        yu.sprite = yu.gameObject.AddComponent<SpriteRenderer>();
        yu.aniSprites = Frames("Effect/yu", 6);
        effects.effectYuPre = yu.gameObject;
        var floating = Obj("Float", prefabs).AddComponent<FloatEffect>();
        floating.sprite = Obj("Sprite", floating.transform).AddComponent<SpriteRenderer>();
        floating.aniSprites = Frames("Effect/float", 3);
        effects.effectFloatPre = floating.gameObject;

        // MapManger sits under a Map parent. Look treats the MapManger's children as pads.
        var map = Obj("MapManger", Obj("Map", null).transform).AddComponent<MapManger>();
        map.player = player.transform;
        // Seven templates. Post_RaftCircular also has type Raft, so the type alone does not tell
        // it from Post_Raft.
        map.postBasePres = new PostBase[]
        {
            Pad<PostBase>(prefabs, "Post_Basic", PostBase.PostType.Basic),
            Pad<PostCoin>(prefabs, "Post_Coin_1", PostBase.PostType.Coin_1),
            Pad<PostCoin>(prefabs, "Post_Coin_5", PostBase.PostType.Coin_5),
            Pad<PostBase>(prefabs, "Post_Post", PostBase.PostType.Post),
            Pad<PostRaft>(prefabs, "Post_Raft", PostBase.PostType.Raft),
            Pad<PostRaftTimed>(prefabs, "Post_RaftTimed", PostBase.PostType.RaftTimed),
            Pad<PostRaft>(prefabs, "Post_RaftCircular", PostBase.PostType.Raft),
        };

        var sdk = Obj("TJSDK", null);
        // Both components sit on the GameObject named TJSDK.
        sdk.AddComponent<AdsStandIn>();
        sdk.AddComponent<AdLocation>();

        // UI: the canvas with its panels; PanelMgr and ScoreMgr go on its root last, so that
        // MainPanel starts (and inits the game) before PanelMgr starts the tutorial or the menu.
        var canvas = Obj("Canvas", null).transform;
        Canvas = canvas;
        // The BG image starts inactive.
        Img(canvas, "BG", 0, 0, false);

        // The panels sit at local x 1000, 2000 and 3000. While they stay there, ScreenPoint places
        // their buttons past the right edge, and Driver refuses them.
        var main = Obj("MainPanel", canvas, 1000);
        Label(Img(main.transform, "UICoinContanier", -220, 580).transform, "NumText", 40);
        Btn(main.transform, "SetBtn", -250, -520);
        Btn(main.transform, "PlayBtn", 0, -300);
        Img(Btn(main.transform, "ChangeBtn", 0, -520).transform, "Sprite");
        Btn(main.transform, "ShopBtn", 250, -520);
        // Each panel's controller is added after its children, so they all exist when it is
        // created.
        main.AddComponent<MainPanel>();

        var end = Obj("EndPanel", canvas, 2000);
        Img(end.transform, "Mask", 0, 0, false);
        Label(Img(end.transform, "UICoinContanier", -220, 580).transform, "NumText", 40);
        Btn(end.transform, "RankBtn", 250, 580);
        // The label sits two levels down: WatchADBtn > SetBGSprite > Text.
        Label(Img(Btn(end.transform, "WatchADBtn1", -160, -250).transform, "SetBGSprite").transform, "Text");
        Label(Img(Btn(end.transform, "WatchADBtn2", 160, -250).transform, "SetBGSprite").transform, "Text");
        Btn(end.transform, "ContinueBtn", 0, -450);
        end.AddComponent<EndPanel>();

        var shop = Obj("ShopPanel", canvas, 3000);
        Btn(shop.transform, "BackBtn", -280, 560);
        Label(Obj("Title", shop.transform, 0, 560).transform, "Text");
        Label(Obj("CoinContanier", shop.transform, 200, 480).transform, "NumText");
        var shopContent = Obj("ShopPannel", shop.transform).transform;
        var oneTime = Obj("OneTimeOnly", shopContent, 0, 250).transform;
        Label(oneTime, "Text", 0, 60);
        GiftBtn(oneTime, 0, -60);
        var countTexts = new Text[2];
        // Two buy items, at y -50 and -300. Their CountText labels are handed to ShopPannel below.
        for (int i = 0; i < 2; i++)
        {
            var item = Obj("BuyItem_" + i, shopContent, 0, -50 - 250 * i).transform;
            countTexts[i] = Label(item, "CountText", 0, 60);
            GiftBtn(item, 0, -60);
        }
        var shopPanel = shop.AddComponent<ShopPannel>();
        shopPanel.countTimeText1 = countTexts[0];
        shopPanel.countTimeText2 = countTexts[1];

        var setting = Obj("SettingPanel", canvas, 3000);
        Btn(setting.transform, "BackBtn", -280, 560);
        Label(Obj("Title", setting.transform, 0, 560).transform, "Text");
        var settingButtons = Obj("BtnPannel", setting.transform).transform;
        LabelledBtn(settingButtons, "Language", 0, 150);
        // The Close images exist but start disabled.
        Img(Btn(settingButtons, "Sound", 0, 0).transform, "Close").enabled = false;
        Img(Btn(settingButtons, "Music", 0, -150).transform, "Close").enabled = false;
        setting.AddComponent<SettingPanel>();

        // The SkinItem template is built under Prefabs before the panel that receives it.
        var skinItem = Item<SkinItem>(prefabs, "SkinItem", "Post");
        var skin = Obj("SkinPanel", canvas, 3000);
        Btn(skin.transform, "BackBtn", -280, 560);
        Label(Obj("Title", skin.transform, 0, 560).transform, "Text");
        var skinPanel = skin.AddComponent<SkinPanel>();
        skinPanel.content = Grid(skin.transform, 3, 180);
        skinPanel.checkTrans = Img(skin.transform, "Check").transform;
        skinPanel.skinItemPre = skinItem;

        var prizeItem = Item<PrizeItem>(prefabs, "PrizeItem", "BG");
        var prize = Obj("PrizePanel", canvas, 3000);
        Label(Obj("Title", prize.transform, 0, 560).transform, "Text");
        var prizeHint = Obj("HintPanel", prize.transform, 0, 400).transform;
        Label(prizeHint, "Text", 0, 80);
        Label(prizeHint, "Text2", 0, -80);
        var prizeHintContent = Obj("Content", prizeHint).transform;
        // The x positions -225, -75, 75 and 225 space four items 150 apart, centred on 0.
        for (int i = 0; i < 4; i++) Img(prizeHintContent, "Item_" + i, -225 + 150 * i, 0);
        var getPanel = Obj("GetPanel", prize.transform, 0, 0, 0, false).transform;
        Label(getPanel, "Title", 0, 300);
        var getSkin = Obj("SkinItem", getPanel, 0, 100).transform;
        Img(getSkin, "Sprite");
        Img(getSkin, "Post");
        Label(getPanel, "NameText", 0, -50);
        Btn(getPanel, "Continue", 0, -250);
        var prizePanel = prize.AddComponent<PrizePanel>();
        prizePanel.prizeItemPre = prizeItem;
        prizePanel.itemContent = Grid(prize.transform, 4, 150);

        // The guide and its tap hint both start inactive, so nothing under them is tappable until
        // they are activated.
        var guide = Obj("GuideCtrl", canvas, 0, 0, 0, false).transform;
        var tapHint = Obj("TapHint", guide, 0, -366, 0, false).transform;
        Label(tapHint, "Text", 0, -80);
        var hand = Img(tapHint, "Hand", 60, -40);
        var handAni = hand.gameObject.AddComponent<HandAni>();
        handAni.sprite = hand;
        handAni.aniSprites = Frames("UISprite/hand", 2);
        // This tap button has no ButtonAni. Its trigger is wired to GuideCtrl's TapDown and TapUp
        // only after GuideCtrl exists.
        var tapBtn = Obj("Btn", tapHint);
        tapBtn.AddComponent<Image>();
        tapBtn.AddComponent<Button>();
        var tapTrigger = tapBtn.AddComponent<EventTrigger>();
        var releaseText = Label(guide, "ReleaseText");
        releaseText.color = new Color(1, 1, 1, 0);
        Label(Obj("Complete", guide, 0, 0, 0, false).transform, "Text");
        var guideCtrl = guide.gameObject.AddComponent<GuideCtrl>();
        On(tapTrigger, EventTriggerType.PointerDown, guideCtrl, "TapDown");
        On(tapTrigger, EventTriggerType.PointerUp, guideCtrl, "TapUp");

        // The switch mask starts inactive at x -950.
        Img(canvas, "SwitchPanelMask", -950, 0, false);

        var small = Obj("SmallPanels", canvas).transform;
        Img(small, "HintPanelMask", 0, 0, false);
        Img(small, "TitleImg", 0, 350, false);

        var bonus = Obj("BonusPanel", small, 0, 100, 0, false).transform;
        Label(bonus, "Title", 0, 250);
        Label(Obj("Hint", bonus, 0, -250).transform, "Text");
        var bonusContent = Obj("Content", bonus).transform;
        for (int i = 0; i < 4; i++)
        {
            var card = Btn(bonusContent, "Item_" + i, -225 + 150 * i, 0).transform;
            Img(card, "BG");
            Img(card, "Sprite");
        }
        bonus.gameObject.AddComponent<BonusCtrl>();

        // A second object named PrizePanel. It is reached as SmallPanels/PrizePanel, apart from
        // the canvas-level PrizePanel.
        var smallPrize = Obj("PrizePanel", small, 0, 150, 0, false).transform;
        var smallPrizeContent = Obj("Content", smallPrize).transform;
        for (int i = 0; i < 4; i++)
        {
            var image = Img(smallPrizeContent, "Item_" + i, -225 + 150 * i, 0);
            image.gameObject.AddComponent<ItemAni>().image = image;
        }
        LabelledBtn(smallPrize, "PrizeBtn", 0, -150);
        var prizeCtrl = smallPrize.gameObject.AddComponent<PrizeCtrl>();
        prizeCtrl.checkBtnOff = Img(smallPrize, "PrizeBtnOff", 0, -150).gameObject;

        var result = Obj("ResultPanel", small, 0, 250, 0, false).transform;
        Label(result, "TitleText", 0, 150);
        Label(result, "ScoreText", 0, 60);
        Label(result, "NewRecord", 0, -20);
        Img(result, "ProgressBar", 0, -100);
        Label(result, "ProgressText", 0, -100);

        var revive = Obj("RevivePanel", small, 0, 100, 0, false).transform;
        Label(revive, "TitleText", 0, 200);
        Label(revive, "HintText", 0, 100);
        Img(revive, "ProgressBar");
        Label(revive, "ProgressText");
        LabelledBtn(revive, "ReviveBtn", 0, -150);
        revive.gameObject.AddComponent<RevivePanel>();

        var hint = Obj("HintPanel", small, 0, 100, 0, false).transform;
        Label(hint, "Title", 0, 200);
        Label(hint, "ContentText", 0, 80);
        // Each holder gets a Button and a Text, giving paths such as
        // SmallPanels/HintPanel/Shop/Button.
        foreach (var (name, x) in new[] { ("Continue", -150f), ("Shop", 150f) })
        {
            var holder = Obj(name, hint, x, -150).transform;
            Btn(holder, "Button", 0, 0);
            Label(holder, "Text");
        }
        hint.gameObject.AddComponent<HintCtrl>();

        var coin = Obj("CoinPanel", small, 0, 150, 0, false).transform;
        var coinContent = Obj("Content", coin).transform;
        Label(coinContent, "TitleText", 0, 200);
        var coinCtrl = coin.gameObject.AddComponent<GetCoinCtrl>();
        coinCtrl.coinText = Label(coinContent, "CoinText", 0, 50);
        // As with GiftBtn, the inactive cover comes before GetBtn among its siblings.
        Img(coin, "WatchAdsOff", 0, -150, false);
        coinCtrl.getBtn = LabelledBtn(coin, "GetBtn", 0, -150);
        Img(coinCtrl.getBtn.transform, "WatchAds", -60, 0);
        // SmallPanels is added after every panel under it exists.
        small.gameObject.AddComponent<SmallPanels>();

        var up = Obj("UpMenu", canvas).transform;
        var gameCoin = Obj("GameCoinContanier", up, -220, 580, 0, false).transform;
        Img(gameCoin, "CoinSprite");
        Label(gameCoin, "NumText", 40);
        var score = Obj("ScoreContanier", up, 0, 450, 0, false).transform;
        Label(score, "BestText", -60, 100);
        Label(score, "BestNum", 60, 100);
        Label(score, "ScoreNum");
        up.gameObject.AddComponent<UpMenuMgr>();

        canvas.gameObject.AddComponent<PanelMgr>();
        canvas.gameObject.AddComponent<ScoreMgr>();
        // This closes the load that BeginLoad opened, after the last component is added.
        Engine.Load();
    }
}
