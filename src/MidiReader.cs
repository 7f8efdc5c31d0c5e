using System;

namespace MidiTools
{
    public static class MidiReader
    {
        public static MusicNote[] GetMusicNoteArray(string midiMappingName, float mapDelay) { throw new NotImplementedException(); }
    }
}
