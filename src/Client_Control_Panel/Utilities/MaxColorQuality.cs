/*
 * Color depth choices, from High at 24 down to Monochrome at 1.
 */
namespace Client_Control_Panel.Utilities
{
    public enum MaxColorQuality
    {
        PrintersComboBoxColorDepthHigh = 24,
        PrintersComboBoxColorDepthMedium = 16,
        PrintersComboBoxColorDepthLow = 8,
        PrintersComboBoxColorDepthMonochrome = 1
    };
}
