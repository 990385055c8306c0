/*
 * Keeps the scanning client's settings as observable properties, each setter going through Set.
 * The camera minimum resolution is held twice, as a CameraResolution preset and as a width and
 * height. UpdateCameraResolutionDimensions copies the preset into the width and height.
 * UpdateCameraMinimumResolution goes the other way by finding the preset whose size matches. Both
 * rely on Dimensions, which reads each preset's size out of its enum name.
 */
using System;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// The scanning client's settings. Every setter marks the settings dirty and raises change
    /// notification. The camera's minimum resolution is a preset (CameraMinimumResolution) or,
    /// when IsCustomMinimumResolution, the width and height as entered.
    /// </summary>
    public class ScanningClientSettings : DirtyObservableObject
    {
        /// <summary>
        /// Dimensions strips this many leading characters from a preset's name and then splits the
        /// rest at 'x'. So every preset other than ResolutionAll and ResolutionMax must be named
        /// Resolution followed by width x height, or parsing fails.
        /// </summary>
        private const string RESOLUTION_PREFIX = "Resolution";

        private string _installPath;
        public string InstallPath { get { return _installPath; } set { Set(ref _installPath, value); } }

        private bool _virtualScanningEnabled;
        public bool VirtualScanningEnabled { get { return _virtualScanningEnabled; } set { Set(ref _virtualScanningEnabled, value); } }

        private double _blankMarginTop;
        public double BlankMarginTop { get { return _blankMarginTop; } set { Set(ref _blankMarginTop, value); } }

        private double _blankMarginBottom;
        public double BlankMarginBottom { get { return _blankMarginBottom; } set { Set(ref _blankMarginBottom, value); } }

        private double _blankMarginLeft;
        public double BlankMarginLeft { get { return _blankMarginLeft; } set { Set(ref _blankMarginLeft, value); } }

        private double _blankMarginRight;
        public double BlankMarginRight { get { return _blankMarginRight; } set { Set(ref _blankMarginRight, value); } }

        private int _blankThreshold;
        public int BlankThreshold { get { return _blankThreshold; } set { Set(ref _blankThreshold, value); } }

        private int _cameraSnapshotDelayMilliseconds;
        public int CameraSnapshotDelayMilliseconds { get { return _cameraSnapshotDelayMilliseconds; } set { Set(ref _cameraSnapshotDelayMilliseconds, value); } }

        private int _cameraSnapshotDurationMilliseconds;
        public int CameraSnapshotDurationMilliseconds { get { return _cameraSnapshotDurationMilliseconds; } set { Set(ref _cameraSnapshotDurationMilliseconds, value); } }

        private uint _cameraMinimumResolutionX;
        public uint CameraMinimumResolutionX { get { return _cameraMinimumResolutionX; } set { Set(ref _cameraMinimumResolutionX, value); } }

        private uint _cameraMinimumResolutionY;
        public uint CameraMinimumResolutionY { get { return _cameraMinimumResolutionY; } set { Set(ref _cameraMinimumResolutionY, value); } }

        private CameraResolution _cameraMinimumResolution;
        public CameraResolution CameraMinimumResolution { get { return _cameraMinimumResolution; } set { Set(ref _cameraMinimumResolution, value); } }

        private bool _isCustomMinimumResolution;
        public bool IsCustomMinimumResolution { get { return _isCustomMinimumResolution; } set { Set(ref _isCustomMinimumResolution, value); } }

        private bool _isSingleCameraSnapshot;
        public bool IsSingleCameraSnapshot { get { return _isSingleCameraSnapshot; } set { Set(ref _isSingleCameraSnapshot, value); } }

        private ChannelCompression _channelCompression;
        public ChannelCompression ChannelCompression { get { return _channelCompression; } set { Set(ref _channelCompression, value); } }

        private ChannelEncryption _channelEncryption;
        public ChannelEncryption ChannelEncryption { get { return _channelEncryption; } set { Set(ref _channelEncryption, value); } }

        private bool _detectBlankDuplexPage;
        public bool DetectBlankDuplexPage { get { return _detectBlankDuplexPage; } set { Set(ref _detectBlankDuplexPage, value); } }

        private bool _isSessionLock;
        public bool IsSessionLock { get { return _isSessionLock; } set { Set(ref _isSessionLock, value); } }

        private bool _alertVirtualChannelErrors;
        public bool AlertVirtualChannelErrors { get { return _alertVirtualChannelErrors; } set { Set(ref _alertVirtualChannelErrors, value); } }

        private bool _useTwainDataSourceManager;
        public bool UseTwainDataSourceManager { get { return _useTwainDataSourceManager; } set { Set(ref _useTwainDataSourceManager, value); } }

        /// <summary>
        /// Picks the preset whose dimensions equal the stored width and height; false when none
        /// does, which leaves the preset as it was.
        /// </summary>
        public bool UpdateCameraMinimumResolution()
        {
            // Enum.GetValues lists the presets in ascending order of their values, so the first
            // one that fits wins. ResolutionAll matches a stored 0 by 0, and ResolutionMax matches
            // uint.MaxValue by uint.MaxValue.
            foreach (CameraResolution resolution in Enum.GetValues(typeof(CameraResolution)))
            {
                Tuple<uint, uint> dimensions = Dimensions(resolution);
                // Both the width and the height must match exactly. For example, 640 by 480
                // matches Resolution640x480, but 640 by 481 matches no preset.
                if (dimensions.Item1 == CameraMinimumResolutionX && dimensions.Item2 == CameraMinimumResolutionY)
                {
                    CameraMinimumResolution = resolution;
                    return true;
                }
            }
            // Reached for a size no preset has, say 1000 by 700. The width and height stay as
            // entered.
            return false;
        }

        /// <summary>
        /// Sets the width and height from the preset.
        /// </summary>
        public void UpdateCameraResolutionDimensions()
        {
            // X and Y are set one after the other, so two separate property changes follow.
            // ResolutionMax gives uint.MaxValue for both, and ResolutionAll gives 0 for both.
            Tuple<uint, uint> dimensions = Dimensions(CameraMinimumResolution);
            CameraMinimumResolutionX = dimensions.Item1;
            CameraMinimumResolutionY = dimensions.Item2;
        }

        /// <summary>
        /// A preset's width and height come from its name, Resolution640x480 giving 640 by 480.
        /// ResolutionAll has none (0 by 0) and ResolutionMax takes the largest (every bit set).
        /// </summary>
        private static Tuple<uint, uint> Dimensions(CameraResolution resolution)
        {
            switch (resolution)
            {
                // These two presets are handled first because their names hold no width and height
                // to parse.
                case CameraResolution.ResolutionAll:
                    return Tuple.Create(0u, 0u);
                case CameraResolution.ResolutionMax:
                    return Tuple.Create(uint.MaxValue, uint.MaxValue);
                default:
                    // For example, Resolution1280x720 loses its 10-character prefix to give
                    // 1280x720, which splits into 1280 and 720.
                    string[] size = resolution.ToString().Substring(RESOLUTION_PREFIX.Length).Split('x');
                    // uint.Parse throws for a part that is not a plain unsigned number. A name
                    // with no 'x' leaves one element, so reading size[1] throws
                    // IndexOutOfRangeException.
                    return Tuple.Create(uint.Parse(size[0]), uint.Parse(size[1]));
            }
        }
    }
}
