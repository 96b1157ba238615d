// The start (stands in for Unity's player with the game's scene and prefabs): see README.md.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's typed commands (DESIGN.md section 5): NGUI's touch events, keys, sliders and toggles, event delegates,
/// frames, and what the screen shows. Usable without a console: output goes to the writer given.
/// </summary>
public static class Commands
{
    /// <summary>One frame of real time, as the host runs it.</summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Runs one command line; blank lines and lines starting with # do nothing. Only wait runs frames.</summary>
    public static void Run(string Line, TextWriter Out)
    {
        string[] W = Line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (W.Length == 0 || W[0].StartsWith("#")) return;
        try
        {
            switch (W[0])
            {
                case "click":
                    Touch(Out, W[1], "OnClick", null);
                    break;
                case "press": Touch(Out, W[1], "OnPress", W[2] == "down"); break;
                case "drag": Touch(Out, W[1], "OnDrag", new Vector2(Number(W[2]), Number(W[3]))); break;
                case "dragover":
                case "dragout":
                    GameObject Source = Find(Out, W[2]);
                    if (Source != null) Touch(Out, W[1], W[0] == "dragover" ? "OnDragOver" : "OnDragOut", Source);
                    break;
                case "dragend": Touch(Out, W[1], "OnDragEnd", null); break;
                case "key":
                    KeyCode Key = (KeyCode)Enum.Parse(typeof(KeyCode), W[1], true);
                    if (W[2] == "down") Engine.PressKey(Key); else Engine.ReleaseKey(Key);
                    break;
                case "set": Set(Out, W[1], W[2]); break;
                case "call": Call(Out, W[1], W[2]); break;
                case "wait": Wait(Number(W[1])); break;
                case "show": Show(Out); break;
                case "inspect": Inspect(Out, W[1]); break;
                default: Out.WriteLine("unknown command " + W[0]); break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            Out.WriteLine("missing argument: " + Line.Trim());
        }
        catch (Exception E) when (E is FormatException || E is ArgumentException)
        {
            Out.WriteLine("bad argument: " + Line.Trim());
        }
    }

    /// <summary>Runs frames of 1/60 s real time for that many seconds; stops early when Quit was asked.</summary>
    public static void Wait(float Seconds)
    {
        int Frames = (int)Math.Round(Seconds / FrameTime);
        for (int i = 0; i < Frames && !Engine.QuitRequested; i++) Engine.RunFrame(FrameTime);
    }

    static float Number(string Text)
    {
        return float.Parse(Text, CultureInfo.InvariantCulture);
    }

    static GameObject Find(TextWriter Out, string Name)
    {
        GameObject Go = GameObject.Find(Name);
        if (Go == null) Out.WriteLine("no active object " + Name);
        return Go;
    }

    /// <summary>Sends an NGUI touch event; NGUI only touches an object whose collider is enabled.</summary>
    static void Touch(TextWriter Out, string Name, string Message, object Arg)
    {
        GameObject Go = Find(Out, Name);
        if (Go == null) return;
        Collider2D Area = Go.GetComponent<Collider2D>();
        if (Area == null || !Area.enabled) Out.WriteLine(Name + " takes no touches");
        else Go.SendMessage(Message, Arg);
    }

    /// <summary>Moves a slider or scroll bar (0..1) or sets a toggle (true|false); their onChange runs.</summary>
    static void Set(TextWriter Out, string Name, string Value)
    {
        GameObject Go = Find(Out, Name);
        if (Go == null) return;
        UIProgressBar Bar = Go.GetComponent<UIProgressBar>();
        UIToggle Toggle = Go.GetComponent<UIToggle>();
        if (Bar != null) Bar.value = Number(Value);
        else if (Toggle != null) Toggle.value = bool.Parse(Value);
        else Out.WriteLine(Name + " has no slider or toggle");
    }

    /// <summary>Calls a public method without arguments on the object's scripts, as an NGUI event delegate would.</summary>
    static void Call(TextWriter Out, string Name, string Method)
    {
        GameObject Go = Find(Out, Name);
        if (Go == null) return;
        bool Public = false;
        foreach (MonoBehaviour Script in Go.GetComponentsInChildren<MonoBehaviour>())
            Public |= Script.gameObject == Go && Script.GetType().GetMethod(Method, Type.EmptyTypes) != null;
        if (Public) Go.SendMessage(Method);
        else Out.WriteLine(Name + " has no public method " + Method);
    }

    /// <summary>The screen, its open overlays, then every active label.</summary>
    static void Show(TextWriter Out)
    {
        // SetScreen hides the other screens: the active panels besides the screen are its open overlays.
        ScreenManager Screens = ScreenManager.Instance;
        string Screen = "screen: " + Screens.CurrentScreen;
        for (int i = 0; i < Screens.ScreenPanels.Length; i++)
            if (Screens.ScreenPanels[i].activeSelf && i != (int)Screens.CurrentScreen) Screen += " + " + (ScreenManager.Screens)i;
        Out.WriteLine(Screen);
        foreach (UILabel Label in Scene.Root.GetComponentsInChildren<UILabel>())
            if (Label.enabled) Out.WriteLine("label " + Label.name + ": " + Format(Label.text));
    }

    /// <summary>The object's pose, then each public field and property of each of its components.</summary>
    static void Inspect(TextWriter Out, string Name)
    {
        GameObject Go = Find(Out, Name);
        if (Go == null) return;
        Out.WriteLine(Name + " position " + Format(Go.transform.position) + " rotation " + Format(Go.transform.eulerAngles));
        foreach (Component C in Go.GetComponentsInChildren<Component>())
        {
            if (C.gameObject != Go || C is Transform) continue;
            Type T = C.GetType();
            foreach (MemberInfo M in T.GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                FieldInfo F = M as FieldInfo;
                PropertyInfo P = M as PropertyInfo;
                if ((F == null && (P == null || !P.CanRead || P.GetIndexParameters().Length > 0))
                    || M.DeclaringType == typeof(UnityEngine.Object) || M.DeclaringType == typeof(Component) || M.DeclaringType == typeof(MonoBehaviour))
                    continue;
                string Value;
                try { Value = Format(F != null ? F.GetValue(C) : P.GetValue(C)); }
                catch (Exception E) { Value = "(" + (E.InnerException ?? E).GetType().Name + ")"; }
                Out.WriteLine("  " + T.Name + "." + M.Name + " = " + Value);
            }
        }
    }

    /// <summary>A value as one line: numbers and vectors with two decimals, objects by name, lists in brackets.</summary>
    static string Format(object Value)
    {
        switch (Value)
        {
            case null: return "null";
            case string S: return S.Replace("\n", "\\n");
            case float F: return F.ToString("F2", CultureInfo.InvariantCulture);
            case double D: return D.ToString("F2", CultureInfo.InvariantCulture);
            case Vector2 V: return "(" + Format(V.x) + ", " + Format(V.y) + ")";
            case Vector3 V: return "(" + Format(V.x) + ", " + Format(V.y) + ", " + Format(V.z) + ")";
            case Quaternion Q: return Format(Q.eulerAngles);
            case Color C: return "(" + Format(C.r) + ", " + Format(C.g) + ", " + Format(C.b) + ", " + Format(C.a) + ")";
            case UnityEngine.Object O: return O == null ? "null" : O.name;
            case IEnumerable List:
                string Items = "";
                foreach (object Item in List) Items += (Items.Length > 0 ? ", " : "") + Format(Item);
                return "[" + Items + "]";
            default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }
}
