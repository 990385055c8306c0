using System.Windows.Controls;

namespace Custom_Controls
{
    /// <summary>
    /// The text box that the IP address boxes build on.
    /// </summary>
    public class EditTextBox : TextBox
    {
    }
}
