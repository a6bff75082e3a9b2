// Builds the game's scenes in code, with the objects and the fields that the scripts read, as the
// editor would have left them. Sprites are blank placeholders that have a name.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Build(string name)
    {
        if (name == "MainMenu")
        {
            At<TransitionHandlerS>("Menu", 0, 0);
        }
        else if (name == "Credits")
        {
            Label("Credits", "Thanks for playing!\nCLICK to go back...");
            At<GoBackS>("GoBack", 0, 0);
        }
        else if (name == "Leaderboard")
        {
            var board = At<LeaderboardHandlerS>("Leaderboard", 0, 0);
            board.leaderboardText = Label("Board", "");
            board.lowerText = Label("Lower", "Type your name and press ENTER");
            board.inputField = At<InputField>("Name", 0, 0);
            board.inputField.text = "";
        }
        else
        {
            // Every name other than the three above is read as "Level" followed by a number, so
            // "Level3" builds level 3, and a name not of that form makes Substring or int.Parse
            // throw.
            Level(int.Parse(name.Substring("Level".Length)));
        }
    }

    static void Level(int number)
    {
        // All the fields here are set before any Awake, because Load wakes the objects only after
        // this builder returns.
        At<Camera>("Camera", 0, 0);
        var state = At<StateHandlerS>("Level", 0, 0);
        state.levelNumber = number;
        state.levelTime = 60;
        // Level 1 needs 5 and level 5 needs 25.
        state.requiredScore = 5 * number;
        state.scoreCountText = Label("Score", "");
        state.timeText = Label("Time", "");
        // One inactive object holds both panel texts, so it gets no frame messages and Show does
        // not print it.
        state.midPanel = At<RectTransform>("Panel", 0, 0);
        state.panelCaption = state.midPanel.gameObject.AddComponent<Text>();
        state.panelInnerText = state.midPanel.gameObject.AddComponent<Text>();
        state.midPanel.gameObject.SetActive(false);

        // The fruit starts at (-5, -1), tagged BALL, with gravity off and its aim arrow hidden.
        var fruit = At<Rigidbody2D>("Fruit", -5, -1, "BALL");
        fruit.gravityScale = 0;
        fruit.gameObject.AddComponent<LineRenderer>().enabled = false;
        fruit.gameObject.AddComponent<SpriteRenderer>();
        fruit.gameObject.AddComponent<CircleCollider2D>();
        var ball = fruit.gameObject.AddComponent<BallS>();
        ball.wmelonSprite = Art("watermelon");
        ball.melonSprite = Art("melon");
        ball.wmelonBrokenSprite = Art("broken watermelon");
        ball.melonBrokenSprite = Art("broken melon");
        ball.stateHandler = state;
        // "RED" is the same string that the Red bin below gets as its collectColor.
        ball.setColor("RED");
        ball.brokenBall = At<BrokenBallS>("Broken fruit", 0, 0);
        ball.brokenBall.gameObject.AddComponent<SpriteRenderer>();
        state.ball = ball;

        var body = At<Rigidbody2D>("Catcher", 0, -3, "CATCHER");
        body.gameObject.AddComponent<Animator>();
        body.gameObject.AddComponent<BoxCollider2D>();
        var catcher = body.gameObject.AddComponent<CatcherS>();
        catcher.ball = ball;
        catcher.stateHandler = state;
        // The fruit, the catcher and the level state hold references to each other, wired here in
        // both directions.
        ball.catcher = catcher;
        state.catcher = catcher;
        var hands = At<HandsS>("Hands", 0.5f, -2.5f);
        hands.ball = ball;
        // Parenting keeps world positions, so Hands stays at (0.5, -2.5) and Feet at (0, -3.5),
        // each then moving with the Catcher body.
        foreach (Component part in new Component[] { hands, At<FeetS>("Feet", 0, -3.5f) })
        {
            part.transform.parent = body.transform;
            part.gameObject.AddComponent<BoxCollider2D>();
        }

        var thrower = At<ThrowerS>("Thrower", -6, -1.5f);
        thrower.gameObject.AddComponent<SpriteRenderer>();
        thrower.freeSprite = Art("thrower free");
        thrower.holdingSprite = Art("thrower holding");
        thrower.ball = ball;

        // A 20 by 1 box centred at (0, -4) spans x from -10 to 10 and y from -4.5 to -3.5.
        At<BoxCollider2D>("Ground", 0, -4, "GROUND").size = new Vector2(20, 1);
        // The bins sit at x 6 and 8, and ToUpper gives the collect colors "RED" and "YELLOW".
        foreach (var (color, x) in new[] { ("Red", 6), ("Yellow", 8) })
        {
            var bin = At<CollectorS>(color + "Bin", x, -3);
            bin.gameObject.AddComponent<BoxCollider2D>();
            bin.collectColor = color.ToUpper();
            bin.ball = ball;
            bin.catcher = catcher;
            bin.stateHandler = state;
        }
    }

    // A new object at x, y with one component.
    static T At<T>(string name, float x, float y, string tag = null) where T : Component, new()
    {
        // The tag stays null unless one is given, and the GameObject constructor adds the
        // Transform and puts the object in the scene list.
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        // Returns the new component, and the caller reaches the object through its gameObject.
        return o.AddComponent<T>();
    }

    static Text Label(string name, string text)
    {
        var label = At<Text>(name, 0, 0);
        label.text = text;
        return label;
    }

    static Sprite Art(string name) => new Sprite { name = name };
}
