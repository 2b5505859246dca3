/*
 * Settings that make a recorder use ScreenCaptureInput as its image source; ValidityCheck always
 * passes and never adds errors.
 */
namespace UnityEngine.Recorder.Input
{
    public class ScreenCaptureInputSettings : ImageInputSettings
    {
        public ScreenCaptureInputSettings()
        {
        }

        public override System.Type inputType { get { return typeof(ScreenCaptureInput); } }

        public override bool ValidityCheck(System.Collections.Generic.List<string> errors)
        {
            return true;
        }
    }
}
