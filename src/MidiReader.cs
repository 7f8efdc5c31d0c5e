using System.Collections.Generic;
using System.IO;
using NAudio.Midi;
using UnityEngine;

namespace MidiTools
{
    /// <summary>
    /// Reads a song's note mapping: a standard MIDI file in Resources under midi/, whose note-ons
    /// are the notes to play.
    /// </summary>
    public static class MidiReader
    {
        /// <summary>
        /// The note-on times in song seconds, in order, shifted by mapDelay. A mapping that is
        /// missing gives no notes.
        /// </summary>
        public static MusicNote[] GetMusicNoteArray(string midiMappingName, float mapDelay)
        {
            TextAsset mapping = Resources.Load<TextAsset>("midi/" + midiMappingName);
            if (mapping == null)
            {
                return new MusicNote[0];
            }
            MidiFile midi = new MidiFile(new MemoryStream(mapping.bytes), false);

            SortedDictionary<long, int> tempos = new SortedDictionary<long, int>();
            List<long> noteTicks = new List<long>();
            foreach (IList<MidiEvent> track in midi.Events)
            {
                foreach (MidiEvent e in track)
                {
                    if (e is TempoEvent tempo)
                    {
                        tempos[tempo.AbsoluteTime] = tempo.MicrosecondsPerQuarterNote;
                    }
                    else if (e is NoteOnEvent note && note.Velocity > 0)
                    {
                        noteTicks.Add(note.AbsoluteTime);
                    }
                }
            }
            noteTicks.Sort();

            MusicNote[] notes = new MusicNote[noteTicks.Count];
            for (int i = 0; i < notes.Length; i++)
            {
                notes[i] = new MusicNote(TicksToSeconds(noteTicks[i], tempos, midi.DeltaTicksPerQuarterNote) + mapDelay, NoteType.standard);
            }
            return notes;
        }

        /// <summary>
        /// Adds up the time of each tempo's stretch (120 beats a minute until the first tempo).
        /// </summary>
        static float TicksToSeconds(long ticks, SortedDictionary<long, int> tempos, int ticksPerQuarter)
        {
            double seconds = 0;
            long lastTick = 0;
            int microsPerQuarter = 500000;
            foreach (KeyValuePair<long, int> t in tempos)
            {
                if (t.Key >= ticks)
                {
                    break;
                }
                seconds += (t.Key - lastTick) * (double)microsPerQuarter / ticksPerQuarter / 1e6;
                lastTick = t.Key;
                microsPerQuarter = t.Value;
            }
            seconds += (ticks - lastTick) * (double)microsPerQuarter / ticksPerQuarter / 1e6;
            return (float)seconds;
        }
    }
}
