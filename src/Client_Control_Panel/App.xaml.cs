/*
 * An empty WPF application class; all behavior comes from Application.
 */
using System.Windows;

namespace Client_Control_Panel
{
    public class App : Application
    {
    }
}
