// Replaces the osu-database-reader package, which no registry here serves: reads osu!.db, the
// game's list of beatmaps (little-endian; strings are 0x00 for none, or 0x0b, a ULEB128 byte length
// and UTF-8, which is what BinaryReader.ReadString reads; dates are ticks).
using System;
using System.Collections.Generic;
using System.IO;
using osu_database_reader.Components.Beatmaps;

namespace osu_database_reader.BinaryFiles
{
    public class OsuDb
    {
        public List<BeatmapEntry> Beatmaps { get; } = new List<BeatmapEntry>();

        public static OsuDb Read(string path)
        {
            var db = new OsuDb();
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                var version = r.ReadInt32();
                r.ReadInt32(); // folder count
                r.ReadBoolean(); // account unlocked
                ReadDate(r); // unlock date
                ReadText(r); // player name
                var count = r.ReadInt32();
                for (var i = 0; i < count; i++)
                    db.Beatmaps.Add(ReadEntry(r, version));
            }
            return db;
        }

        private static BeatmapEntry ReadEntry(BinaryReader r, int version)
        {
            // Before 20140609 the four difficulty values were bytes and there were no star ratings.
            var old = version < 20140609;
            if (version < 20191106) r.ReadInt32(); // size of the entry in bytes
            var e = new BeatmapEntry
            {
                Artist = ReadText(r),
                ArtistUnicode = ReadText(r),
                Title = ReadText(r),
                TitleUnicode = ReadText(r),
                Creator = ReadText(r),
                Version = ReadText(r),
                AudioFileName = ReadText(r),
                BeatmapChecksum = ReadText(r),
                BeatmapFileName = ReadText(r),
                RankedStatus = r.ReadByte(),
                CountHitCircles = r.ReadUInt16(),
                CountSliders = r.ReadUInt16(),
                CountSpinners = r.ReadUInt16(),
                LastModifiedTime = ReadDate(r),
                ApproachRate = old ? r.ReadByte() : r.ReadSingle(),
                CircleSize = old ? r.ReadByte() : r.ReadSingle(),
                HPDrainRate = old ? r.ReadByte() : r.ReadSingle(),
                OveralDifficulty = old ? r.ReadByte() : r.ReadSingle(),
                SliderVelocity = r.ReadDouble()
            };
            if (!old)
            {
                e.DiffStarRatingStandard = ReadStarRatings(r);
                e.DiffStarRatingTaiko = ReadStarRatings(r);
                e.DiffStarRatingCtB = ReadStarRatings(r);
                e.DiffStarRatingMania = ReadStarRatings(r);
            }
            e.DrainTimeSeconds = r.ReadInt32();
            e.TotalTime = r.ReadInt32();
            r.ReadInt32(); // audio preview time
            var points = r.ReadInt32();
            e.TimingPoints = new List<(double, double, bool)>();
            for (var i = 0; i < points; i++)
                e.TimingPoints.Add((r.ReadDouble(), r.ReadDouble(), r.ReadBoolean()));
            e.BeatmapId = r.ReadInt32();
            e.BeatmapSetId = r.ReadInt32();
            e.ThreadId = r.ReadInt32();
            e.GradeStandard = r.ReadByte();
            e.GradeTaiko = r.ReadByte();
            e.GradeCtB = r.ReadByte();
            e.GradeMania = r.ReadByte();
            e.OffsetLocal = r.ReadInt16();
            e.StackLeniency = r.ReadSingle();
            e.GameMode = r.ReadByte();
            e.SongSource = ReadText(r);
            e.SongTags = ReadText(r);
            e.OffsetOnline = r.ReadInt16();
            e.TitleFont = ReadText(r);
            e.Unplayed = r.ReadBoolean();
            e.LastPlayed = ReadDate(r);
            e.IsOsz2 = r.ReadBoolean();
            e.FolderName = ReadText(r);
            e.LastCheckAgainstOsuRepo = ReadDate(r);
            e.IgnoreBeatmapSounds = r.ReadBoolean();
            e.IgnoreBeatmapSkin = r.ReadBoolean();
            e.DisableStoryBoard = r.ReadBoolean();
            e.DisableVideo = r.ReadBoolean();
            e.VisualOverride = r.ReadBoolean();
            if (old) e.OldUnknown1 = r.ReadInt16();
            r.ReadInt32(); // last modification time
            e.ManiaScrollSpeed = r.ReadByte();
            return e;
        }

        private static string ReadText(BinaryReader r) => r.ReadByte() == 0x0b ? r.ReadString() : null;

        private static DateTime ReadDate(BinaryReader r) => new DateTime(r.ReadInt64());

        private static Dictionary<int, double> ReadStarRatings(BinaryReader r)
        {
            // Pairs of 0x08, Int mods, then 0x0d and a Double, or since 20250107 0x0c and a Single.
            var ratings = new Dictionary<int, double>();
            var count = r.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                r.ReadByte();
                var mods = r.ReadInt32();
                ratings[mods] = r.ReadByte() == 0x0d ? r.ReadDouble() : r.ReadSingle();
            }
            return ratings;
        }
    }
}
