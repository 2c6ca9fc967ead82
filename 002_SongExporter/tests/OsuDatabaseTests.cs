/*
 * Builds a throwaway osu! install under the temp folder, with a data/config.json whose OsuPath
 * names it and an osu!.db holding five maps, then checks what OsuDatabase.DbInstance lists after
 * GetSongs. Of the five maps, the second one of set 1 repeats the first, one uses an .ogg file and
 * one has no audio file, so only the Artist A and Artist D maps are expected, in file order.
 * WriteText and WriteMap write each field in the order OsuDb.ReadEntry reads it, so the two must
 * change together.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SongExporter.Classes;
using Xunit;

namespace SongExporter.Tests
{
    public class OsuDatabaseTests
    {
        private readonly string osuPath;

        public OsuDatabaseTests()
        {
            // Mono runs OsuDatabase's static initializer, which reads both files, when it compiles
            // the test method, so the folder is ready before that.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            osuPath = Path.Combine(root, "osu");
            Directory.CreateDirectory(Path.Combine(root, "data"));
            Directory.CreateDirectory(osuPath);
            File.WriteAllText(Path.Combine(root, "data", "config.json"), new JObject { ["OsuPath"] = osuPath }.ToString());
            using (var w = new BinaryWriter(File.Create(Path.Combine(osuPath, "osu!.db"))))
            {
                // 20251201 is at least 20191106 and 20140609, so the reader expects no size prefix
                // before each entry, and expects Single difficulty values followed by star-rating
                // lists.
                w.Write(20251201); // version
                w.Write(4); // folder count
                w.Write(true);
                w.Write(0L);
                WriteText(w, "player");
                // This map count must equal the number of WriteMap calls below.
                w.Write(5);
                WriteMap(w, "Artist A", "Song A", "audio.mp3", 11, 1, "1 Artist A - Song A");
                WriteMap(w, "Artist A", "Song A", "audio.mp3", 12, 1, "1 Artist A - Song A");
                WriteMap(w, "Artist B", "Song B", "song.ogg", 21, 2, "2 Artist B - Song B");
                WriteMap(w, "Artist C", "Song C", null, 31, 3, "3 Artist C - Song C");
                WriteMap(w, "Artist D", "Song D", "track.mp3", 41, 4, "4 Artist D - Song D");
                // OsuDb.Read stops after the maps, so this trailing value is written but never
                // read.
                w.Write(0); // user permissions
            }
            Directory.SetCurrentDirectory(root);
        }

        [Fact]
        public void GetSongs_KeepsEachMp3SongOnce()
        {
            OsuDatabase.DbInstance.GetSongs();

            var maps = OsuDatabase.DbInstance.Maps;
            Assert.Equal(new[] { "Artist A", "Artist D" }, maps.Select(x => x.Artist));
            Assert.Equal(new[] { "Song A", "Song D" }, maps.Select(x => x.Title));
            Assert.Equal(new[] { 11, 41 }, maps.Select(x => x.BeatmapId));
            Assert.Equal(new[] { 1, 4 }, maps.Select(x => x.BeatmapSetId));
            Assert.Equal(osuPath + "\\Songs\\1 Artist A - Song A\\audio.mp3", maps[0].Fullpath);
            Assert.Equal(osuPath + "\\Songs\\4 Artist D - Song D\\track.mp3", maps[1].Fullpath);
        }

        /// <summary>
        /// Null gives a lone 0x00, which ReadText turns back into null; an empty string still gets
        /// 0x0b and a zero length, so it reads back as an empty string.
        /// </summary>
        private static void WriteText(BinaryWriter w, string text)
        {
            if (text == null)
            {
                w.Write((byte)0x00);
                return;
            }
            w.Write((byte)0x0b);
            w.Write(text); // ULEB128 length, then UTF-8
        }

        /// <summary>
        /// Writes one entry in the layout used from version 20191106 on. Every write must match a
        /// read in OsuDb.ReadEntry in order and size, since one extra or missing byte shifts every
        /// later field.
        /// </summary>
        private static void WriteMap(BinaryWriter w, string artist, string title, string audio, int id, int setId, string folder)
        {
            foreach (var text in new[] { artist, artist, title, title, "creator", "Hard", audio, "md5", "map.osu" })
                WriteText(w, text);
            w.Write((byte)4); // ranked
            w.Write((short)100);
            w.Write((short)50);
            w.Write((short)1);
            w.Write(0L);
            foreach (var value in new[] { 9f, 4f, 6f, 8f }) // AR, CS, HP, OD
                w.Write(value);
            w.Write(1.4);
            // Writes the standard, taiko, catch and mania star ratings, each with one pair: 0x08,
            // mods 0, then 0x0c and a Single.
            for (var mode = 0; mode < 4; mode++)
            {
                w.Write(1);
                w.Write((byte)0x08);
                w.Write(0);
                w.Write((byte)0x0c);
                w.Write(5.5f);
            }
            w.Write(90); // drain time
            w.Write(95000); // total time
            w.Write(30000); // preview time
            // Writes one timing point of two Doubles and a Boolean.
            w.Write(1);
            w.Write(300.0);
            w.Write(120.0);
            w.Write(true);
            w.Write(id);
            w.Write(setId);
            w.Write(0); // thread id
            w.Write(new byte[4]); // grades
            w.Write((short)0);
            w.Write(0.7f);
            w.Write((byte)0); // game mode
            WriteText(w, "");
            WriteText(w, "tags");
            w.Write((short)0);
            WriteText(w, null);
            w.Write(true);
            w.Write(0L);
            w.Write(false);
            WriteText(w, folder);
            w.Write(0L);
            w.Write(new byte[5]); // ignore sounds, skin, storyboard, video, visual override
            w.Write(0); // last modification time
            w.Write((byte)0); // mania scroll speed
        }
    }
}
