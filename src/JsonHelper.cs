using System;

public static class JsonHelper
{
    public static string ToJson<T>(T[] array, bool prettyPrint) { throw new NotImplementedException(); }
}
