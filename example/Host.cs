// The start: the host's part that Unity plays for the game's scripts. It registers the assets,
// builds the scenes, runs 50 frames a second of game time and reads typed commands. No game logic.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A fresh engine, the assets registered, scene 0 loaded.</summary>
    public static void Start()
    {
        // Reset must come first: it clears the asset list, so anything registered before it would
        // be lost. SceneBuilder is set before LoadScene(0) because LoadScene calls it to build the
        // scene.
        Engine.Reset();
        GameAssets.Register();
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadScene(0);
    }

    /// <summary>Reads commands, one a line, until the input ends or the game quits.</summary>
    public static void Run(TextReader input)
    {
        string line;
        // Stops when ReadLine gives null at the end of input, or once QuitRequested is set.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // A failing command prints its message and the loop goes on to the next line.
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("ERROR: " + e.Message); }
        }
    }

    public static void Execute(string line)
    {
        // Removing empty entries lets several spaces separate words. Blank lines and lines
        // starting with # do nothing.
        string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#")) return;
        // A missing argument is null, so the parse calls throw and Run reports the error.
        string arg = p.Length > 1 ? p[1] : null;
        switch (p[0])
        {
            // frames, wait and show return at once. Every other command falls through to one extra
            // frame, so Update sees the input before Frame clears it.
            case "frames": Frames(arg == null ? 1 : int.Parse(arg)); return;
            // Seconds are turned into frames at 50 a second: "wait 0.5" runs Math.Round(25) = 25
            // frames. InvariantCulture keeps the decimal point a dot on any machine.
            case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 50)); return;
            // The name must match a KeyCode member exactly, because Enum.Parse here is
            // case-sensitive.
            case "key": Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
            case "axis":
                // Takes two values, horizontal then vertical, for example "axis 1 0". A missing
                // second value throws IndexOutOfRangeException.
                Engine.SetAxis("Horizontal", float.Parse(arg, CultureInfo.InvariantCulture));
                Engine.SetAxis("Vertical", float.Parse(p[2], CultureInfo.InvariantCulture));
                break;
            case "mouse": Engine.MouseDown(); break;
            case "click": Click(Find(arg)); break;
            case "hover": Pointer(Find(arg), true); break;
            case "leave": Pointer(Find(arg), false); break;
            case "set": SetValue(Find(arg), p[2]); break;
            case "enter": Contact(Find(arg), Find(p[2]), "OnTriggerEnter2D"); break;
            case "exit": Contact(Find(arg), Find(p[2]), "OnTriggerExit2D"); break;
            // Sends the enter and stay collision messages in the same step, each to both objects.
            case "touch": Contact(Find(arg), Find(p[2]), "OnCollisionEnter2D", "OnCollisionStay2D"); break;
            case "show": Show(Find(arg).transform, ""); return;
            default: throw new ArgumentException("unknown command " + p[0]);
        }
        Frames(1);
    }

    public static void Frames(int n)
    {
        // Runs no frame when n is 0 or less, and stops early once quitting is requested.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>The active object of that name, or at that path ("Ghost/DetectionZone"), as the engine's Find takes one.</summary>
    public static GameObject Find(string name)
    {
        // At most two parts: "Ghost/DetectionZone/Eye" finds Ghost, then asks its transform for
        // "DetectionZone/Eye".
        string[] path = name.Split(new[] { '/' }, 2);
        GameObject go = GameObject.Find(path[0]);
        if (go != null && path.Length > 1) go = go.transform.Find(path[1])?.gameObject;
        // A name that is not found, or an object inactive in the hierarchy, throws, so the command
        // fails.
        return go != null && go.activeInHierarchy ? go : throw new ArgumentException("no active object " + name);
    }

    /// <summary>A switched-off canvas over an object hides it from the pointer.</summary>
    private static GameObject Shown(GameObject go)
    {
        // Walks from the object up to the root. A disabled Canvas on the object itself or on any
        // ancestor blocks the pointer.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) throw new ArgumentException(go.name + " is on a hidden canvas");
        return go;
    }

    private static void Click(GameObject go)
    {
        Shown(go);
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // A Button fires onClick only while it is interactable and enabled. Either way, the
            // object's other click handlers are not called.
            if (button.interactable && button.enabled) button.onClick.Invoke();
            return;
        }
        var data = new PointerEventData { pointerEnter = go, pointerClick = go };
        // Without a Button, every IPointerClickHandler on the object gets the click, with the
        // object as both the enter and the click target.
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
    }

    private static void Pointer(GameObject go, bool enter)
    {
        Shown(go);
        var data = new PointerEventData { pointerEnter = go };
        if (enter) foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        else foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
        // The mouse message is sent as well as the pointer handlers, so scripts that use either
        // form react.
        go.SendMessage(enter ? "OnMouseEnter" : "OnMouseExit");
    }

    private static void SetValue(GameObject go, string value)
    {
        // Checked in this order: slider, then dropdown, then toggle. The first one found takes the
        // value.
        if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(value);
        else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
        else throw new ArgumentException(go.name + " has no slider, dropdown or toggle");
    }

    /// <summary>A and B meet in the next frame; the physics step after it reports the contact (so a blade
    /// that a swing turned on is on), to enabled colliders on active objects only.</summary>
    private static void Contact(GameObject a, GameObject b, params string[] messages)
    {
        Frames(1);
        Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
        // If either collider is missing or inactive, the command ends after that frame without
        // sending anything.
        if (!ca || !cb || !ca.isActiveAndEnabled || !cb.isActiveAndEnabled) return;
        foreach (string message in messages)
        {
            if (message.Contains("Collision"))
            {
                // Collision messages carry a Collision2D around the other side's collider. Trigger
                // messages carry that collider itself.
                a.SendMessage(message, new Collision2D(cb));
                b.SendMessage(message, new Collision2D(ca));
            }
            else
            {
                a.SendMessage(message, cb);
                b.SendMessage(message, ca);
            }
        }
    }

    private static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        // Each level of depth adds two spaces. Objects that are switched off themselves are
        // marked, but are still listed.
        string line = indent + go.name + (go.activeSelf ? "" : " [inactive]");
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case TMP_Text text: line += $" text=\"{text.text}\" color={text.color}"; break;
                case Image img: line += $" image={img.sprite?.name} color={img.color} fill={img.fillAmount.ToString(CultureInfo.InvariantCulture)}"; break;
                case SpriteRenderer sr: line += $" sprite={sr.sprite?.name} color={sr.color} position={(Vector2)go.transform.position}"; break;
                case Slider s: line += $" slider={s.value.ToString(CultureInfo.InvariantCulture)}"; break;
                // The option text is added only when the index falls inside the options list.
                case Dropdown d: line += $" dropdown={d.value}" + (d.options.Count > d.value ? $" \"{d.options[d.value].text}\"" : ""); break;
                case Toggle tg: line += $" toggle={tg.isOn}"; break;
                case AudioSource a: line += $" volume={a.volume:0.###} pitch={a.pitch:0.###} stereoPan={a.panStereo:0.###} spatialBlend={a.spatialBlend:0.###}"; break;
                // Only a disabled canvas is reported. Enabled ones add nothing.
                case Canvas cv when !cv.enabled: line += " canvas(hidden)"; break;
                case Button b: line += b.interactable ? " button" : " button(disabled)"; break;
            }
        }
        Console.WriteLine(line);
        // Walks every child transform, inactive ones included.
        foreach (Transform child in t) Show(child, indent + "  ");
    }
}
