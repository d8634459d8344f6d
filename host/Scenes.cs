// The scenes, made in code in place of Unity's scene files: the objects, in order, with only the
// inspector values that the scripts read. Art is a blank placeholder sprite with a name.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, one root object after another. Finds by tag return the first live
/// match in the order objects were made, so each tag used for lookup is given to one object per
/// scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name maps to the method that builds that scene.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Game", Game);
        SceneManager.Register("Levels", Levels);
    }

    /// <summary>
    /// A placeholder with no image. Only its name tells one sprite from another.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Ui(string name, Transform parent, string tag = "Untagged")
    {
        // Listing RectTransform makes the transform a RectTransform. The (RectTransform) casts in
        // Rect, Canvas and the consent texts depend on this.
        var go = new GameObject(name, typeof(RectTransform)) { tag = tag };
        go.transform.SetParent(parent);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "", string tag = "Untagged")
    {
        TextMeshProUGUI label = Ui(name, parent, tag).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>An Image and a Button; a ButtonsController of the type given; a first child with the label.</summary>
    static Button MakeButton(string name, Transform parent, ButtonType? type = null, string label = null)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (type != null)
        {
            go.AddComponent<ButtonsController>().buttonType = type.Value;
        }
        if (label != null)
        {
            // LabelOf reads child 0, so nothing may be parented to the button before its label.
            Text(name + "Label", go.transform, label);
        }
        return button;
    }

    /// <summary>
    /// Only for buttons made with a label. A button without children makes GetChild(0) throw.
    /// </summary>
    static TextMeshProUGUI LabelOf(Button button) => button.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

    /// <summary>A dialog, scaled to zero until it is shown.</summary>
    static GameObject Panel(string name, Transform parent, string tag = "Untagged")
    {
        GameObject panel = Ui(name, parent, tag);
        panel.AddComponent<Animator>();
        // A zero scale hides the panel but leaves it active, so a search by its tag still finds
        // it.
        panel.transform.localScale = Vector3.zero;
        return panel;
    }

    /// <summary>The English text that a script keeps in a constant, shown as the scene would show it.</summary>
    static string English<T>(string constant) => (string)typeof(T).GetField(constant, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    static GameObject Prefab(GameObject go)
    {
        // Takes the template out of the live objects. Children parented before this call go with
        // it; a child added later would stay live.
        go.MarkPrefab();
        return go;
    }

    /// <summary>A board unit's prefab: SpriteRenderer, UnitController and Animator.</summary>
    static GameObject Unit(string name)
    {
        var unit = new GameObject(name);
        unit.AddComponent<SpriteRenderer>();
        unit.AddComponent<UnitController>();
        unit.AddComponent<Animator>();
        return unit;
    }

    static RectTransform Rect(string name, Transform parent, float width, float height)
    {
        var rect = (RectTransform)Ui(name, parent).transform;
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    static Transform Canvas(out UIScaler scaler)
    {
        // A root object sized to the screen in pixels, with BG as its first child.
        GameObject canvas = Ui("Canvas", null, "Canvas");
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        scaler = canvas.AddComponent<UIScaler>();
        Ui("BG", canvas.transform, "BG").AddComponent<Image>();
        return canvas.transform;
    }

    static void Menu()
    {
        var manager = new GameObject("GameManager") { tag = "GameManager" };
        manager.AddComponent<SceneController>();
        manager.AddComponent<AudioSource>();
        var audio = new GameObject("Audio");
        audio.transform.SetParent(manager.transform);
        AudioController audioController = audio.AddComponent<AudioController>();
        audioController.soundOn = Art("sound on");
        audioController.soundOff = Art("sound off");
        audioController.musicOn = Art("music on");
        audioController.musicOff = Art("music off");
        audioController.soundClip = new AudioClip { name = "click" };
        audio.AddComponent<AudioSource>();

        Transform canvas = Canvas(out _);
        Text("LevelIndexText", canvas, tag: "LevelIndexText");
        MakeButton("Play", canvas, ButtonType.GameLevel);
        MakeButton("Levels", canvas, ButtonType.Levels);
        MakeButton("Sound", canvas, ButtonType.Sound);
        MakeButton("Music", canvas, ButtonType.Music);
        // Button Color1 gets colors[0], so Color1 shows (66, 66, 66).
        Color32[] colors = { new Color32(66, 66, 66, 255), new Color32(38, 70, 83, 255), new Color32(94, 48, 35, 255) };
        for (int i = 0; i < colors.Length; i++)
        {
            // The swatch becomes child 0 of each colour button, so LabelOf must not be used on
            // these buttons.
            Ui("Swatch", MakeButton("Color" + (i + 1), canvas, ButtonType.ColorChange).transform).AddComponent<Image>().color = colors[i];
        }
        MakeButton("Privacy", canvas, ButtonType.ConsentShow);
        MakeButton("Reset", canvas, ButtonType.Reset);

        GameObject rate = Panel("RateGame", canvas, "RateGame");
        RateGameController rateGame = rate.AddComponent<RateGameController>();
        rateGame.colorLight = new Color32(255, 200, 0, 255);
        rateGame.mainBlock = Ui("Block", rate.transform).AddComponent<Image>();
        // Star1 to Star5 under the block. They get no ButtonsController, because type is left
        // null.
        rateGame.stars = Enumerable.Range(1, 5).Select(i => MakeButton("Star" + i, rateGame.mainBlock.transform)).ToArray();
        rateGame.yesButton = MakeButton("Rate", rateGame.mainBlock.transform);
        rateGame.laterButton = MakeButton("Later", rateGame.mainBlock.transform);
        rateGame.neverButton = MakeButton("Never", rateGame.mainBlock.transform);

        GameObject consentObject = Panel("ConsentObject", canvas, "ConsentObject");
        ConsentController consent = consentObject.AddComponent<ConsentController>();
        Transform block = Ui("Block", consentObject.transform).transform;
        consent.mainBlock = block.gameObject.AddComponent<Image>();
        // Every text starts as the controller's English constant.
        consent.main = Text("MainText", block, English<ConsentController>("engMain"));
        consent.mainText = (RectTransform)consent.main.transform;
        consent.afterNo = Text("BottomText", block, English<ConsentController>("engAfterNo"));
        consent.bottomText = (RectTransform)consent.afterNo.transform;
        consent.yesButton = MakeButton("Yes", block, label: English<ConsentController>("engYes"));
        consent.yes = LabelOf(consent.yesButton);
        consent.noButton = MakeButton("No", block, label: English<ConsentController>("engNo"));
        consent.no = LabelOf(consent.noButton);
        consent.learnMoreButton = MakeButton("LearnMore", block, label: English<ConsentController>("engLearnMore"));
        consent.learnMore = LabelOf(consent.learnMoreButton);
        consent.adFreeButton = MakeButton("AdFree", block, label: English<ConsentController>("engAdFree"));
        consent.adfree = LabelOf(consent.adFreeButton);
        // The language button starts labeled Ru while the texts are in English.
        consent.languageButton = MakeButton("Language", block, label: "Ru");
        consent.lang = LabelOf(consent.languageButton);

        GameObject purchases = Panel("Purchases", canvas);
        RestorePurshases restore = purchases.AddComponent<RestorePurshases>();
        restore.bgButton = MakeButton("Background", purchases.transform);
        restore.mainBlock = Ui("Block", purchases.transform).AddComponent<Image>();
        restore.restore = MakeButton("Restore", restore.mainBlock.transform, label: English<RestorePurshases>("engRestore"));
        restore.restoreText = LabelOf(restore.restore);
        restore.removeAds = MakeButton("RemoveAds", restore.mainBlock.transform, label: English<RestorePurshases>("engAdFree"));
        restore.removeAdsText = LabelOf(restore.removeAds);
        // The restore panel has no tag. The consent controller reaches it only through this field.
        consent.restorePurshases = restore;

        new GameObject("Purchaser") { tag = "Purchaser" }.AddComponent<Purchaser>();
    }

    static void Game()
    {
        Transform canvas = Canvas(out UIScaler scaler);
        scaler.levelPlace = Rect("LevelPlace", canvas, 200, 200);
        scaler.topLeftLine = Rect("TopLeftLine", canvas, 0, 10);
        scaler.topRightLine = Rect("TopRightLine", canvas, 0, 10);
        TextMeshProUGUI levelText = Text("LevelIndexText", scaler.levelPlace, tag: "LevelIndexText");
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // orthographicSize is half the view's height, so the view is 10 world units tall. The
        // camera sits at z = -10, in front of the board at z = 0.
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);

        var fading = new GameObject("Fading");
        fading.AddComponent<SpriteRenderer>();
        Animator fadingAnimator = fading.AddComponent<Animator>();
        GameController game = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameController>();
        SceneBuilder builder = new GameObject("SceneBuilder").AddComponent<SceneBuilder>();
        // The touch area covers the whole screen.
        TouchController touch = Rect("Touch", canvas, Screen.width, Screen.height).gameObject.AddComponent<TouchController>();

        game.tutorialPrefab = Prefab(Ui("Tutorial", null));
        game.canvas = canvas;
        game.movesTextPlaceTransform = Rect("MovesPlace", canvas, 400, 100);
        game.movesText = Text("MovesText", game.movesTextPlaceTransform);
        game.levelText = levelText;
        game.gameDoneObject = Ui("GameDone", canvas);
        // Starts inactive, so finds by tag skip it until it is switched on.
        game.gameDoneObject.SetActive(false);
        game.starGameObject = Prefab(Ui("Star", null));
        // The same fading Animator is shared with SceneBuilder below.
        game.fadingGameObject = fadingAnimator;
        game.touchController = touch;
        game.sceneBuilder = builder;

        builder.fadingGameObject = fadingAnimator;
        builder.cellLineTop = new GameObject("CellLineTop").transform;
        builder.cellLineBottom = new GameObject("CellLineBottom").transform;
        builder.cellLineDistance = 0.3f;
        builder.friendlyColor = new Color32(236, 236, 236, 255);
        builder.subFriendlyColor = new Color32(214, 214, 214, 255);
        builder.contrariColor = new Color32(54, 54, 54, 255);
        builder.subContrariColor = new Color32(38, 38, 38, 255);
        builder.gameController = game;
        builder.touchController = touch;
        GameObject cell = Unit("cell");
        // The sub child must be parented before Prefab(cell), or it would stay a live object in
        // the scene.
        new GameObject("sub").AddComponent<SpriteRenderer>().transform.SetParent(cell.transform);
        builder.cellPrefab = Prefab(cell);
        builder.fillPrefab = Prefab(Unit("fill"));
        builder.playerPrefab = Prefab(Unit("player"));
        builder.targetPrefab = Prefab(Unit("target"));
        // Unit margins, unlike the pixel margins of the Levels scene.
        builder.screenDistanceX = 0.3f;
        builder.screenDistanceY = 2;

        touch.powerDifference = 2;
        touch.gameController = game;

        MakeButton("Restart", canvas, ButtonType.Restart);
        MakeButton("Menu", canvas, ButtonType.Menu);
    }

    static void Levels()
    {
        Transform canvas = Canvas(out UIScaler scaler);
        GameObject builderObject = Ui("LevelsBuilder", canvas, "LevelsBuilder");
        LevelsBuilder builder = builderObject.AddComponent<LevelsBuilder>();
        builder.fadingGameObject = Ui("Fading", canvas).AddComponent<Animator>();
        builder.pageButtonSprite = Art("page");
        builder.pageButtonSpriteCurrent = Art("page current");
        builder.hasStarSprite = Art("level star");
        builder.levelDoneSprite = Art("level done");
        builder.levelClosedSprite = Art("level closed");
        builder.levelOpenSprite = Art("level open");
        builder.friendlyColor = new Color32(236, 236, 236, 255);
        builder.BGColor = new Color32(66, 66, 66, 255);
        builder.canvas = (RectTransform)canvas;
        builder.buttonDistance = 0.1f;
        builder.screenDistanceX = 60;
        builder.screenDistanceY = 300;
        // The level button template is a root with one child, Number, as child 0.
        GameObject levelButton = Ui("LevelButton", null);
        levelButton.AddComponent<Image>();
        levelButton.AddComponent<Button>();
        levelButton.AddComponent<ButtonsController>().buttonType = ButtonType.Level;
        Text("Number", levelButton.transform);
        builder.levelButtonPrefab = Prefab(levelButton);

        Transform pages = Ui("PageButtons", canvas).transform;
        // Children of PageButtons, in order: Previous, Page1, Page2, Page3, Next.
        PageButton(pages, "Previous").previousPage = true;
        builder.pageButtons = Enumerable.Range(0, 3).Select(i =>
        {
            PageButton page = PageButton(pages, "Page" + (i + 1));
            // Page indices run from 0 while names run from 1: Page1 has page 0.
            page.page = i;
            // pageButtons holds only the three page Images, not Previous or Next.
            return page.GetComponent<Image>();
        }).ToArray();
        PageButton(pages, "Next").nextPage = true;
        Button back = MakeButton("Back", canvas, ButtonType.Back);
        ((RectTransform)back.transform).sizeDelta = new Vector2(150, 150);
        // Set relative to the canvas center, 860 px below it.
        back.transform.localPosition = new Vector3(0, -860);

        scaler.pageButtons = (RectTransform)pages;
        scaler.backButton = (RectTransform)back.transform;
        scaler.levelsBuilder = builder;
    }

    /// <summary>
    /// A plain button with no ButtonsController. PageButton alone handles it.
    /// </summary>
    static PageButton PageButton(Transform parent, string name) => MakeButton(name, parent).gameObject.AddComponent<PageButton>();
}
