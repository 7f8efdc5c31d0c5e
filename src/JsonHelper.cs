using System.Text.Json;

/// <summary>
/// Writes an array as JSON, wrapped in an object under "Items", since a bare array is not a JSON
/// object.
/// </summary>
public static class JsonHelper
{
    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonSerializer.Serialize(wrapper, new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
    }

    private class Wrapper<T>
    {
        public T[] Items;
    }
}
