/*
 * Empty event data raised by ColumnHeaderEx's VisibilityChanged event; carries no fields.
 */
using System;

namespace Beldemex.Library.Controls
{
    public class VisibilityChangedEventArgs
        :EventArgs
    {
    }
}
