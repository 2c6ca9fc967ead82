/*
 * Wraps a beatmap entry from the osu! database, copying its fields and adding the absolute path of
 * its audio file plus a BPM value. OsuDatabase builds one for each entry whose audio file name
 * contains ".mp3", and the exporter copies the file at Fullpath, then writes tags from these
 * fields.
 */
using osu_database_reader.Components.Beatmaps;

namespace SongExporter.Classes
{
    public class MapEntry : BeatmapEntry
    {
        /// <summary>
        /// Absolute path of the audio file; GetSongs also uses it as the key for dropping duplicate
        /// entries.
        /// </summary>
        public string Fullpath { get; set; }
        /// <summary>
        /// Written into the exported file's BPM tag.
        /// </summary>
        public int BeatsPerMinute { get; set; }

        /// <summary>
        /// Each property is copied by hand, so a property added to BeatmapEntry keeps its default
        /// here until a matching line is added.
        /// </summary>
        public MapEntry(BeatmapEntry entry)
        {
            ApproachRate = entry.ApproachRate;
            Artist = entry.Artist;
            ArtistUnicode = entry.ArtistUnicode;
            AudioFileName = entry.AudioFileName;
            BeatmapChecksum = entry.BeatmapChecksum;
            BeatmapFileName = entry.BeatmapFileName;
            BeatmapId = entry.BeatmapId;
            BeatmapSetId = entry.BeatmapSetId;
            CircleSize = entry.CircleSize;
            CountHitCircles = entry.CountHitCircles;
            CountSliders = entry.CountSliders;
            CountSpinners = entry.CountSpinners;
            Creator = entry.Creator;
            DiffStarRatingCtB = entry.DiffStarRatingCtB;
            DiffStarRatingMania = entry.DiffStarRatingMania;
            DiffStarRatingStandard = entry.DiffStarRatingStandard;
            DiffStarRatingTaiko = entry.DiffStarRatingTaiko;
            DisableStoryBoard = entry.DisableStoryBoard;
            DisableVideo = entry.DisableVideo;
            DrainTimeSeconds = entry.DrainTimeSeconds;
            FolderName = entry.FolderName;
            // Built from the osu! folder in data/config.json, which is read again for every entry.
            // Example: OsuPath C:\osu!, folder "123 A - T" and audio "audio.mp3" give
            // C:\osu!\Songs\123 A - T\audio.mp3. Needs OsuDatabase.DbInstance to be assigned
            // already.
            Fullpath = OsuDatabase.DbInstance.GetOsuPath() + "\\Songs\\" + entry.FolderName + "\\" + entry.AudioFileName;
            GameMode = entry.GameMode;
            GradeCtB = entry.GradeCtB;
            GradeMania = entry.GradeMania;
            GradeStandard = entry.GradeStandard;
            GradeTaiko = entry.GradeTaiko;
            HPDrainRate = entry.HPDrainRate;
            IgnoreBeatmapSkin = entry.IgnoreBeatmapSkin;
            IgnoreBeatmapSounds = entry.IgnoreBeatmapSounds;
            IsOsz2 = entry.IsOsz2;
            LastCheckAgainstOsuRepo = entry.LastCheckAgainstOsuRepo;
            LastModifiedTime = entry.LastModifiedTime;
            LastPlayed = entry.LastPlayed;
            ManiaScrollSpeed = entry.ManiaScrollSpeed;
            OffsetLocal = entry.OffsetLocal;
            OffsetOnline = entry.OffsetOnline;
            OldUnknown1 = entry.OldUnknown1;
            OveralDifficulty = entry.OveralDifficulty;
            RankedStatus = entry.RankedStatus;
            SliderVelocity = entry.SliderVelocity;
            SongSource = entry.SongSource;
            SongTags = entry.SongTags;
            StackLeniency = entry.StackLeniency;
            ThreadId = entry.ThreadId;
            TimingPoints = entry.TimingPoints;
            Title = entry.Title;
            TitleFont = entry.TitleFont;
            TitleUnicode = entry.TitleUnicode;
            TotalTime = entry.TotalTime;
            Unplayed = entry.Unplayed;
            Version = entry.Version;
            VisualOverride = entry.VisualOverride;
        }

    }
}
