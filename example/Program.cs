using System;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: builds the scene that Unity would load, runs a frame of .1 s for each line
// `x y button` read from standard input (the pointer in screen pixels, button 1 held, 0 up) and
// prints what the UI shows each time that it changes.
public static class Program
{
    public static void Main()
    {
        var state = Build();
        var shown = "";
        string line;
        for (var frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            var input = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Engine.Frame(.1f, new Vector3(int.Parse(input[0]), int.Parse(input[1]), 0), input[2] == "1");
            var view = View(state);
            if (view != shown)
                Console.WriteLine($"{frame/10f:0.0} s: {view}");
            shown = view;
        }
    }

    public static State Build()
    {
        Engine.NewScene();
        // One pixel is .01 units: the view shows x from -.9 to .9 and y from .1 to 1.9, so the
        // pointer's ring stays on the three live pieces.
        Camera.main = new GameObject().AddComponent<Camera>();
        Camera.main.transform.localPosition = new Vector3(0, 1, 0);
        Camera.main.orthographicSize = .9f;
        Camera.main.pixelWidth = 180;
        Camera.main.pixelHeight = 180;
        var world = new GameObject().AddComponent<World>();
        world.trailColor = new Color(.6f, .8f, 1);
        world.spriteInfos = new[] { Piece(2, 2), Piece(2, 1), Piece(1, 2), Piece(2, 4), Piece(4, 2) };
        var finger = new GameObject().AddComponent<Finger>();
        finger.world = world;
        finger.transform.localPosition = new Vector3(0, .5f, 0);
        var state = new GameObject().AddComponent<State>();
        state.finger = finger;
        state.world = world;
        state.mainMenuUI = new GameObject { name = "Main menu" };
        state.waitForStartUI = panel("Hold to start");
        state.runUI = panel("Run");
        state.endUI = panel("End");
        state.waitForStartCountdown = new GameObject().AddComponent<Text>();
        state.runScore = new GameObject().AddComponent<Text>();
        state.endScore = new GameObject().AddComponent<Text>();
        return state;
    }

    // The missing art, drawn plainly: a piece two units wide and one high, black walls round a white
    // corridor that runs from the lane of bottom to the lane of top.
    public static World.SpriteInfo Piece(int bottom, int top)
    {
        var texture = new Texture2D(40, 20);
        for (var y = 0; y < 20; y++)
        {
            var centre = lane(bottom) + (lane(top) - lane(bottom))*y/19f;
            for (var x = 0; x < 40; x++)
                texture.SetPixel(x, y, Math.Abs(x + .5f - centre) < 8 ? new Color(1, 1, 1) : new Color(0, 0, 0));
        }
        var sprite = new Sprite { texture = texture, textureRect = new Rect(0, 0, 40, 20) };
        return new World.SpriteInfo { sprite = sprite, bottomFlags = bottom, topFlags = top };
    }

    // A lane's centre in pixels: flag 1 left, 2 middle, 4 right. The lanes overlap, so the pointer
    // that starts in the middle of the first piece is in its corridor whatever the piece.
    private static float lane(int flag) => flag == 1 ? 12 : flag == 2 ? 20 : 28;

    // Panels other than the main menu start hidden, as the scene has them.
    private static GameObject panel(string name)
    {
        var panel = new GameObject { name = name };
        panel.SetActive(false);
        return panel;
    }

    // What the screen shows: the active panel's name and its visible text.
    public static string View(State state)
    {
        var screens = new (GameObject panel, Text text)[]
        {
            (state.mainMenuUI, null), (state.waitForStartUI, state.waitForStartCountdown),
            (state.runUI, state.runScore), (state.endUI, state.endScore),
        };
        foreach (var (panel, text) in screens)
        {
            if (panel.activeSelf)
                return text != null && text.gameObject.activeSelf ? (panel.name + " " + text.text).Trim() : panel.name;
        }
        return "";
    }
}
