// Stand-in for the Unity Recorder (namespaces UnityEngine.Recorder and UnityEngine.Recorder.Input): a recording
// session that drives one recorder frame by frame, the recorder base with its settings and inputs (made from the
// settings' input settings), the image settings (format, output folder, file name pattern) and the image inputs
// (screen capture, render texture). Nothing in the game starts a recording; src/UnityEngine/Recorder builds on this.
// Also ImageConversion.EncodeToEXR, which (as EncodeToJPG here) gives the PNG encoding.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Recorder.Input;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static byte[] EncodeToEXR(this Texture2D tex) => tex.EncodeToPNG();
    }
}

namespace UnityEngine.Recorder
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RecorderAttribute : Attribute
    {
        public readonly Type settings;
        public readonly string category, displayName;
        public RecorderAttribute(Type settingsType, string category, string displayName)
        {
            settings = settingsType;
            this.category = category;
            this.displayName = displayName;
        }
    }

    public static class UnityHelpers
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }

    public enum PNGRecordeOutputFormat { PNG, JPEG, EXR }

    /// <summary>A folder, relative to the project folder unless rooted.</summary>
    [Serializable]
    public class OutputPath
    {
        public string m_Path = "Recordings";
        public string GetFullPath() => Path.IsPathRooted(m_Path) ? m_Path : Path.Combine(Path.GetDirectoryName(Application.dataPath), m_Path);
        public void CreateDirectory() => Directory.CreateDirectory(GetFullPath());
    }

    /// <summary>A file name pattern: &lt;Frame&gt; and &lt;Resolution&gt; are replaced.</summary>
    [Serializable]
    public class FileNameGenerator
    {
        public string m_Pattern = "image_<Frame>";
        public string BuildFileName(RecordingSession session, int frame, int width, int height, string extension)
            => m_Pattern.Replace("<Frame>", frame.ToString("0000")).Replace("<Resolution>", width + "x" + height) + "." + extension;
    }

    public abstract class RecorderSettings : ScriptableObject
    {
        public List<RecorderInputSetting> inputsSettings = new List<RecorderInputSetting>();
    }

    public class ImageRecorderSettings : RecorderSettings
    {
        public PNGRecordeOutputFormat m_OutputFormat = PNGRecordeOutputFormat.PNG;
        public OutputPath m_DestinationPath = new OutputPath();
        public FileNameGenerator m_BaseFileName = new FileNameGenerator();
    }

    public abstract class RecorderInputSetting
    {
        public abstract Type inputType { get; }
        public abstract bool ValidityCheck(List<string> errors);
    }

    public abstract class RecorderInput
    {
        public RecorderInputSetting settings;
        public virtual void NewFrameReady(RecordingSession session) { }
    }

    public abstract class RecorderBase : ScriptableObject
    {
        public List<RecorderInput> m_Inputs = new List<RecorderInput>();
        public int recordedFramesCount;
        public bool recording;
        public abstract RecorderSettings settings { get; }

        /// <summary>Makes the inputs from the settings; false if already recording or the settings are not valid.</summary>
        public virtual bool BeginRecording(RecordingSession session)
        {
            if (recording) return false;
            var errors = new List<string>();
            foreach (var s in settings.inputsSettings)
                if (!s.ValidityCheck(errors)) { Debug.LogError("Recorder: " + string.Join("; ", errors)); return false; }
            m_Inputs.Clear();
            foreach (var s in settings.inputsSettings)
            {
                var input = (RecorderInput)Activator.CreateInstance(s.inputType);
                input.settings = s;
                m_Inputs.Add(input);
            }
            recordedFramesCount = 0;
            return recording = true;
        }

        public abstract void RecordFrame(RecordingSession session);
        public virtual void EndRecording(RecordingSession session) { recording = false; }
    }

    public abstract class GenericRecorder<T> : RecorderBase where T : RecorderSettings
    {
        public T m_Settings;
        public override RecorderSettings settings => m_Settings;
    }

    /// <summary>Runs one recorder: Begin, then one RecordFrame per frame (inputs first), then End.</summary>
    public class RecordingSession
    {
        public RecorderBase recorder;
        public bool BeginRecording() => recorder.BeginRecording(this);

        public void RecordFrame()
        {
            if (!recorder.recording) return;
            foreach (var input in recorder.m_Inputs) input.NewFrameReady(this);
            recorder.RecordFrame(this);
            recorder.recordedFramesCount++;
        }

        public void EndRecording() => recorder.EndRecording(this);
    }
}

namespace UnityEngine.Recorder.Input
{
    public abstract class ImageInputSettings : RecorderInputSetting { }

    /// <summary>Takes the screen as a texture each frame.</summary>
    public class ScreenCaptureInput : RecorderInput
    {
        public Texture2D image;
        public override void NewFrameReady(RecordingSession session) { image = ScreenCapture.CaptureScreenshotAsTexture(); }
    }

    /// <summary>An input whose frames are in a render texture.</summary>
    public abstract class BaseRenderTextureInput : RecorderInput
    {
        public RenderTexture outputRT;
    }
}
