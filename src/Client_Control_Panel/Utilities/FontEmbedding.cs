/*
 * Font embedding choices, numbered 0 to 2.
 */
namespace Client_Control_Panel.Utilities
{
    public enum FontEmbedding
    {
        PrintersComboBoxEmbedFontSettingsEmbedAllFonts = 0,
        PrintersComboBoxEmbedFontSettingsPreRenderEmbedded = 1,
        PrintersComboBoxEmbedFontSettingsPreRenderAll = 2
    };
}
