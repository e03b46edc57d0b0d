// Stand-in for Unity's platform calls (UnityEngine): opening a URL, the screen resolution and the
// clipboard go nowhere here. Each prints a line and keeps what it was handed where a caller reads it
// (Screen.width/height/fullScreen, GUIUtility.systemCopyBuffer). Application.version is the Version that
// the build of the game's scripts (Assembly-CSharp) sets, as Unity's player settings do.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get { return Assembly.Load("Assembly-CSharp").GetName().Version.ToString(3); } }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            Console.WriteLine("Screen.SetResolution: " + width + "x" + height + (fullscreen ? " full screen" : " windowed"));
        }
    }

    public static class GUIUtility
    {
        static string copyBuffer = string.Empty;

        public static string systemCopyBuffer
        {
            get { return copyBuffer; }
            set { copyBuffer = value; Console.WriteLine("GUIUtility.systemCopyBuffer: " + value); }
        }
    }

    public class TextEditor
    {
        public string text = string.Empty;
        string selection = string.Empty;

        public void SelectAll() { selection = text; }

        public void Copy() { GUIUtility.systemCopyBuffer = selection; }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>Only here so that the namespace exists; the project's scripts call none of it.</summary>
    public static class Profiler { }
}
