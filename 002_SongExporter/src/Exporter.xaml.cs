/*
 * Main window: loads the song list as it is created, handles dragging, minimizing and closing, and
 * starts exports. A plain export asks for a folder and passes it to SongExporterClass. The
 * settings button opens FilterWindow as a dialog with access to this window. A one-second
 * DispatcherTimer drives the elapsed-time label, and the export code starts and stops it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using SongExporter.Classes;
using SongExporter.Windows;
using OsuPlayerPlus.Classes;
using OsuPlayerPlus.Classes.Extensions;
using osu_database_reader;
using osu_database_reader.BinaryFiles;

namespace SongExporter
{
    /// <summary>
    /// Interaction logic for Exporter.xaml
    /// </summary>
    public partial class Exporter : Window
    {
        /// <summary>
        /// Elapsed export time, counted up from the zero DateTime.
        /// </summary>
        private DateTime duration;
        private FilterWindow filterWindow;
        public DispatcherTimer Timer;

        #region Initialize
        public Exporter()
        {
            // Maps must be filled before any export or filter reads it.
            OsuDatabase.DbInstance.GetSongs();
            Timer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 0, 1)
            };
            Timer.Tick += (_, __) =>
            {
                duration = duration.AddSeconds(1);
                // Whole minutes come from the total ticks, so a run past an hour keeps counting
                // minutes; 65 seconds shows "1 min 5 sec".
                DurationLabel.Text = $"Duration: {(int)new TimeSpan(duration.Ticks).TotalMinutes} min {duration.Second} sec";
            };
            InitializeComponent();
        }
        #endregion

        #region Events
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {            

            // Only a left-button press starts a drag, because DragMove needs the left button held
            // down.
            if (e.ChangedButton != MouseButton.Left)
                return;
            DragMove();
        }

        private void closeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) => Close();
        private void minimizeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) => WindowState = WindowState.Minimized;

        private void startExportBtn_Click(object sender, RoutedEventArgs e)
        {
            duration = new DateTime();
            var dialog = new CommonOpenFileDialog
            {
                IsFolderPicker = true
            };

            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
                return;
            // StartExport also starts this timer.
            Timer.Start();
            SongExporterClass.StartExport(this, dialog.FileName);
        }

        private void ExportSettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            // A filtered export starts the same stopwatch, so it is reset here too.
            duration = new DateTime();
            filterWindow = new FilterWindow();
            filterWindow.ExporterAccess(this);
            filterWindow.ShowDialog();
        }
        #endregion
      
    }
}
