/*
 * Opens the Exporter window at application startup, and that window loads the osu! song list as it
 * is built.
 */
using System.Windows;
using osu_database_reader.BinaryFiles;
using SongExporter.Classes;

namespace SongExporter {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {

        private void Application_Startup(object sender, StartupEventArgs e) => new Exporter().Show();
       
    }
}
