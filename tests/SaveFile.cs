using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tests
{
    /// <summary>
    /// Reads and writes the game's save (the save file in saves/ in a data folder), so a test can
    /// see what a run kept or start a run from a prepared save.
    /// </summary>
    static class SaveFile
    {
        public static string PathIn(string data)
        {
            return Path.Combine(data, "saves", (string)typeof(SavableData).GetField("outputFile", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        }

#pragma warning disable SYSLIB0011
        public static SavableData Read(string data)
        {
            using (FileStream f = File.OpenRead(PathIn(data)))
            {
                return (SavableData)new BinaryFormatter().Deserialize(f);
            }
        }

        public static void Write(string data, SavableData save)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathIn(data)));
            using (FileStream f = File.Create(PathIn(data)))
            {
                new BinaryFormatter().Serialize(f, save);
            }
        }
#pragma warning restore SYSLIB0011

        public static T Field<T>(SavableData save, string name)
        {
            return (T)typeof(SavableData).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(save);
        }
    }
}
