/*
 * A filter window that lists songs matching artist and title search text and exports either the
 * chosen rows or the whole matched list to a folder the user picks. Each keystroke in a search box
 * recomputes the shared maps list through UpdateFilter and redraws FilterView from it. Both export
 * buttons read that list and pass it to SongExporterClass.StartExport along with the exporter
 * supplied by ExporterAccess, which must be called before exporting. The album name box sets the
 * public custom album fields on the same window instance that StartExport receives.
 */
using SongExporter.Classes;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace SongExporter.Windows
{
    public partial class FilterWindow : Window
    {
        /// <summary>
        /// Union of the matches for every comma-separated artist alternative; the title list below
        /// works the same way.
        /// </summary>
        List<MapEntry> artistFilterMaps;
        Exporter exporter;
        public bool FilterArtist;
        public bool FilterTitle;
        /// <summary>
        /// Current filter result, shown in FilterView and read by both exports; it stays null while
        /// neither box has text.
        /// </summary>
        List<MapEntry> maps;

        /// <summary>
        /// Scratch list for the alternative being processed, reset for each alternative.
        /// </summary>
        List<MapEntry> singleArtistMaps;
        List<MapEntry> singleTitleMaps;
        List<MapEntry> titleFilterMaps;
        public bool UseCustomAlbumName;
        public string CustomAlbumName = "";

        public FilterWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the exporter that is later handed to StartExport; without this call the exports
        /// pass null.
        /// </summary>
        public void ExporterAccess(Exporter exporter)
        {
            this.exporter = exporter;
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            DragMove();
        }

        private void closeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void ArtistBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterArtist = ArtistBox.Text.Length > 0;
            UpdateFilter();
        }

        private void TitleBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterTitle = TitleBox.Text.Length > 0;
            UpdateFilter();
        }

        /// <summary>
        /// Commas separate alternatives whose results are unioned, and spaces separate words inside
        /// an alternative. For example, "a b,c" gives the matches of a refined by b, unioned with
        /// the matches of c. The artist and title results are then intersected.
        /// </summary>
        private void UpdateFilter()
        {
            var artists = ArtistBox.Text.Split(',');
            var titles = TitleBox.Text.Split(',');

            maps = null;
            artistFilterMaps = null;
            titleFilterMaps = null;
            singleArtistMaps = null;
            singleTitleMaps = null;

            if (FilterArtist)
            {
                foreach (var set in artists)
                {
                    singleArtistMaps = null;

                    // The first word calls the overload without a list, and each later word is
                    // applied to the list the earlier words produced.
                    foreach (var filter in set.Split(' '))
                        singleArtistMaps = singleArtistMaps == null
                            ? SongExporterClass.ApplyFilter(filter, 1)
                            : SongExporterClass.ApplyFilter(singleArtistMaps, filter, 1);

                    // The first alternative's list is reused and later ones are unioned with it, so
                    // a song matching two alternatives is listed once.
                    if (artistFilterMaps == null) artistFilterMaps = singleArtistMaps;
                    else if (singleArtistMaps != null) artistFilterMaps = artistFilterMaps.Union(singleArtistMaps).ToList();
                }

                // Here maps is still null, so the artist result is taken as-is.
                if (artistFilterMaps != null)
                    maps = maps == null ? artistFilterMaps : maps.Intersect(artistFilterMaps).ToList();
            }

            if (FilterTitle)
            {
                foreach (var set in titles)
                {
                    singleTitleMaps = null;

                    foreach (var filter in set.Split(' '))
                        singleTitleMaps = singleTitleMaps == null
                            ? SongExporterClass.ApplyFilter(filter, 2)
                            : SongExporterClass.ApplyFilter(singleTitleMaps, filter, 2);

                    if (titleFilterMaps == null) titleFilterMaps = singleTitleMaps;
                    else if (singleTitleMaps != null) titleFilterMaps = titleFilterMaps.Union(singleTitleMaps).ToList();
                }

                // With both boxes filled, only songs present in both results remain.
                if (maps == null) maps = titleFilterMaps;
                else if (titleFilterMaps != null) maps = maps.Intersect(titleFilterMaps).ToList();
            }

            // The row text ends in "(id)", which the selected-export parsing depends on.
            FilterView.Items.Clear();

            maps?.ForEach(x => FilterView.Items.Add($"{x.Artist} - {x.Title} ({x.BeatmapId})"));
        }

        private void ExportSelectedBtn_Click(object sender, RoutedEventArgs e)
        {
            List<MapEntry> exportList = null;

            foreach (var item in FilterView.SelectedItems)
            {
                // "A - B (123)" splits on spaces into tokens whose last one is "(123)", which
                // becomes 123.
                var line = ((string) item).Split(' ');
                var id = int.Parse(line[line.Length - 1].Replace("(", "").Replace(")", ""));
                // Every map carrying that id is added, so rows sharing an id can add the same maps
                // more than once.
                if (exportList == null)
                    exportList = maps.Where(x => x.BeatmapId == id).ToList();
                else
                    exportList.AddRange(maps.Where(x => x.BeatmapId == id).ToList());
            }

            var dialog = new CommonOpenFileDialog {IsFolderPicker = true};
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
                return;

            // With no rows selected, an empty list is exported.
            SongExporterClass.StartExport(exporter, dialog.FileName, exportList ?? new List<MapEntry>(), this);
        }

        private void ExportAllBtn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog {IsFolderPicker = true};
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
                return;

            // Exports whatever the current filter shows; this is null when no filter is active, so
            // nothing is exported then.
            SongExporterClass.StartExport(exporter, dialog.FileName, maps ?? new List<MapEntry>(), this);
        }

        private void AlbumNameBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box turns the custom album name off again.
            if(AlbumNameBox.Text.Length > 0)
            {
                UseCustomAlbumName = true;
                CustomAlbumName = AlbumNameBox.Text;
            }
            else
            {
                UseCustomAlbumName = false;
                CustomAlbumName = "";
            }
        }
    }
}
