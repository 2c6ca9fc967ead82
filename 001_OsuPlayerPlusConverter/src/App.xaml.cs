/*
 * Opens the converter window when the application starts; the rest of the application's work
 * happens there.
 */
using System.Windows;
namespace OsuPlayerPlusConverter
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var win = new ConverterWindow();
            win.Show();
        }
    }
}
