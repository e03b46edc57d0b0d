/*
 * Tests PlayMaker actions by creating each one through Host.NewAction, setting its fields, running
 * it and checking its outputs, the scene objects it changes, or the file it writes. Host.Run
 * enters the action's state and runs frames until the FSM stops, while RunOneFrame enters it and
 * advances exactly one 0.5 s frame, so every-frame actions can be checked after a known number of
 * steps. The tests share the console, screen, clipboard, desktop folder and Texture2D count, which
 * is why they run one at a time.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTests
{
    [Fact]
    public void ApplicationOpenUrl_HandsTheUrlToTheSystem()
    {
        ApplicationOpenUrl action = Host.NewAction<ApplicationOpenUrl>();
        action.url = "https://example.org/help";
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is redirected so the message the action prints can be read back, and the
        // finally block restores it even when the assertion fails.
        Console.SetOut(output);
        // IsRunning is false because the action finishes inside its entry.
        try { Assert.False(Host.Run(action).IsRunning); }
        finally { Console.SetOut(console); }
        Assert.Contains("Application.OpenURL: https://example.org/help", output.ToString());
    }

    [Fact]
    public void Color_Conversions_GivesHsvAndHex()
    {
        Color_Conversions action = Host.NewAction<Color_Conversions>();
        action.colore_input.Value = new Color(0.2f, 0.4f, 0.6f);
        Host.Run(action);
        // For (0.2, 0.4, 0.6) the maximum 0.6 is blue, the minimum is 0.2 and the spread is 0.4,
        // so hue = (4 + (0.2 - 0.4) / 0.4) / 6 = 3.5 / 6 = 7/12, S = 0.4 / 0.6 and V = 0.6.
        Assert.Equal(7f / 12f, action.colore_output_H.Value, 4);
        Assert.Equal(2f / 3f, action.colore_output_S.Value, 4);
        Assert.Equal(0.6f, action.colore_output_V.Value, 4);
        // Each channel times 255 gives 51, 102 and 153, which are 0x33, 0x66 and 0x99 without a
        // leading hash.
        Assert.Equal("336699", action.colore_output_HEX.Value);
    }

    /// <summary>
    /// Every value differs from the defaults, and alpha 0.25 is what the getter reports as
    /// intensity.
    /// </summary>
    static Image NewImage()
    {
        Image image = new GameObject("Light").AddComponent<Image>();
        image.color = new Color(1f, 0.5f, 0f, 0.25f);
        image.rectTransform.sizeDelta = new Vector2(64f, 32f);
        image.rectTransform.eulerAngles = new Vector3(0f, 0f, 45f);
        return image;
    }

    [Fact]
    public void Get_Material_Values_ReadsTheImage()
    {
        Image image = NewImage();
        Get_Material_Values action = Host.NewAction<Get_Material_Values>();
        action.SpriteLightGO.Value = image.gameObject;
        Host.Run(action);
        Assert.Equal(0.25f, action.intensity.Value);
        Assert.Equal(image.color, action.color.Value);
        Assert.Equal(new Vector2(64f, 32f), action.size.Value);
        Assert.Equal(new Vector3(0f, 0f, 45f), action.rotation.Value);
    }

    [Fact]
    public void Set_SpriteLight_Values_SetsEachValueOfTheImage()
    {
        Image image = NewImage();
        Sprite stencil = new Sprite { name = "Star" };
        // Each call builds a fresh action with the same inputs and changes only the operation, so
        // each assertion shows that only the chosen property changed.
        Set_SpriteLight_Values Run(Set_SpriteLight_Values.Operation operation)
        {
            Set_SpriteLight_Values action = Host.NewAction<Set_SpriteLight_Values>();
            action.SpriteLightGO.Value = image.gameObject;
            action.update_value = operation;
            action.intensity.Value = 0.75f;
            action.color_value_R.Value = 0.1f;
            action.color_value_G.Value = 0.2f;
            action.color_value_B.Value = 0.3f;
            action.size.Value = 128f;
            action.rotation.Value = 90f;
            action.stencyl = stencil;
            Host.Run(action);
            return action;
        }

        Run(Set_SpriteLight_Values.Operation.Intensity);
        // Intensity replaces only alpha, and the RGB 1, 0.5, 0 from NewImage stay.
        Assert.Equal(new Color(1f, 0.5f, 0f, 0.75f), image.color);
        Set_SpriteLight_Values colour = Run(Set_SpriteLight_Values.Operation.Color);
        // The alpha 0.75 left by the previous step survives, so these steps must run in this
        // order.
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.75f), image.color);
        Assert.Equal(image.color, colour.color.Value);
        Run(Set_SpriteLight_Values.Operation.Size);
        // The single size value is applied to both width and height.
        Assert.Equal(new Vector2(128f, 128f), image.rectTransform.sizeDelta);
        Run(Set_SpriteLight_Values.Operation.Rotation);
        Assert.Equal(new Vector3(0f, 0f, 90f), image.rectTransform.eulerAngles);
        Run(Set_SpriteLight_Values.Operation.Stencyl);
        Assert.Same(stencil, image.sprite);
    }

    [Fact]
    public void Set_Sliders_SetsSixSlidersWithinTheirRanges()
    {
        // New sliders keep the default 0 to 1 range, and only slider 2 is widened to 0 to 360 with
        // whole numbers.
        Slider[] sliders = Enumerable.Range(0, 6).Select(i => new GameObject("Slider" + i).AddComponent<Slider>()).ToArray();
        sliders[2].maxValue = 360f;
        sliders[2].wholeNumbers = true;
        Set_Sliders action = Host.NewAction<Set_Sliders>();
        (action.IntensityGO.Value, action.intensity.Value) = (sliders[0].gameObject, 1.5f);
        (action.SizeGO.Value, action.size.Value) = (sliders[1].gameObject, -2f);
        (action.RotationGO.Value, action.rotation.Value) = (sliders[2].gameObject, 45.6f);
        (action.ColorRGO.Value, action.color_R.Value) = (sliders[3].gameObject, 0.1f);
        (action.ColorGGO.Value, action.color_G.Value) = (sliders[4].gameObject, 0.2f);
        (action.ColorBGO.Value, action.color_B.Value) = (sliders[5].gameObject, 0.3f);
        Host.Run(action);
        // The Slider clamps 1.5 to 1 and -2 to 0, and whole numbers round 45.6 to 46.
        Assert.Equal(new[] { 1f, 0f, 46f, 0.1f, 0.2f, 0.3f }, sliders.Select(s => s.value));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Save_EXR_WritesTheCameraImageToTheDesktop(bool compression)
    {
        // DoNotVerify returns the path even when the folder is missing, and the next line creates
        // it.
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify);
        Directory.CreateDirectory(desktop);
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.targetTexture = new RenderTexture(5, 3, 24);
        // Blue above 1 checks that the file keeps values beyond the 0 to 1 range.
        camera.backgroundColor = new Color(0.25f, 0.5f, 2f, 1f);
        // One frame is rendered so the camera clears its 5 by 3 target to the background colour.
        PlayerLoop.RunFrame();
        Save_EXR action = Host.NewAction<Save_EXR>();
        action._cameraWithRendTexture = camera;
        action.filename = "test-" + compression + ".exr";
        action.compression = compression;
        // The Texture2D count is taken before the run so the next assertion shows the action
        // leaves no extra texture behind.
        int textures = Resources.FindObjectsOfTypeAll<Texture2D>().Length;
        Host.Run(action);
        Assert.Equal(textures, Resources.FindObjectsOfTypeAll<Texture2D>().Length);

        byte[] file = File.ReadAllBytes(Path.Combine(desktop, action.filename.Value));
        // 20000630 is the OpenEXR magic number, and the header attributes start at byte 8, after
        // the 4-byte version field.
        Assert.Equal(20000630, BitConverter.ToInt32(file, 0));
        int at = 8;
        // Name reads a zero-terminated ASCII string at the cursor and moves the cursor past the
        // zero.
        string Name() { int end = Array.IndexOf(file, (byte)0, at); string text = System.Text.Encoding.ASCII.GetString(file, at, end - at); at = end + 1; return text; }
        string name;
        byte compressionType = 255;
        int pixelType = 0;
        // Each attribute is a name, a type name, a 4-byte size and the value, and an empty name
        // ends the header.
        while ((name = Name()) != "")
        {
            Name();
            int size = BitConverter.ToInt32(file, at);
            // Compression is a one-byte value, where 0 means none and 3 means ZIP.
            if (name == "compression") compressionType = file[at + 4];
            // The channel list starts with the one-letter name "A" plus its zero, so the first
            // pixel type sits 6 bytes past the size: 1 is half and 2 is float.
            if (name == "channels") pixelType = BitConverter.ToInt32(file, at + 6);
            at += 4 + size;
        }
        Assert.Equal(compression ? 3 : 0, compressionType);
        Assert.Equal(compression ? 1 : 2, pixelType);

        // The first 64-bit offset-table entry after the header points at the first chunk.
        int chunk = (int)BitConverter.ToInt64(file, at);
        // A chunk starts with its first scanline's y, which is 0, and then the byte count of its
        // data.
        Assert.Equal(0, BitConverter.ToInt32(file, chunk));
        byte[] data = file.AsSpan(chunk + 8, BitConverter.ToInt32(file, chunk + 4)).ToArray();
        if (compression)
        {
            MemoryStream unpacked = new MemoryStream();
            new ZLibStream(new MemoryStream(data), CompressionMode.Decompress).CopyTo(unpacked);
            byte[] split = unpacked.ToArray();
            // This undoes the ZIP predictor, where each byte is the previous byte plus the stored
            // delta minus 128.
            for (int i = 1; i < split.Length; i++) split[i] = (byte)(split[i - 1] + split[i] - 128);
            data = new byte[split.Length];
            // The predictor output holds the even bytes in its first half and the odd bytes in its
            // second half; for 4 bytes, data 0 to 3 come from split 0, 2, 1, 3.
            for (int i = 0; i < split.Length; i++) data[i] = split[(i % 2 == 0 ? 0 : (split.Length + 1) / 2) + i / 2];
        }
        // One line holds A, B, G, R for the 5 pixels; R and B of the first pixel:
        float Channel(int index) => compression ? (float)BitConverter.ToHalf(data, index * 5 * 2) : BitConverter.ToSingle(data, index * 5 * 4);
        // Channels are stored alphabetically, so index 3 is R and index 1 is B, each holding 5
        // values. Both 0.25 and 2 are exact as halves.
        Assert.Equal(0.25f, Channel(3));
        Assert.Equal(2f, Channel(1));
    }

    [Fact]
    public void MAC_address_TakesTheFirstNonEmptyAddress()
    {
        // The expected value is the first interface with a non-empty physical address, or an empty
        // string when none has one.
        string expected = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(a => a != "") ?? "";
        MAC_address action = Host.NewAction<MAC_address>();
        Host.Run(action);
        Assert.Equal(expected, action.MACaddress.Value);
        // MACfull is a plain string holding the same address behind the "MACid:" prefix.
        Assert.Equal("MACid:" + expected, action.MACfull);
    }

    [Fact]
    public void Write_Clipboard_PutsTheTextOnTheClipboard()
    {
        Write_Clipboard action = Host.NewAction<Write_Clipboard>();
        action.text = "copied text";
        Host.Run(action);
        Assert.Equal("copied text", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void build_version_GivesTheBuildVersion()
    {
        build_version action = Host.NewAction<build_version>();
        Host.Run(action);
        Assert.Equal("1.0.0", action.ThisBuildVersion.Value);
    }

    [Fact]
    public void resolution_value_SetsTheScreen()
    {
        resolution_value action = Host.NewAction<resolution_value>();
        (action.width.Value, action.heigth.Value, action.fullscreen.Value) = (1280, 720, true);
        Host.Run(action);
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
    }

    /// <summary>Enters the state and runs one frame: OnEnter, then OnUpdate when the action runs every frame.</summary>
    static Fsm RunOneFrame(FsmStateAction action)
    {
        Fsm fsm = new GameObject("Owner").AddComponent<PlayMakerFSM>().Fsm;
        fsm.Enter(action);
        // The 0.5 s step becomes the deltaTime seen by the per-second actions.
        PlayerLoop.RunFrame(0.5f);
        return fsm;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Comparing the length of the difference allows for float rounding on all three axes at
        // once.
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void Vector3Invert_FlipsOnceOrEveryFrame()
    {
        Vector3Invert action = Host.NewAction<Vector3Invert>();
        action.vector3Variable.Value = new Vector3(1f, 2f, 3f);
        Assert.False(RunOneFrame(action).IsRunning);
        Assert.Equal(new Vector3(-1f, -2f, -3f), action.vector3Variable.Value);

        Vector3Invert everyFrame = Host.NewAction<Vector3Invert>();
        (everyFrame.vector3Variable.Value, everyFrame.everyFrame) = (new Vector3(1f, 2f, 3f), true);
        Assert.True(RunOneFrame(everyFrame).IsRunning);
        // With everyFrame set, the vector is inverted on entry and again in the frame, and two
        // flips restore it.
        Assert.Equal(new Vector3(1f, 2f, 3f), everyFrame.vector3Variable.Value);
    }

    [Fact]
    public void Vector3Multiply_CompoundsEveryFrame()
    {
        Vector3Multiply action = Host.NewAction<Vector3Multiply>();
        (action.vector3Variable.Value, action.multiplyBy.Value, action.everyFrame) = (new Vector3(1f, 0f, -1f), 2f, true);
        RunOneFrame(action);
        // It is doubled on entry and again in the frame, so it ends at (1, 0, -1) × 4.
        Assert.Equal(new Vector3(4f, 0f, -4f), action.vector3Variable.Value);
    }

    [Fact]
    public void Vector3Normalize_GivesUnitOrZero()
    {
        Vector3Normalize action = Host.NewAction<Vector3Normalize>();
        action.vector3Variable.Value = new Vector3(3f, 0f, 4f);
        RunOneFrame(action);
        AssertNear(new Vector3(0.6f, 0f, 0.8f), action.vector3Variable.Value);

        Vector3Normalize zero = Host.NewAction<Vector3Normalize>();
        (zero.vector3Variable.Value, zero.everyFrame) = (new Vector3(0f, 0f, 0f), true);
        RunOneFrame(zero);
        // A zero vector stays zero through both steps instead of becoming NaN.
        Assert.Equal(new Vector3(0f, 0f, 0f), zero.vector3Variable.Value);
    }

    [Fact]
    public void Vector3PerSecond_ScalesByDeltaTimeEveryFrame()
    {
        Vector3PerSecond action = Host.NewAction<Vector3PerSecond>();
        (action.vector3Variable.Value, action.everyFrame) = (new Vector3(8f, 4f, 0f), true);
        Fsm fsm = new GameObject("Owner").AddComponent<PlayMakerFSM>().Fsm;
        // This first frame makes deltaTime 0.5 during OnEnter, before the 0.25 frame that follows.
        PlayerLoop.RunFrame(0.5f);
        fsm.Enter(action);
        PlayerLoop.RunFrame(0.25f);
        // (8, 4, 0) × 0.5 = (4, 2, 0), then × 0.25 = (1, 0.5, 0).
        Assert.Equal(new Vector3(1f, 0.5f, 0f), action.vector3Variable.Value);
    }

    [Fact]
    public void Vector3RotateTowards_TurnsByTheSpeedEachFrame()
    {
        Vector3RotateTowards action = Host.NewAction<Vector3RotateTowards>();
        action.currentDirection.Value = new Vector3(2f, 0f, 0f);
        action.targetDirection.Value = new Vector3(0f, 3f, 0f);
        action.rotateSpeed.Value = 90f;
        action.maxMagnitude.Value = 0.25f;
        Fsm fsm = RunOneFrame(action);
        float turn = (float)(Math.PI / 4);
        // After entry and one 0.5 s frame, the direction has turned 90 × 0.5 = 45 degrees and its
        // length has grown by 0.25, from 2 to 2.25.
        AssertNear(new Vector3(2.25f * (float)Math.Cos(turn), 2.25f * (float)Math.Sin(turn), 0f), action.currentDirection.Value);
        Assert.True(fsm.IsRunning);
        PlayerLoop.RunFrame(0.5f);
        PlayerLoop.RunFrame(0.5f);
        // The next frame reaches the target's 90 degrees and stays there. The length rises by 0.25
        // in each frame to 2.75, still short of the target's 3.
        AssertNear(new Vector3(0f, 2.75f, 0f), action.currentDirection.Value);
    }
}
