// The start: the host's part of the engine. It builds the two levels as the editor's scenes would
// hold them, and stands in for the keyboard, mouse, UI buttons and inspector with typed commands.
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Play
{
    private static int frames;

    private static void Main()
    {
        // Level 0, the main menu, is built first; other levels come only from a script's LoadLevel
        // request, which the Engine.Frame that follows carries out.
        Start(0);
        string line;
        // Reading stops at end of input or once Engine.quit is set, which Application.Quit does
        // from inside a frame; Do itself never checks quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
        if (Engine.quit)
        {
            Console.WriteLine("quit");
        }
    }

    public static void Start(int level)
    {
        // Both builders are registered before loading because Engine.Load looks up the level it is
        // given in this dictionary; each Start overwrites the same two entries.
        Engine.levels[0] = MainMenu;
        Engine.levels[1] = Station;
        Engine.Load(level);
    }

    private static void MainMenu()
    {
        // The button command finds this script's public methods by reflection, as it does for any
        // MonoBehaviour in the scene.
        new GameObject("Main Menu").AddComponent<uicontroller>();
    }

    private static void Station()
    {
        var player = Make("Player", 0, 1, 0, "Player");
        player.AddComponent<Rigidbody>();
        // A box centred at y 1 with height 2 spans y 0 to 2, so the player stands on the floor; in
        // x and z it reaches 0.5 either side of its centre.
        player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        var character = player.AddComponent<CharController>();
        character.rot_speed = 2;
        // Every public AudioClip field of CharController gets a clip named after the field, so
        // PlayClipAtPoint prints that field's name, which is what the tests match, such as sound
        // dost_otkaz.
        foreach (var field in typeof(CharController).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(character, new AudioClip { name = field.Name });
            }
        }
        Make("Main Camera", 0, 2.6f, 0, "MainCamera", player).AddComponent<Camera>();
        // The overview starts inactive; its camera sits at height 30, turned 90 degrees about X,
        // which turns forward (0, 0, 1) into (0, -1, 0), so it looks straight down on the rooms.
        character.camera_scen = Make("Overview", 0, 30, 0);
        character.camera_scen.SetActive(false);
        var overviewCamera = Make("Overview Camera", 0, 30, 0, parent: character.camera_scen);
        overviewCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        overviewCamera.AddComponent<Camera>();
        // Both rooms tagged room accept a teleport; the teleport test is refused at the Reactor
        // Hall, the one tagged nroom.
        Make("Lab Pad", 10, 0, 0, parent: Room("Lab", 10, 0, "room"));
        Make("Hangar Pad", -10, 0, 2, parent: Room("Hangar", -10, 0, "room"));
        Room("Reactor Hall", 0, 10, "nroom");
        // The trigger box spans z -6 to -4, and the player's box reaches 0.5 along z either side
        // of its centre, so the two overlap once the player's z is below -3.5.
        var generator = Make("Generator", 0, 1, -5, "rep");
        var trigger = generator.AddComponent<Collider>();
        trigger.size = new Vector3(2, 2, 2);
        trigger.isTrigger = true;
        // The generator and both panels are painted red; the repair test expects all three to turn
        // green.
        Paint(generator);
        Paint(Make("Panel L", -1, 1, -5, parent: generator));
        Paint(Make("Panel R", 1, 1, -5, parent: generator));
        // The spinner test sees the fan turned 90 degrees and the cube 45 after 60 frames, one
        // second at full time.
        Make("Fan", 5, 2, -5).AddComponent<vent>().speed = 90;
        Make("Cube", -5, 1, -5).AddComponent<cube1>().speed = 45;
        // The module has no collider, so rays and triggers pass it by; CharController reaches it
        // through this field.
        character.roomcontr = Make("Module", 0, 0, 20).AddComponent<RoomController>();
        var ui = Make("Pause Menu", 0, 0, 0);
        ui.SetActive(false);
        // gameuicontr gets the hidden pause menu and the player through its public fields.
        var controls = Make("Game UI", 0, 0, 0).AddComponent<gameuicontr>();
        controls.menu = ui;
        controls.character = player;
    }

    private static GameObject Make(string name, float x, float y, float z, string tag = "Untagged", GameObject parent = null)
    {
        // Untagged matches GameObject's own default tag; the position is world space and stays as
        // given even when a parent is set.
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, z);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        return made;
    }

    /// <summary>
    /// A room of the station: a box of 6 x 3 x 6 on the floor.
    /// </summary>
    private static GameObject Room(string name, float x, float z, string tag)
    {
        var room = Make(name, x, 0, z, tag);
        room.AddComponent<Collider>().size = new Vector3(6, 3, 6);
        return room;
    }

    private static void Paint(GameObject part)
    {
        // Each part gets its own Renderer and so its own Material, so recolouring one part leaves
        // the others as they are.
        part.AddComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
    }

    private static void Frame()
    {
        // Every frame a command runs passes through here, so the count that Show prints matches
        // the frames run.
        Engine.Frame();
        frames++;
    }

    /// <summary>
    /// Runs one typed command; what was wrong with it is printed on one line.
    /// </summary>
    public static void Do(string line)
    {
        // An empty word is appended so words[1] always exists: a bare tap or button reads an empty
        // name and reports it instead of throwing; hold and release drop it again with SkipLast.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        var numbers = new List<float>();
        // Every later word that parses as an invariant float is collected, wherever it stands, so
        // run x 5 still runs 5 frames.
        foreach (var word in words.Skip(1))
        {
            if (float.TryParse(word, CultureInfo.InvariantCulture, out var number))
            {
                numbers.Add(number);
            }
        }
        // run needs one number, axis and point need two, and any other command none; point 5 gives
        // one number and is refused before numbers[1] is read.
        if (numbers.Count < (words[0] == "run" ? 1 : words[0] == "axis" || words[0] == "point" ? 2 : 0))
        {
            Console.WriteLine($"missing number in: {line}");
            return;
        }
        switch (words[0])
        {
            // A blank line splits into only the appended empty word and does nothing.
            case "":
                break;
            case "hold":
            case "release":
                // Several keys may be named at once; an unknown one is reported and skipped while
                // the rest still apply.
                foreach (var name in words.Skip(1).SkipLast(1))
                {
                    if (Key(name, out var key))
                    {
                        if (words[0] == "hold")
                        {
                            Input.held.Add(key);
                        }
                        else
                        {
                            Input.held.Remove(key);
                        }
                    }
                }
                break;
            // A tap is two frames, one with the key held, so GetKeyDown is true, and one without,
            // so GetKeyUp is true and the key isn't left down for the next command.
            case "tap":
                if (Key(words[1], out var tapped))
                {
                    Input.held.Add(tapped);
                    Frame();
                    Input.held.Remove(tapped);
                    Frame();
                }
                break;
            case "axis":
                // These values last only until the end of the next frame, because Input.EndFrame
                // clears the axes, so each axis command moves the view for one frame.
                Input.axes["Mouse X"] = numbers[0];
                Input.axes["Mouse Y"] = numbers[1];
                break;
            case "point":
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                break;
            // Like a tap, a click is one frame pressed and one released, so GetMouseButtonUp(0) is
            // true in the second.
            case "click":
                Input.mouseHeld = true;
                Frame();
                Input.mouseHeld = false;
                Frame();
                break;
            case "button":
                Button(words[1]);
                break;
            // A valid set has at least five words with the appended one, and the object name is
            // every word between set and the field: set Panel L speed 2 gives Panel L, speed and
            // 2; shorter lines fall to unknown command.
            case "set" when words.Length > 4:
                Set(string.Join(' ', words[1..^3]), words[^3], words[^2]);
                break;
            case "run":
                // The count may be fractional: run 2.5 runs three frames, for i 0, 1 and 2, while
                // zero or a negative count runs none.
                for (int i = 0; i < numbers[0]; i++)
                {
                    Frame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine($"unknown command: {line}");
                break;
        }
    }

    private static bool Key(string name, out KeyCode key)
    {
        // The generic TryParse is case-sensitive, so w is refused; IsDefined rejects numeric text
        // such as 9, which TryParse would accept as a value outside KeyCode's members.
        if (Enum.TryParse(name, out key) && Enum.IsDefined(key))
        {
            return true;
        }
        Console.WriteLine($"unknown key {name}");
        return false;
    }

    /// <summary>
    /// A UI button: calls the public method of that name on the scene's component that has it.
    /// The click comes within a frame, so a level that it asks for is loaded at that frame's end.
    /// </summary>
    private static void Button(string name)
    {
        // DeclaredOnly keeps to methods the script's own class declares, so inherited public names
        // such as GetComponent can't be called as buttons.
        var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        // Objects are searched in scene order, inactive ones included, and the first script
        // declaring the name is used.
        var behaviour = Engine.scene.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.GetType().GetMethod(name, flags) != null);
        if (behaviour == null)
        {
            Console.WriteLine($"unknown button {name}");
            return;
        }
        behaviour.GetType().GetMethod(name, flags).Invoke(behaviour, null);
        Frame();
    }

    /// <summary>
    /// The inspector: sets the public field of the object's component that has it.
    /// </summary>
    private static void Set(string objectName, string fieldName, string value)
    {
        // Inactive objects are found too; only the first object of that name is changed.
        var target = Engine.scene.FirstOrDefault(o => o.name == objectName);
        if (target == null)
        {
            Console.WriteLine($"unknown object {objectName}");
            return;
        }
        // GetField without flags also finds inherited public fields, such as Transform's position,
        // but no text converts to a Vector3, so setting it prints the can't-be-set line.
        var component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(fieldName) != null);
        if (component == null)
        {
            Console.WriteLine($"unknown field {fieldName}");
            return;
        }
        var field = component.GetType().GetField(fieldName);
        try
        {
            // Text is parsed with the invariant culture, so 0.5 works and true or false set a
            // bool; bad text throws FormatException, and a type with no conversion throws
            // InvalidCastException, both SystemExceptions.
            field.SetValue(component, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
        catch (SystemException)
        {
            Console.WriteLine($"{fieldName} can't be set to {value}");
        }
    }

    private static void Show()
    {
        // Invariant formatting keeps a dot as the decimal point on any machine; the object lines
        // below depend on the vector and colour ToString methods, which are invariant already.
        Console.WriteLine(FormattableString.Invariant($"level {Application.loadedLevel}, frame {frames}, timeScale {Time.timeScale}, gravity {Physics.gravity}, cursor visible {Cursor.visible}, {Cursor.lockState}"));
        foreach (var shown in Engine.scene)
        {
            var renderer = shown.GetComponent<Renderer>();
            Console.WriteLine($"{shown.name}: {(shown.activeSelf ? "active" : "inactive")}, {shown.transform.position}, {shown.transform.rotation.eulerAngles}{(renderer == null ? "" : ", " + renderer.material.color)}");
        }
    }
}
