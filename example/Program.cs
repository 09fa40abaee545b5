/*
 * Drives the game from the console. Main builds the LaunchGame scene through Load and then turns
 * each typed line into a Command, which fakes touches, waits, presses buttons or sets toggles, and
 * steps frames through Frame. Frame advances the engine by a fixed sixtieth of a second. When a
 * script asked for a level during that frame, Frame destroys the scene's objects and builds the
 * requested one. BuildMenu and BuildGame make objects with the Box, Label, Child, Buttons and
 * Materials helpers and wire them into the fields of menuScript and stackScript. Fall moves a
 * piece down along z under gravity until it reaches the trash object.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the objects that the scenes LaunchGame and MainGame would hold, runs the
/// frame loop at 60 frames a second and reads the player's typed commands, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every step advances the engine by this same time, so "wait 1" runs 60 frames.
    /// </summary>
    const float FRAME = 1f / 60;

    /// <summary>
    /// Parallel to colours: entry i names colours[i], and Materials relies on both arrays having
    /// the same length.
    /// </summary>
    static readonly string[] colourNames = { "red", "green", "blue", "cyan", "yellow", "magenta" };
    static readonly Color[] colours = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(0, 1, 1), new Color(1, 1, 0), new Color(1, 0, 1) };

    public static void Main()
    {
        Load("LaunchGame");
        string line;
        // Stops once Application.Quit has set Engine.quit, or when input ends and ReadLine returns
        // null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries tolerates extra spaces; a blank line yields no words, so nothing runs
        // and no help is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "tap")
        {
            // A tap spans two frames: the touch begins in the first and ends in the second.
            // Touches are then cleared so later frames see none.
            Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
            Frame();
            Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
            Frame();
            Input.touches = new Touch[0];
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Rounds to whole frames: 0.5 gives 30, 0.01 gives 0.6 and so 1, and 0.005 gives 0.3
            // and so 0. A negative time runs no frames.
            for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--)
            {
                Frame();
            }
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            // A missing or hidden object prints a note and gives null, so nothing is pressed, but
            // a frame still runs.
            Button button = Shown(words[1])?.GetComponent<Button>();
            button?.onClick();
            Frame();
        }
        else if (words.Length == 3 && words[0] == "toggle" && (words[2] == "on" || words[2] == "off"))
        {
            Toggle toggle = Shown(words[1])?.GetComponent<Toggle>();
            if (toggle != null)
            {
                // Only the flag changes and no frame runs; scripts see the new value on the next
                // frame.
                toggle.isOn = words[2] == "on";
            }
        }
        else if (words.Length == 1 && words[0] == "show")
        {
            Show();
        }
        else if (words.Length > 0)
        {
            Console.WriteLine("commands: tap | wait SECONDS | click METHOD | toggle planeToggle|stackToggle on|off | show");
        }
    }

    // A button or toggle can only be used while it is on screen.
    static GameObject Shown(string name)
    {
        GameObject shown = GameObject.Find(name);
        if (shown == null)
        {
            Console.WriteLine(name + " is not on screen");
        }
        return shown;
    }

    static void Frame()
    {
        Engine.Frame(FRAME);
        // Application.LoadLevel only records a name, and the switch happens here after the frame.
        // The name is cleared before Load because Load runs a Frame of its own, which would
        // otherwise load the same level again.
        if (Engine.levelToLoad != null)
        {
            string level = Engine.levelToLoad;
            Engine.levelToLoad = null;
            Load(level);
        }
    }

    // All scene objects are destroyed; the new scene's first frame runs at once.
    public static void Load(string level)
    {
        // Iterates over a copy because Destroy removes objects from Engine.objects while the loop
        // runs.
        Array.ForEach(Engine.objects.ToArray(), UnityEngine.Object.Destroy);
        Console.WriteLine("scene " + level);
        if (level == "LaunchGame")
        {
            BuildMenu();
        }
        else
        {
            BuildGame();
        }
        // Runs the new scene's first frame at once, so its Start methods have run before the next
        // command. When Load is reached from Frame, this call is nested inside that Frame.
        Frame();
    }

    static void Show()
    {
        // Only objects active in the hierarchy are listed, so a panel a script hid is left out
        // together with its children.
        foreach (GameObject shown in Engine.objects.FindAll(o => o.activeInHierarchy))
        {
            Renderer renderer = shown.GetComponent<Renderer>();
            Text text = shown.GetComponent<Text>();
            Button button = shown.GetComponent<Button>();
            Toggle toggle = shown.GetComponent<Toggle>();
            if (renderer != null)
            {
                // The size is the object's world scale, as Renderer.bounds computes it; the
                // material prints its name and colours.
                Console.WriteLine(shown.name + " at " + shown.transform.position + " size " + renderer.bounds.size + " " + renderer.material);
            }
            if (text != null)
            {
                Console.WriteLine(shown.name + " text \"" + text.text + "\"");
            }
            if (button != null)
            {
                Sprite sprite = shown.GetComponent<Image>().sprite;
                Console.WriteLine(shown.name + " button" + (sprite == null ? "" : " sprite " + sprite.name));
            }
            if (toggle != null)
            {
                Console.WriteLine(shown.name + " toggle " + (toggle.isOn ? "on" : "off"));
            }
        }
    }

    static void BuildMenu()
    {
        menuScript menu = new GameObject("Menu").AddComponent<menuScript>();
        menu.planeObject = Box("Plane", new Vector3(0, 0, -1), new Vector3(10, 10, 0.1f));
        menu.stackObject = Box("Stack", new Vector3(0, 0, 0), new Vector3(1, 1, 1));
        menu.planeMats = Materials(1);
        menu.stackMats = Materials(1);
        menu.fxOn = new Sprite { name = "fxOn" };
        menu.fxOff = new Sprite { name = "fxOff" };

        menu.pnlMenu = new GameObject("pnlMenu");
        menu.pointText = Label(menu.pnlMenu, "pointText", "");
        // Each button is named after a menuScript method and sends that method name when pressed.
        Buttons(menu.pnlMenu, menu, "playClick", "closeClick", "gameClick", "settingShow");

        menu.pnlSetting = new GameObject("pnlSetting");
        Buttons(menu.pnlSetting, menu, "redClick", "greenClick", "blueClick", "cyanClick", "yellowClick", "magentaClick", "settingClose");
        // Buttons returns the last button it made, here the only one.
        menu.btnFX = Buttons(menu.pnlSetting, menu, "fxClick");
        menu.planeToggle = Child(menu.pnlSetting, "planeToggle").AddComponent<Toggle>();
        menu.planeToggle.isOn = true;
        menu.stackToggle = Child(menu.pnlSetting, "stackToggle").AddComponent<Toggle>();
        menu.stackToggle.isOn = true;
    }

    static void BuildGame()
    {
        GameObject game = new GameObject("Game");
        stackScript stack = game.AddComponent<stackScript>();
        game.AddComponent<AudioSource>();
        stack.speed = 2;
        stack.downSpeed = 1;
        stack.boxObjects = new GameObject[6];
        stack.planeMats = Materials(1);
        stack.stack1Mats = Materials(1);
        // Half shade halves each channel, so red becomes (0.5, 0, 0).
        stack.stack2Mats = Materials(0.5f);
        stack.landSound = new AudioClip { name = "land" };
        stack.perfectSound = new AudioClip { name = "perfect" };
        stack.deadSound = new AudioClip { name = "dead" };

        // The trash trigger lies below the stack, under the plane.
        GameObject trash = new GameObject("Trash");
        trash.AddComponent<trashScript>();
        trash.AddComponent<Collider>();
        // The trash sits at z -2, below the plane at -1.5; Fall compares a piece's z with this
        // value.
        trash.transform.position = new Vector3(0, 0, -2);
        stack.planeObject = Box("Plane", new Vector3(0, 0, -1.5f), new Vector3(20, 20, 0.1f));

        // The prefabs lie outside the scene: not drawn, not updated.
        stack.boxPrefab = Box("Box", new Vector3(0, 0, 1), new Vector3(1, 1, 0.25f));
        stack.brickPrefab = Box("Brick", new Vector3(0, 0, 1), new Vector3(1, 1, 0.25f));
        stack.brickPrefab.AddComponent<Collider>();
        // Only bricks get Collider and Fall, so only copies of the brick drop. Instantiate copies
        // Fall together with its trash reference.
        stack.brickPrefab.AddComponent<Fall>().trash = trash;
        stack.effectPrefab = Box("Effect", new Vector3(0, 0, 0.875f), new Vector3(1, 1, 0.05f));
        stack.effectPrefab.GetComponent<Renderer>().material = Coloured("effect", new Color(1, 1, 1));
        // Taken out of the scene list, so Frame runs none of their scripts and Show does not list
        // them; copies made from them join the scene as new objects.
        Engine.objects.RemoveAll(o => o == stack.boxPrefab || o == stack.brickPrefab || o == stack.effectPrefab);

        // The base under the stack's lowest slot, in two parts tinted by the script.
        stack.stackSprite = new GameObject("stackSprite");
        stack.stackSprite.transform.position = new Vector3(0, 0, 0.125f);
        foreach (GameObject part in new[] { Box("stackLow", new Vector3(0, 0, -0.625f), new Vector3(1, 1, 1)), Box("stackHigh", new Vector3(0, 0, 0), new Vector3(1, 1, 0.25f)) })
        {
            // The parent setter keeps world position, so stackLow stays at world z -0.625, which
            // is local z -0.75 under stackSprite at 0.125.
            part.transform.parent = stack.stackSprite.transform;
            part.GetComponent<Renderer>().material = Coloured("base", new Color(1, 1, 1));
        }

        stack.towerObject = new GameObject("Tower");
        // Inactive, so anything later parented under Tower is hidden and not updated.
        stack.towerObject.SetActive(false);

        // A null parent leaves the label at the scene's root.
        stack.pointText = Label(null, "pointText", "0");
        stack.coinText = Label(null, "coinText", "0");
        stack.bestText = Label(null, "bestText", "");
        stack.pnlStart = new GameObject("pnlStart");
        Label(stack.pnlStart, "startText", "Tap to start");
        stack.pnlReset = new GameObject("pnlReset");
        Buttons(stack.pnlReset, stack, "replayClick", "homeClick", "rateClick", "boardClick");
    }

    // Six colour materials; shade darkens them.
    static Material[] Materials(float shade)
    {
        Material[] materials = new Material[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            // Shade scales r, g and b; alpha keeps the constructor default of 1.
            Color colour = new Color(colours[i].r * shade, colours[i].g * shade, colours[i].b * shade);
            materials[i] = Coloured(colourNames[i], colour);
        }
        return materials;
    }

    static Material Coloured(string name, Color colour)
    {
        Material material = new Material { name = name };
        // Both colour entries get the same value.
        material.SetColor("_Color", colour);
        material.SetColor("_EmissionColor", colour);
        return material;
    }

    static GameObject Box(string name, Vector3 position, Vector3 scale)
    {
        GameObject box = new GameObject(name);
        box.AddComponent<Renderer>();
        box.transform.position = position;
        box.transform.localScale = scale;
        return box;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // A null parent makes the child a root object.
        child.transform.parent = parent?.transform;
        return child;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // One button for each named public method of the script, each beside an Image; returns the last.
    static Button Buttons(GameObject parent, MonoBehaviour script, params string[] methods)
    {
        Button button = null;
        foreach (string method in methods)
        {
            GameObject shown = Child(parent, method);
            shown.AddComponent<Image>();
            button = shown.AddComponent<Button>();
            // Each pass captures its own method name. SendMessage calls that method, private ones
            // too, on every script of the script's object.
            button.onClick = () => script.gameObject.SendMessage(method);
        }
        // Null when no method names are given.
        return button;
    }
}

/// <summary>
/// The physics engine's part for a piece that is cut off or missed: it falls, and the trash trigger
/// gets it when it reaches it.
/// </summary>
public class Fall : MonoBehaviour
{
    const float GRAVITY = 9.8f;

    public GameObject trash;
    private float fallSpeed;

    void Update()
    {
        // Speed grows by 9.8 per second of frame time. At 60 frames a second, the first frame
        // gives a speed of about 0.163 and a drop of about 0.0027.
        fallSpeed += GRAVITY * Time.deltaTime;
        Vector3 post = transform.position;
        post.z -= fallSpeed * Time.deltaTime;
        transform.position = post;
        // Once the piece is level with or below the trash, it hands its Collider to the trash's
        // OnTriggerEnter.
        if (post.z <= trash.transform.position.z)
        {
            trash.SendMessage("OnTriggerEnter", GetComponent<Collider>());
        }
    }
}
