// Plays Unity's and PlayMaker's part for the scripts in src/, and no more: it builds a scene with the
// account scripts, an Image, six Sliders, a camera and every menu, then reads one command a line from
// standard input until the input ends:
//   <Action> field=value …        runs that action in a PlayMaker state on "Login" (frames=N for actions
//                                  that run every frame)
//   <Menu>.<method> field=text …  fills the menu's InputFields and calls the method, as its button would
//   <Object>.<member>=value       sets a member of a scene object's component, as Unity's inspector does
// Values: text, numbers, true/false, enum names, r,g,b,a colours, x,y,z vectors, or a scene object's name.
// The first argument, if any, is the game server's URL (global.serverURL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every command works on the three static members below, so an object that BuildScene makes can be
/// reached by its name for the rest of the run.
/// </summary>
static class Program
{
    /// <summary>
    /// The keys are the names given to Object, including "Menu.field" for each InputField; a later
    /// object with the same name replaces the earlier entry.
    /// </summary>
    static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();
    /// <summary>
    /// Sprites are not scene objects, so Parse looks up Sprite values in this separate table.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// This is set once by BuildScene, and RunAction enters every action into this same FSM, so
    /// LastEvent and IsRunning always describe the latest action.
    /// </summary>
    static Fsm fsm;

