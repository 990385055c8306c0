/*
 * Resolution choices for printing as an image. Their values run consecutively from 20 to 26, not
 * from zero.
 */
namespace Client_Control_Panel.Utilities
{
    public enum PrintAsImage
    {
        PrintersComboBoxDPISettingsSame = 20,
        PrintersComboBoxDPISettings204x98 = 21,
        PrintersComboBoxDPISettings204x196 = 22,
        PrintersComboBoxDPISettings75x75 = 23,
        PrintersComboBoxDPISettings150x150 = 24,
        PrintersComboBoxDPISettings300x300 = 25,
        PrintersComboBoxDPISettings600x600 = 26
    };
}
