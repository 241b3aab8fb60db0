// Stand-in for the shipping engine (com.nortetor.*): reads the weight from the USB scales attached to the computer.
namespace com.nortetor.cordage.util
{
    public static class ScaleDumpUtil
    {
        /// <summary>Prepares the scale driver; the stand-in has none to prepare.</summary>
        public static void WarmUp()
        {
        }

        /// <summary>One readout per scale that answered; the stand-in reaches no scale, so none.</summary>
        public static ScaleReadout[] PollScales()
        {
            return new ScaleReadout[0];
        }
    }
}
