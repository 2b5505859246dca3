/*
 * Saves each recorded frame as one numbered image file in the chosen PNG, JPEG or EXR format.
 * BeginRecording creates the destination folder once. RecordFrame then runs once per frame: it
 * takes pixels from its single input, either a screen-capture image or a render texture read back
 * to the CPU, encodes them, and writes the bytes to a file named from the session, the frame count
 * and the image size.
 */
using System;
using System.IO;
using UnityEngine.Recorder.Input;

namespace UnityEngine.Recorder
{
    [Recorder(typeof(ImageRecorderSettings), "Video", "Unity/Image sequence")]
    public class ImageRecorder : GenericRecorder<ImageRecorderSettings>
    {
        public ImageRecorder() : base()
        {
        }

        public override bool BeginRecording(RecordingSession session)
        {
            // If the base class refuses to start, no directory is created and recording does not
            // begin.
            if (!base.BeginRecording(session))
                return false;
            
            // Creating the folder here, before any frame, lets every later WriteAllBytes call
            // assume the path exists.
            m_Settings.m_DestinationPath.CreateDirectory();
            return true;
        }

        /// <summary>
        /// Handle a new recorded frame.
        /// </summary>
        /// <param name="session">Recording session information.</param>
        public override void RecordFrame(RecordingSession session)
        {
            // Only one source per recorder is handled; zero or several inputs throw on every
            // frame.
            if (m_Inputs.Count != 1)
            {
                throw new Exception("Unsupported number of sources");
            }
            
            Texture2D tex = null;
            if (m_Inputs[0] is ScreenCaptureInput)
            {
                tex = ((ScreenCaptureInput)m_Inputs[0]).image;
                if (m_Settings.m_OutputFormat == PNGRecordeOutputFormat.EXR)
                {
                    // EXR needs a floating-point texture, so the capture is copied into a
                    // half-precision RGBA texture before encoding.
                    Texture2D tmp = new Texture2D(tex.width, tex.height, TextureFormat.RGBAHalf, false);
                    tmp.SetPixels(tex.GetPixels());
                    tex = tmp;
                }
                else if (m_Settings.m_OutputFormat == PNGRecordeOutputFormat.PNG)
                {
                    // For PNG the copy uses RGB24, so alpha is dropped from the saved file.
                    Texture2D tmp = new Texture2D(tex.width, tex.height, TextureFormat.RGB24, false);
                    tmp.SetPixels(tex.GetPixels());
                    tex = tmp;
                }
            }
            else
            {
                // Any input that is not a screen capture is cast here, and the cast throws if it
                // is not a BaseRenderTextureInput.
                BaseRenderTextureInput renderMapInput = (BaseRenderTextureInput)m_Inputs[0];
                int width = renderMapInput.outputRT.width;
                int height = renderMapInput.outputRT.height;
                tex = new Texture2D(width, height, m_Settings.m_OutputFormat == 
                                              PNGRecordeOutputFormat.EXR ? TextureFormat.RGBAHalf : TextureFormat.RGBA32, false);
                // ReadPixels reads from whichever render texture is active, so the output texture
                // is made active for the read and the previous one is put back afterwards.
                var prev = RenderTexture.active;
                RenderTexture.active = renderMapInput.outputRT;
                tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
                tex.Apply();
                RenderTexture.active = prev;
            }

            byte[] data;
            string extension;
            switch (m_Settings.m_OutputFormat)
            {
                case (PNGRecordeOutputFormat.PNG):
                    data = tex.EncodeToPNG();
                    extension = "png";
                    break;
                case (PNGRecordeOutputFormat.JPEG):
                    data = tex.EncodeToJPG();
                    extension = "jpg";
                    break;
                case (PNGRecordeOutputFormat.EXR):
                    data = tex.EncodeToEXR();
                    extension = "exr";
                    break;
                default:
                    // Any format other than PNG, JPEG or EXR throws, so no file is written for it.
                    throw new ArgumentOutOfRangeException();
            }
            
            // Only textures this method created are destroyed: the render-texture path always
            // creates one, and the screen-capture path creates one for PNG and EXR. A JPEG of a
            // screen capture encodes the input's own image, which is left alone.
            if (m_Inputs[0] is BaseRenderTextureInput || m_Settings.m_OutputFormat != PNGRecordeOutputFormat.JPEG)
            {
                UnityHelpers.Destroy(tex);
            }

            var fileName = m_Settings.m_BaseFileName
                .BuildFileName(session, recordedFramesCount, tex.width, tex.height, extension);
            var filePath = Path.Combine(m_Settings.m_DestinationPath.GetFullPath(), fileName);
            
            File.WriteAllBytes(filePath, data);
        }
    }
}
