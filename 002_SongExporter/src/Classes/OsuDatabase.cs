/*
 * Reads osu!.db from the folder named in data/config.json as soon as the shared instance is built.
 * GetSongs must run before Maps is read; it keeps one MapEntry per distinct mp3 path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using osu_database_reader.BinaryFiles;
using OsuPlayerPlus.Classes.Extensions;
using SongExporter.Classes;

namespace SongExporter.Classes
{
    sealed class OsuDatabase
    {
        public OsuDb Database { get; set; }
        public List<MapEntry> Maps { get; private set; }
        private static readonly OsuDatabase Instance;

        public OsuDatabase()
        {
            Database = ReadDatabase();
        }
        private OsuDb ReadDatabase()
        {
            return OsuDb.Read(GetOsuPath() + "/osu!.db");
        }
        public string GetOsuPath()
        {
            return JObject.Parse(File.ReadAllText("data/config.json")).GetValue("OsuPath").ToString();
        }

        public void GetSongs()
        {
            // Entries with no audio name, or one without ".mp3", become null here and are removed
            // on the next line.
            Maps = Database.Beatmaps.Select(x => x.AudioFileName != null && x.AudioFileName.Contains(".mp3") ? new MapEntry(x) : null).ToList();
            Maps.RemoveAll(x => x == null);
            Maps = Maps.DistinctBy(x => x.Fullpath).ToList();
        }
        
        /// <summary>
        /// Runs once as a static initializer. Instance is still null then, so the database is read
        /// and the new object is stored in both fields.
        /// </summary>
        public static OsuDatabase DbInstance = Instance ?? (Instance = new OsuDatabase());
    }
}
