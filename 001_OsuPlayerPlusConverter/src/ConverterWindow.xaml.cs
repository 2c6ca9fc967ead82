/*
 * Keeps a list of chosen MP3 paths beside a list box that shows only their file names, and lets
 * the user add or remove entries. It then copies each file into its own folder under a relative
 * Songs directory. The two lists are matched by position, so every add or remove must change both
 * in the same order. Export updates a progress bar once per file and leaves files already copied
 * in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace OsuPlayerPlusConverter
{
    public partial class ConverterWindow
    {
        /// <summary>
        /// Full paths, in the same order as the SongList entries.
        /// </summary>
        private List<string> paths = new List<string>();

        public ConverterWindow()
        {
            progressValue = 0;
            InitializeComponent();
        }

        /// <summary>
        /// Files handled in the current export; it is reset before each export and drives the
        /// progress bar.
        /// </summary>
        private int progressValue;

        private void CloseBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void WinStatusBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void RemoveFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            if (SongList.SelectedItem == null) return;

            // List entries hold only file names, which may repeat, so the full path is found at
            // the selected entry's position; both lists keep the same order.
            var index = SongList.SelectedIndex;

            paths.RemoveAt(index);

            SongList.Items.RemoveAt(index);
        }

        private void AddFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog
            {
                Title = "Select MP3 Files",
                Multiselect = true
            };

            var filter = new CommonFileDialogFilter();
            
            filter.Extensions.Add("mp3");

            dialog.Filters.Add(filter);

            // Cancelling the dialog leaves both lists unchanged.
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok) return;


            foreach (var s in dialog.FileNames)
            {
                SongList.Items.Add(Path.GetFileName(s));
            }

            // Appended in the same order the names were added above, which keeps each name at the
            // same position as its path.
            paths.AddRange(dialog.FileNames);
        }

        private void ExportFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists("Songs"))
            {
                Directory.CreateDirectory("Songs");
            }

            progressValue = 0;

            foreach (var file in paths)
            {
                ConvertProgress.Dispatcher.Invoke(() =>
                {
                    // The folder is named after the file without its extension, so
                    // C:\Music\track.mp3 goes to Songs/track/track.mp3.
                    if (!Directory.Exists("Songs/" + Path.GetFileNameWithoutExtension(file)))
                    {
                        Directory.CreateDirectory("Songs/" +
                                                  Path.GetFileNameWithoutExtension(file));
                    }

                    // The count rises before the existing-file check, so skipped files still move
                    // the bar; the second of four files sets it to 50.
                    progressValue++;
                    ConvertProgress.Value = (double)progressValue / paths.Count * 100;

                    // An existing copy is kept and not overwritten.
                    if (File.Exists("Songs/" + Path.GetFileNameWithoutExtension(file) + "/" + Path.GetFileName(file)))
                    {
                        return;
                    }

                    if (file != null)
                    {
                        File.Copy(file,
                            "Songs/" + Path.GetFileNameWithoutExtension(file) + "/" + Path.GetFileName(file));
                    }
                });
            }

            MessageBox.Show("Finished converting");
        }
    }
}
