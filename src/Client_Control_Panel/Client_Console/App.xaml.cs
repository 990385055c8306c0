using System.Windows;

namespace Client_Console
{
    public partial class App : Application
    {
    }
}