    static void Main(string[] args)
    {
        // serverURL is set before the scene is built, so every URL property of global that is
        // built on it uses the argument.
        if (args.Length > 0)
            global.serverURL = args[0];
        // Save_EXR writes to the desktop, which a desktop machine has.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify));
        BuildScene();
        PlayerLoop.RunUntil(() => !PlayerLoop.Waiting);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines that begin with # are skipped and are not echoed.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                // The order of these checks matters: a word holding '=' is an assignment even when
                // it also holds a '.', so "Size.x=3" goes to SetMember, "Menu.m" goes to CallMenu
                // and a bare name goes to RunAction.
                if (words[0].Contains('='))
                    SetMember(words[0]);
                else if (words[0].Contains('.'))
                    CallMenu(words);
                else
                    RunAction(words);
            }
            catch (Exception e)
            {
                // A failing command, such as an unknown scene name or a number that will not
                // parse, prints its message, and the loop goes on with the next line.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static GameObject Object(string name)
    {
        return scene[name] = new GameObject(name);
    }

    /// <summary>A menu on its own object, with an object of its own for each of its InputFields.</summary>
    static T Menu<T>(string name) where T : MonoBehaviour, new()
    {
        T menu = Object(name).AddComponent<T>();
        // Only public fields of type InputField get an object; a field f of "LoginMenu" becomes
        // the object "LoginMenu.f".
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(InputField)))
            field.SetValue(menu, Object(name + "." + field.Name).AddComponent<InputField>());
        return menu;
    }

    static void BuildScene()
    {
        // The account scripts and the FSM share one object, so loginMenu's GetComponent finds the
        // variable script, and the FSM's owner is "Login".
        GameObject login = Object("Login");
        loginMenu loginScript = login.AddComponent<loginMenu>();
        login.AddComponent<inLogin_playmakerVariable>();
        login.AddComponent<inLogin_playmakerCourseVariable>();
        login.AddComponent<inLogin_playmakerSystemVariable>();
        fsm = login.AddComponent<PlayMakerFSM>().Fsm;

        Object("Image").AddComponent<Image>();
        sprites["Sprite"] = new Sprite { name = "Sprite" };
        foreach (string name in new[] { "Intensity", "Size", "Rotation", "ColorR", "ColorG", "ColorB" })
            Object(name).AddComponent<Slider>();
        // Size gets a maximum of 512 in whole numbers and Rotation a maximum of 360; the other
        // sliders keep their defaults.
        scene["Size"].GetComponent<Slider>().maxValue = 512f;
        scene["Size"].GetComponent<Slider>().wholeNumbers = true;
        scene["Rotation"].GetComponent<Slider>().maxValue = 360f;
        Object("Camera").AddComponent<Camera>().targetTexture = new RenderTexture(64, 64, 24);

        Menu<uGUI_registerController>("RegisterMenu").loginScript = loginScript;
        uGUI_loginController loginController = Menu<uGUI_loginController>("LoginMenu");
        loginController.loginScript = loginScript;
        // The login menu holds the forgot menu's transform, and the forgot menu's object starts
        // inactive.
        loginController.forgotMenu = Menu<uGUI_sendRecoveryCodeClick>("ForgotMenu").transform;
        scene["ForgotMenu"].SetActive(false);
        Menu<UGUI_checkRecoveryCodeMenu>("CheckCodeMenu");
        Menu<UGUI_changePasswordMenu>("ChangePasswordMenu");
        Menu<UGUI_ingameChangePasswordMenu>("IngameChangePasswordMenu");
        Menu<UGUI_SetMoneyMenu>("SetMoneyMenu");
        Menu<UGUI_getOnlineMoneyMenu>("GetMoneyMenu");
        // CallMenu prints every scene object that has a Text, so these two labels show what the
        // two display scripts write.
        Object("NameLabel").AddComponent<Text>();
        scene["NameLabel"].AddComponent<uGUI_showNameMenu>();
        Object("MoneyLabel").AddComponent<Text>();
        scene["MoneyLabel"].AddComponent<UGUI_showMoneyMenu>();
    }

    static void RunAction(string[] words)
    {
        // The action class is found by name in HutongGames.PlayMaker.Actions, in the assembly that
        // holds loginMenu.
        Type type = typeof(loginMenu).Assembly.GetType("HutongGames.PlayMaker.Actions." + words[0]);
        if (type == null)
            throw new ArgumentException("no action " + words[0]);
        // NewAction fills the empty variables and events first, so each field=value of the command
        // then overrides a default.
        FsmStateAction action = Fsm.NewAction(type);
        int frames = 0;
        foreach (string[] pair in words.Skip(1).Select(w => w.Split('=', 2)))
        {
            // "frames" is not a member of the action; it only sets how long the loop runs.
            if (pair[0] == "frames")
                frames = int.Parse(pair[1]);
            else
                Set(action, pair[0], pair[1]);
        }
        fsm.Enter(action);
        int frame = 0;
        // With frames=N, the predicate is false for frame 0 to N-1 and true on its next call;
        // without frames, the loop stops once the action finishes or sends an event.
        PlayerLoop.RunUntil(() => frames > 0 ? frame++ >= frames : !fsm.IsRunning);

        foreach (FieldInfo field in type.GetFields())
            Console.WriteLine("  " + field.Name + " = " + Show(field.GetValue(action)));
        // An event name is shown first; an action that has neither finished nor sent an event can
        // only be stopped here by frames=N.
        Console.WriteLine("  event: " + (fsm.LastEvent?.Name ?? (action.Finished ? "(finished)" : "(none, still running)")));
        // Each GameObject variable that holds a value, and each Component field, has its whole
        // object described.
        foreach (object value in type.GetFields().Select(f => f.GetValue(action)))
        {
            if (value is FsmGameObject gameObject && gameObject.Value != null)
                Describe(gameObject.Value);
            else if (value is Component component)
                Describe(component.gameObject);
        }
    }

    static void CallMenu(string[] words)
    {
        string[] names = words[0].Split('.', 2);
        // The call goes to the first component that has a parameterless method of that name; each
        // field named in the command must be an InputField of that component.
        Component menu = scene[names[0]].GetComponents<Component>().First(c => Method(c, names[1]) != null);
        foreach (string[] pair in words.Skip(1).Select(w => w.Split('=', 2)))
            ((InputField)menu.GetType().GetField(pair[0]).GetValue(menu)).text = pair[1];
        Method(menu, names[1]).Invoke(menu, null);
        // The loop runs until it stops waiting, then one more frame runs before the globals and
        // the labels are printed.
        PlayerLoop.RunUntil(() => !PlayerLoop.Waiting);
        PlayerLoop.RunFrame();
        // GetFields lists only the fields, so global's URL properties are not printed.
        foreach (FieldInfo field in typeof(global).GetFields())
            Console.WriteLine("  global." + field.Name + " = " + Show(field.GetValue(null)));
        foreach (KeyValuePair<string, GameObject> entry in scene.Where(e => e.Value.GetComponent<Text>() != null))
            Console.WriteLine("  " + entry.Key + ": " + entry.Value.GetComponent<Text>().text);
    }

    static MethodInfo Method(Component component, string name)
    {
        // Public and non-public instance methods match only if they take no parameters, so a
        // command cannot call a method that takes arguments.
        return component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
    }

    static void SetMember(string word)
    {
        string[] assignment = word.Split('=', 2), names = assignment[0].Split('.', 2);
        Component component = scene[names[0]].GetComponents<Component>().First(c => Member(c.GetType(), names[1]) != null);
        Set(component, names[1], assignment[1]);
        // One frame runs after the change, then every component of the object is printed.
        PlayerLoop.RunFrame();
        Describe(scene[names[0]]);
    }

    static MemberInfo Member(Type type, string name)
    {
        // A public field is tried before a public property, so a field of the same name takes
        // precedence.
        return (MemberInfo)type.GetField(name) ?? type.GetProperty(name);
    }

    /// <summary>Sets a field or property from text; a PlayMaker variable gets the text as its Value.</summary>
    static void Set(object target, string name, string text)
    {
        MemberInfo member = Member(target.GetType(), name) ?? throw new ArgumentException("no member " + name);
        Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        // A type in the PlayMaker namespace is treated as a variable: an FsmInt set to "5" is
        // replaced by a new FsmInt whose Value is 5.
        PropertyInfo variable = type.Namespace == typeof(Fsm).Namespace ? type.GetProperty("Value") : null;
        object value = variable == null ? Parse(type, text) : Activator.CreateInstance(type);
        variable?.SetValue(value, Parse(variable.PropertyType, text));
        if (member is FieldInfo field)
            field.SetValue(target, value);
        else
            ((PropertyInfo)member).SetValue(target, value);
    }

    static object Parse(Type type, string text)
    {
        if (type == typeof(string))
            return text;
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(bool))
            return bool.Parse(text);
        if (type == typeof(GameObject))
            return scene[text];
        if (type == typeof(Sprite))
            return sprites[text];
        // A component is the first one of the wanted type on the object of that name.
        if (typeof(Component).IsAssignableFrom(type))
            return scene[text].GetComponents<Component>().First(type.IsInstanceOfType);
        // The remaining types are read as comma-separated numbers in the invariant culture:
        // "1,0,0" gives a Color with alpha 1, and extra numbers are ignored.
        float[] n = text.Split(',').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        if (type == typeof(Color))
            return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
        if (type == typeof(Vector2))
            return new Vector2(n[0], n[1]);
        if (type == typeof(Vector3))
            return new Vector3(n[0], n[1], n[2]);
        // Other types take the first number; an int given "3.7" becomes 4.
        return Convert.ChangeType(n[0], type, CultureInfo.InvariantCulture);
    }

    static string Show(object value)
    {
        // Unity objects are shown by name, or by type name if the name is null.
        if (value is UnityEngine.Object named)
            return named.name ?? named.GetType().Name;
        if (value is FsmEvent fsmEvent)
            return fsmEvent.Name;
        // PlayMaker variables are shown through their Value, so an FsmGameObject shows the name of
        // its GameObject.
        PropertyInfo variable = value?.GetType().GetProperty("Value");
        if (variable != null && value.GetType().Namespace == typeof(Fsm).Namespace)
            return Show(variable.GetValue(value));
        return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null";
    }

    /// <summary>Prints what each component of the object holds, as Unity's inspector shows it.</summary>
    static void Describe(GameObject gameObject)
    {
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            // Members declared on MonoBehaviour, or on any type it derives from, are left out, and
            // so is rectTransform.
            IEnumerable<MemberInfo> members = component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && !m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)) && m.Name != "rectTransform");
            Console.WriteLine("  " + gameObject.name + " " + component.GetType().Name + ": " + string.Join(", ", members.Select(m =>
                m.Name + "=" + Show(m is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)m).GetValue(component)))));
        }
    }
}
