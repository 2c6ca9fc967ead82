// Replaces the osu-database-reader package, which no registry here serves: one beatmap of osu!.db,
// with a property for each field that MapEntry copies.
using System;
using System.Collections.Generic;

namespace osu_database_reader.Components.Beatmaps
{
    public class BeatmapEntry
    {
        public string Artist { get; set; }
        public string ArtistUnicode { get; set; }
        public string Title { get; set; }
        public string TitleUnicode { get; set; }
        public string Creator { get; set; }
        public string Version { get; set; }
        public string AudioFileName { get; set; }
        public string BeatmapChecksum { get; set; }
        public string BeatmapFileName { get; set; }
        public byte RankedStatus { get; set; }
        public ushort CountHitCircles { get; set; }
        public ushort CountSliders { get; set; }
        public ushort CountSpinners { get; set; }
        public DateTime LastModifiedTime { get; set; }
        public float ApproachRate { get; set; }
        public float CircleSize { get; set; }
        public float HPDrainRate { get; set; }
        public float OveralDifficulty { get; set; }
        public double SliderVelocity { get; set; }
        /// <summary>Star rating per mod combination.</summary>
        public Dictionary<int, double> DiffStarRatingStandard { get; set; }
        public Dictionary<int, double> DiffStarRatingTaiko { get; set; }
        public Dictionary<int, double> DiffStarRatingCtB { get; set; }
        public Dictionary<int, double> DiffStarRatingMania { get; set; }
        public int DrainTimeSeconds { get; set; }
        public int TotalTime { get; set; }
        public List<(double Bpm, double Offset, bool Uninherited)> TimingPoints { get; set; }
        public int BeatmapId { get; set; }
        public int BeatmapSetId { get; set; }
        public int ThreadId { get; set; }
        public byte GradeStandard { get; set; }
        public byte GradeTaiko { get; set; }
        public byte GradeCtB { get; set; }
        public byte GradeMania { get; set; }
        public short OffsetLocal { get; set; }
        public float StackLeniency { get; set; }
        public byte GameMode { get; set; }
        public string SongSource { get; set; }
        public string SongTags { get; set; }
        public short OffsetOnline { get; set; }
        public string TitleFont { get; set; }
        public bool Unplayed { get; set; }
        public DateTime LastPlayed { get; set; }
        public bool IsOsz2 { get; set; }
        public string FolderName { get; set; }
        public DateTime LastCheckAgainstOsuRepo { get; set; }
        public bool IgnoreBeatmapSounds { get; set; }
        public bool IgnoreBeatmapSkin { get; set; }
        public bool DisableStoryBoard { get; set; }
        public bool DisableVideo { get; set; }
        public bool VisualOverride { get; set; }
        public short OldUnknown1 { get; set; }
        public byte ManiaScrollSpeed { get; set; }
    }
}
