/*
 * Carries out one typed line on the frame loop by turning it into what the UI would get from a
 * player: NGUI notifications sent to a found object, direct writes to inputs and popups, and key
 * states set through Input.SetKey. Path finds targets with a depth-first search over active
 * objects under UI Root and then BallRoot, matching on the end of the path. A press or drag first
 * moves UICamera's last world and touch positions through Touch, so a handler that reads them sees
 * the point being pressed. Show walks the same trees and reports each active widget's state and
 * each active ball directly under BallRoot.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns typed lines into what a player's touches and keys would send. "wait" is the caller's
/// (it lets the frames run); every other line runs here, on the frame loop.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        // Splits into at most three parts: the verb, one target and everything after it, so "type
        // Panel/Input hello world" keeps "hello world", space included, as rest.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string arg = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "click":
                UICamera.Notify(Path(arg), "OnClick", null);
                return "";
            case "type":
                // Writing value does not run Submit; a separate "submit" line on the same path is
                // needed for that.
                Path(arg).GetComponent<UIInput>().value = rest;
                return "";
            case "submit":
                Path(arg).GetComponent<UIInput>().Submit();
                return "";
            case "pick":
                Path(arg).GetComponent<UIPopupList>().value = rest;
                return "";
            case "press":
                // Touch runs before the notification so that the OnPress handler finds UICamera's
                // positions at this object; Path searches once for each call.
                Touch(Path(arg).transform.position);
                UICamera.Notify(Path(arg), "OnPress", true);
                return "";
            case "drag":
                string[] delta = rest.Split(' ');
                // The delta is in screen pixels and moves the world point by pixels times the UI
                // scale: "10 -5" at scale 0.002 adds (0.02, -0.01) to the previous
                // lastWorldPosition, so chained drags add up while OnDrag gets (10, -5). With
                // fewer than two numbers this throws, and Program prints the message.
                Touch(UICamera.lastWorldPosition + new Vector3(Number(delta[0]), Number(delta[1])) * UiScale());
                UICamera.Notify(Path(arg), "OnDrag", new Vector2(Number(delta[0]), Number(delta[1])));
                return "";
            case "release":
                UICamera.Notify(Path(arg), "OnPress", false);
                return "";
            case "key":
                // Down and then up inside one Run call, with no frame between them, unlike hold
                // and up, which a wait line can separate.
                Input.SetKey(Key(arg), true);
                Input.SetKey(Key(arg), false);
                return "";
            case "hold":
                Input.SetKey(Key(arg), true);
                return "";
            case "up":
                Input.SetKey(Key(arg), false);
                return "";
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return "";
        }
        // An unknown verb is reported as output rather than thrown.
        return "unknown command: " + words[0];
    }

    // A touch at this world point: the point and its screen position, as NGUI's UICamera keeps them.
    static void Touch(Vector3 world)
    {
        UICamera.lastWorldPosition = world;
        // Inverts UiScale around the screen centre: on an 800x600 screen at scale 0.002, world
        // (0.5, 0.2) becomes (400 + 250, 300 + 100) = (650, 400).
        UICamera.lastTouchPosition = new Vector2(Screen.width / 2f + world.x / UiScale(), Screen.height / 2f + world.y / UiScale());
    }

    // World units per screen pixel: the UI Root's scale.
    static float UiScale()
    {
        // Looked up by name on every call; if UI Root is missing, Find returns null and this
        // throws.
        return GameObject.Find("UI Root").transform.lossyScale.y;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static KeyCode Key(string name)
    {
        // Ignores case, so "space" and "Space" both work; Enum.Parse also accepts a numeric
        // string.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static string Name(Transform t)
    {
        // Stripping "(Clone)" lets instantiated copies match the same path as the object they were
        // made from.
        return t.name.Replace("(Clone)", "");
    }

    /// <summary>
    /// The first active object under UI Root or BallRoot whose path ends with the given one
    /// ("PATH#n": the n-th, for rows cloned under one name).
    /// </summary>
    public static GameObject Path(string path)
    {
        // "Grid/Row#3" becomes path "Grid/Row" with skip 2, so two matches are passed over and the
        // third is returned; "#0" and "#1" both give the first. A '#' at index 0 or a suffix that
        // is not a number stays in the path, and the failed TryParse leaves skip at 0.
        int hash = path.LastIndexOf('#'), skip = 0;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out skip))
            path = path.Substring(0, hash);
        skip = Math.Max(skip - 1, 0);
        // UI Root is searched first, and skip is shared by ref, so matches passed over under UI
        // Root count toward n before BallRoot is searched.
        foreach (string root in new[] { "UI Root", "BallRoot" })
        {
            // GameObject.Find returns null for a root that is missing or inactive, and Search then
            // throws on it.
            GameObject found = Search(GameObject.Find(root).transform, "", path, ref skip);
            if (found != null)
                return found;
        }
        throw new ArgumentException("no active object at " + path);
    }

    static GameObject Search(Transform t, string prefix, string path, ref int skip)
    {
        foreach (Transform child in t)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!child.gameObject.activeInHierarchy)
                continue;
            string full = prefix + Name(child);
            // A match must be the whole relative path or end at a "/" boundary, so "Row" matches
            // "Grid/Row" but not "MyRow". Thanks to &&, skip counts down only on a match. A parent
            // is checked before its children.
            if ((full == path || full.EndsWith("/" + path)) && skip-- == 0)
                return child.gameObject;
            GameObject found = Search(child, full + "/", path, ref skip);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Every active widget under UI Root with its text, sprite or value, and the balls under BallRoot.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        Describe(GameObject.Find("UI Root").transform, "", screen);
        // Only the direct children of BallRoot are listed; deeper objects are not.
        foreach (Transform ball in GameObject.Find("BallRoot").transform)
        {
            if (ball.gameObject.activeInHierarchy)
                screen.AppendLine("ball " + Name(ball) + " at " + ball.localPosition.x.ToString("0.#") + "," + ball.localPosition.y.ToString("0.#") + " scale " + ball.localScale.x.ToString("0.##") + Looks(ball));
        }
        return screen.ToString();
    }

    // A ball's own material (icon or food skin) and its shop effect, "hidden" while the effect does not draw.
    static string Looks(Transform ball)
    {
        Material m = ball.GetComponent<MeshRenderer>()?.sharedMaterial;
        string looks = m != null && !string.IsNullOrEmpty(m.name) ? " material " + m.name : "";
        TargetEffectScale fx = ball.GetComponentInChildren<TargetEffectScale>();
        // Looks only at the first entry of the effect's Children.
        MeshRenderer quad = fx != null ? fx.Children[0].GetComponent<MeshRenderer>() : null;
        if (quad != null && quad.sharedMaterial != null)
            looks += " effect " + quad.sharedMaterial.name + (quad.enabled ? "" : " hidden");
        return looks;
    }

    static void Describe(Transform t, string prefix, StringBuilder screen)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeInHierarchy)
                continue;
            string path = prefix + Name(child);
            string state = State(child.gameObject);
            UIWidget widget = child.GetComponent<UIWidget>();
            // The alpha is added only to objects that already report a state, and only when it is
            // below 1.
            if (state != null && widget != null && widget.alpha < 1f)
                state += " alpha " + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture);
            if (state != null)
                screen.AppendLine(path + ": " + state);
            Describe(child, path + "/", screen);
        }
    }

    /// <summary>
    /// The first matching component wins. Inputs, popups, toggles and sliders are reported even
    /// when their widget is disabled, because they are checked before the enabled test; any other
    /// disabled widget is left out. An object with both a UILabel and a UISprite reports as a
    /// label.
    /// </summary>
    static string State(GameObject go)
    {
        UIInput input = go.GetComponent<UIInput>();
        if (input != null)
            return "input \"" + input.value + "\"";
        UIPopupList popup = go.GetComponent<UIPopupList>();
        if (popup != null)
            return "popup \"" + popup.value + "\" of [" + string.Join(" | ", popup.items) + "]";
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null)
            return "toggle " + (toggle.value ? "on" : "off");
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
            return "slider " + slider.value.ToString("0.##");
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null && !widget.enabled)
            return null;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
            return "label \"" + label.text + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
            return "sprite " + sprite.spriteName;
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null)
            return "texture " + (texture.mainTexture == null ? "none" : !string.IsNullOrEmpty(texture.mainTexture.name) ? texture.mainTexture.name : texture.mainTexture.width + "x" + texture.mainTexture.height);
        return null;
    }
}
