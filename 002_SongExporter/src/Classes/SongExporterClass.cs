/*
 * Copies osu! mp3 files to a chosen folder, replaces their tags and reports progress on the
 * Exporter window. A StartExport overload resets the static counters, sets the progress maximum,
 * starts the window's timer and awaits DoExport. DoExport copies each map on a worker thread, then
 * writes the final status. All state is held in static fields, so each new export resets the
 * previous counts and target folder.
 */
using OsuPlayerPlus.Classes.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using SongExporter.Windows;
using TagLib;

namespace SongExporter.Classes
{
    public static class SongExporterClass
    {
        public static readonly ICollection<string> ErroredSongs = new List<string>();
        private static string path;
        private static int counter;
        private static int skipped;
        private static int errored;
        private static FilterWindow filterWindow;


        /// <summary>
        /// Exports every map loaded by GetSongs without a filter window, so every file gets the
        /// album name "osu!Music".
        /// </summary>
        public static async void StartExport(Exporter exporter, string path)
        {
            filterWindow = null;
            SongExporterClass.path = path;
            counter = 0;
            skipped = 0;
            errored = 0;
            exporter.ExportProgress.Maximum = OsuDatabase.DbInstance.Maps.Count;
            exporter.Timer.Start();
            await DoExport(exporter, OsuDatabase.DbInstance.Maps);

        }

        /// <summary>
        /// Exports the given subset. The filter window decides the album name and is closed once
        /// the export finishes.
        /// </summary>
        public static async void StartExport(Exporter exporter, string path, List<MapEntry> maps, FilterWindow filterWindow)
        {
            SongExporterClass.filterWindow = filterWindow;
            SongExporterClass.path = path;
            counter = 0;
            skipped = 0;
            errored = 0;
            exporter.ExportProgress.Maximum = maps.Count;
            exporter.Timer.Start();
            await DoExport(exporter, maps);
        }

        /// <summary>
        /// Copies run one after another on a pool thread, which keeps the window responsive. The
        /// code after the await runs in the caller's context, the UI thread when started from a
        /// click.
        /// </summary>
        private static async Task DoExport(Exporter exporter, List<MapEntry> maps)
        {
            await Task.Run(() =>
            {
                maps.ForEach(x => ExportEntry(x, exporter));
                exporter.Timer.Stop();
            });

            RefreshBarFinish(exporter);
            filterWindow?.Close();
        }

        private static void ExportEntry(MapEntry entry, Exporter exporter)
        {
            // Name is set ID, artist, title and beatmap ID, e.g. "123 Artist - Title (456).mp3".
            // File-name-invalid characters are stripped from artist and title, and path-invalid
            // characters from the folder.
            var target = Path.Combine(RemoveIllegals(path, true), $"{entry.BeatmapSetId} {RemoveIllegals(entry.Artist, false)} - {RemoveIllegals(entry.Title, false)} ({entry.BeatmapId}).mp3");
            // An existing target counts as skipped and is not overwritten, so a rerun into the
            // same folder only adds new songs.
            if (System.IO.File.Exists(target))
            {
                skipped++;
                RefreshBar(exporter, entry);
                return;
            }

            // Any failure while copying or tagging counts as errored. A file copied before tagging
            // failed stays in the folder.
            try
            {
                System.IO.File.Copy(entry.Fullpath, target);

                WriteMetaData(entry, target);

                counter++;
                RefreshBar(exporter, entry);
            }
            catch (Exception)
            {
                errored++;
                RefreshBar(exporter, entry);
            }
        }



        /// <summary>
        /// Splitting on the invalid characters and joining with nothing deletes them, e.g. "AC/DC"
        /// becomes "ACDC".
        /// </summary>
        private static string RemoveIllegals(string name, bool isPath)
        {
            return isPath ? string.Join("", name.Split(Path.GetInvalidPathChars())) : string.Join("", name.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// All existing tags are removed and saved first, then the file is reopened so the new tags
        /// start from an empty set.
        /// </summary>
        private static void WriteMetaData(MapEntry entry, string filePath)
        {
            var metaDataEditor = TagLib.File.Create(filePath);
            metaDataEditor.RemoveTags(TagTypes.AllTags);
            metaDataEditor.Save();
            metaDataEditor.Dispose();
            metaDataEditor = TagLib.File.Create(filePath);


            if (filterWindow != null)
                metaDataEditor.Tag.Album = !filterWindow.UseCustomAlbumName ? "osu!Music" : filterWindow.CustomAlbumName;
            else
                metaDataEditor.Tag.Album = "osu!Music";

            metaDataEditor.Tag.Performers = new string[] { entry.Artist };
            metaDataEditor.Tag.AlbumArtists = new string[] { "osu!" };
            metaDataEditor.Tag.Title = entry.Title;
            // counter and skipped still hold the files handled before this one. After 4 copied and
            // 2 skipped this file gets track 7; errored files don't advance the number.
            metaDataEditor.Tag.Track = (uint)(counter + 1 + skipped);
            metaDataEditor.Tag.BeatsPerMinute = (uint)entry.BeatsPerMinute;
            metaDataEditor.Save();
        }

        /// <summary>
        /// Called from the worker thread, so the controls are updated through the dispatcher. The
        /// bar value adds up copied, skipped and errored files.
        /// </summary>
        private static void RefreshBar(Exporter exporter, MapEntry entry)
        {
            exporter.ExportProgress.Dispatcher.Invoke(() =>
            {
                exporter.CurExportLabel.Text = $"Exporting {entry.BeatmapSetId} {entry.Artist} - {entry.Title}";
                exporter.SongsSkippedLabel.Text = $"{skipped} songs skipped";
                exporter.ErroredSongsLabel.Text = $"{errored} songs not exported due to an error";
                exporter.ExportProgress.Value = counter + skipped + errored;
                exporter.ExportedCountLabel.Text = $"{counter} songs out of {exporter.ExportProgress.Maximum} exported";
            });
        }

        /// <summary>
        /// Runs after the await on the UI thread, so it sets the controls directly.
        /// </summary>
        private static void RefreshBarFinish(Exporter exporter)
        {
            exporter.CurExportLabel.Text = "Exporting finished!";
            exporter.ExportProgress.Value = counter + skipped + errored;
            exporter.ExportedCountLabel.Text = $"{counter} songs out of {exporter.ExportProgress.Maximum} exported";
        }
        
        /// <summary>
        /// Mode 1 matches artist and mode 2 matches title, by substring after lowercasing both
        /// sides; "queen" matches "Queen". Any other mode returns null.
        /// </summary>
        public static List<MapEntry> ApplyFilter(string searchTerm, int filterMode)
        {
            searchTerm = searchTerm.ToLower();

            switch (filterMode)
            {
                case 1: return OsuDatabase.DbInstance.Maps.Where(a => a.Artist.ToLower().Contains(searchTerm)).ToList();
                case 2: return OsuDatabase.DbInstance.Maps.Where(a => a.Title.ToLower().Contains(searchTerm)).ToList();
                default: return null;
            }
        }

        /// <summary>
        /// Same filter applied to a given list, so one result can be filtered again.
        /// </summary>
        public static List<MapEntry> ApplyFilter(List<MapEntry> maps, string searchTerm, int filterMode)
        {
            searchTerm = searchTerm.ToLower();

            switch (filterMode)
            {
                case 1: return maps.Where(a => a.Artist.ToLower().Contains(searchTerm)).ToList();
                case 2: return maps.Where(a => a.Title.ToLower().Contains(searchTerm)).ToList();
                default: return null;
            };
        }
    }
}
