/*
 * Does the engine's part of building scenes: the first scene and a builder for each scene name
 * that ScenesManager asks for, with the objects the scripts expect and their fields set as a scene
 * would set them. Blank placeholder sprites stand for the art.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly string[] CharacterNames = { "Alojz", "Bercik", "Ernest", "Piter", "Gustlik", "Erwin", "Ecik", "Ziga" };

    public static void Start()
    {
        Engine.RegisterScene("menu", Menu);
        Engine.RegisterScene("select", Select);
        Engine.RegisterScene("select_team", SelectTeam);
        Engine.RegisterScene("game", Game);
        Engine.RegisterScene("scores", Scores);
        Engine.StartFirstScene("global", First);
    }

    static void First()
    {
        new GameObject("Singleton").AddComponent<Singleton>();
        LoadingScreenScript loading = new GameObject("LoadingScreen").AddComponent<LoadingScreenScript>();
        loading.progressText = Child<Text>(loading.gameObject, "ProgressText");
        loading.pressButtonText = Child<Text>(loading.gameObject, "PressButtonText");
        loading.pressButtonText.text = "PRESS ANY KEY";
        loading.loadingText = Child<Text>(loading.gameObject, "LoadingText");
        loading.loadingText.text = "LOADING";
    }

    static void Menu()
    {
        new GameObject("Menu").AddComponent<MenuScript>();
    }

    static void Select()
    {
        MenuSelect select = new GameObject("Select").AddComponent<MenuSelect>();
        select.selectorOne = new Vector2(-630, 210);
        select.items = new ItemSelect[8];
        for (int i = 0; i < 8; i++)
        {
            ItemSelect item = Child<ItemSelect>(select.gameObject, CharacterNames[i]);
            item.transform.localPosition = new Vector3(-630 + 420 * (i % 4), 210 - 420 * (i / 4), 0);
            item.playerName = CharacterNames[i];
            item.avatar = Child<Image>(item.gameObject, CharacterNames[i] + "Avatar");
            item.avatar.sprite = (Sprite)Resources.Load("Sprites/GUIgame/avatar_0" + (i + 1), typeof(Sprite));
            select.items[i] = item;
        }
        select.PlayersSelector = new CanvasGroup[4];
        select.playerLabels = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            select.PlayersSelector[i] = Child<CanvasGroup>(select.gameObject, "Selector" + (i + 1));
            select.PlayersSelector[i].alpha = 0;
            select.PlayersSelector[i].transform.localPosition = new Vector3(-630 + 420 * 3 * (i % 2), 210 - 420 * (i / 2), 0);
            select.playerLabels[i] = Child<Text>(select.gameObject, "Player" + (i + 1) + "Label");
        }
        select.feedbackLabel = Child<CanvasGroup>(select.gameObject, "FeedbackLabel");
    }

    static void SelectTeam()
    {
        MenuSelectTeam selectTeam = new GameObject("SelectTeam").AddComponent<MenuSelectTeam>();
        selectTeam.items = new ItemSelectTeam[4];
        for (int i = 0; i < 4; i++)
        {
            ItemSelectTeam card = Child<ItemSelectTeam>(selectTeam.gameObject, "Card" + (i + 1));
            card.transform.localPosition = new Vector3(0, 300 - 200 * i, 0);
            card.playerName = Child<Text>(card.gameObject, "Card" + (i + 1) + "Name");
            card.playerImage = Child<Image>(card.gameObject, "Card" + (i + 1) + "Image");
            selectTeam.items[i] = card;
        }
        selectTeam.feedbackLabel = Child<CanvasGroup>(selectTeam.gameObject, "FeedbackLabel");
    }

    static void Game()
    {
        GameObject arena = new GameObject("Arena");
        GameController game = arena.AddComponent<GameController>();
        arena.AddComponent<ElevatorShake>();

        GameObject player = new GameObject("Player");
        Engine.MakePrefab(player);
        player.layer = LayerMask.NameToLayer("PLAYERS");
        PlayerControl control = player.AddComponent<PlayerControl>();
        control.anim = player.AddComponent<Animator>();
        control.headSprite = player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>().drag = 1;
        player.AddComponent<CircleCollider2D>();
        game.PlayerPrefab = player;
        game.PlayersParent = new GameObject("PlayersParent");

        Vector3[] starts = { new Vector3(-1.5f, -0.5f, 0), new Vector3(1.5f, -0.5f, 0), new Vector3(-1.5f, 0.5f, 0), new Vector3(1.5f, 0.5f, 0) };
        game.InitialPositions = new Transform[4];
        game.playerHeads = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            game.InitialPositions[i] = new GameObject("InitialPosition" + (i + 1)).transform;
            game.InitialPositions[i].localPosition = starts[i];
            game.playerHeads[i] = new Sprite("head_" + (i + 1));
        }

        game.GameField = new GameObject("GameField");
        game.GameField.AddComponent<GameFieldControl>();
        BoxCollider2D ring = game.GameField.AddComponent<BoxCollider2D>();
        ring.isTrigger = true;
        ring.size = new Vector2(8, 6);

        BlackoutFadeControl blackout = new GameObject("BlackoutCanvas").AddComponent<BlackoutFadeControl>();
        blackout.BasicColor = new Color(1f, 0.9f, 0.7f);
        blackout.lightsFadeIn = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        blackout.spotlight1 = Child<Light>(blackout.gameObject, "Spotlight1");
        blackout.spotlight2 = Child<Light>(blackout.gameObject, "Spotlight2");
        blackout.ambientLight = Child<Light>(blackout.gameObject, "AmbientLight");
        blackout.spotlight1.color = blackout.spotlight2.color = blackout.ambientLight.color = blackout.BasicColor;
        game.BlackoutCanvas = blackout.gameObject;

        game.GameTime = new GameObject("GameTime");
        game.GameTime.AddComponent<Text>();
        game.Camera = new GameObject("Camera");
        game.Camera.transform.localPosition = new Vector3(0, 0, -10);
        game.Camera.AddComponent<Camera>();
        game.Camera.AddComponent<CameraShake>();

        ScoreController score = new GameObject("ScoreController").AddComponent<ScoreController>();
        score.GameField = game.GameField;
        score.PlayerPortraitControls = new PlayerPortrait[4];
        for (int i = 0; i < 4; i++)
        {
            score.PlayerPortraitControls[i] = Portrait("Portrait" + (i + 1));
        }
        score.Team1Name = new GameObject("Team1Name");
        score.Team1Name.AddComponent<Text>().text = "Hanysy";
        score.Team2Name = new GameObject("Team2Name");
        score.Team2Name.AddComponent<Text>().text = "Gorole";
        score.Team1Score = new GameObject("Team1Score").AddComponent<Text>();
        score.Team2Score = new GameObject("Team2Score").AddComponent<Text>();
        game.scoreController = score.gameObject;

        GameGUIScript gui = new GameObject("GameGUI").AddComponent<GameGUIScript>();
        gui.PauseWindow = Child<PausePopoup>(gui.gameObject, "PauseWindow").gameObject;
        gui.PauseWindow.SetActive(false);

        RopeControll rope = new GameObject("Rope").AddComponent<RopeControll>();
        rope.pierscienBig = new GameObject("RingBig");
        rope.pierscienSmall = new GameObject("RingSmall");
        rope.BigUp = Point("BigUp", -3, 4);
        rope.BigDown = Point("BigDown", 3, 4);
        rope.SmallUp = Point("SmallUp", 3, -4);
        rope.SmallDown = Point("SmallDown", -3, -4);

        RotatingLights lights = new GameObject("RotatingLights").AddComponent<RotatingLights>();
        lights.light1 = Child<Light>(lights.gameObject, "RotatingLight1").gameObject;
        lights.light2 = Child<Light>(lights.gameObject, "RotatingLight2").gameObject;

        GameObject floor = new GameObject("Floor");
        floor.AddComponent<Renderer>();
        floor.AddComponent<TextureScroll>();

        GameObject cube = new GameObject("Cube");
        cube.transform.localPosition = new Vector3(7, 0, 0);
        cube.AddComponent<Rigidbody2D>();
        cube.AddComponent<RotateCube>();
    }

    static void Scores()
    {
        ScoresScript scores = new GameObject("Scores").AddComponent<ScoresScript>();
        scores.player1ScoreSlot = Portrait("Slot1").gameObject;
        scores.player2ScoreSlot = Portrait("Slot2").gameObject;
        scores.player3ScoreSlot = Portrait("Slot3").gameObject;
        scores.player4ScoreSlot = Portrait("Slot4").gameObject;
    }

    /// <summary>A card with a name, a score, a portrait and an inactive badge.</summary>
    static PlayerPortrait Portrait(string name)
    {
        PlayerPortrait portrait = new GameObject(name).AddComponent<PlayerPortrait>();
        portrait.PlayerName = Child<Text>(portrait.gameObject, name + "Name").gameObject;
        portrait.PlayerScore = Child<Text>(portrait.gameObject, name + "Score").gameObject;
        portrait.PlayerPortraitSprite = Child<Image>(portrait.gameObject, name + "Portrait").gameObject;
        portrait.PlayerBadge = new GameObject(name + "Badge");
        portrait.PlayerBadge.transform.parent = portrait.transform;
        portrait.PlayerBadge.SetActive(false);
        return portrait;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.localPosition = new Vector3(x, y, 0);
        return point;
    }

    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child.AddComponent<T>();
    }
}
