// Stand-in for the TWAIN scanner library's settings classes (a scanner is a device and can't be
// had here): the settings the project fills in before a feed. The folder feeder of Twain.cs
// takes the pages as they are, so they are only carried.
using TwainDotNet.TwainNative;

namespace TwainDotNet
{
    public class ScanSettings
    {
        public bool UseAutoFeeder { get; set; }
        public bool UseDocumentFeeder { get; set; }
        public RotationSettings Rotation { get; set; }
        public PageSettings Page { get; set; }
        public int Brightness { get; set; }
        public bool ShowTwainUi { get; set; }
        public bool ShowProgressIndicatorUi { get; set; }
        public bool ShouldTransferAllPages { get; set; }
        public bool UseDuplex { get; set; }
        public bool FilterRed { get; set; }
        public ResolutionSettings Resolution { get; set; }
    }

    public class RotationSettings
    {
        public Rotation RotationDirection { get; set; }
        public bool AutomaticBorderDetection { get; set; }
        public bool AutomaticRotate { get; set; }
    }

    public class PageSettings
    {
        public PageType Size { get; set; }
        public Orientation Orientation { get; set; }
    }

    public class ResolutionSettings
    {
        public int? Dpi { get; set; }
        public ColorSetting ColourSetting { get; set; }
    }

    /// <summary>Turn of the fed page; the names are those of TwainNative.Orientation.</summary>
    public enum Rotation
    {
        Default,
        Portrait,
        Landscape
    }

    public enum ColorSetting
    {
        BlackAndWhite,
        GrayScale,
        Colour
    }
}

namespace TwainDotNet.TwainNative
{
    public enum Orientation
    {
        Default,
        Portrait,
        Landscape
    }

    public enum PageType
    {
        None,
        A4,
        A3
    }
}
