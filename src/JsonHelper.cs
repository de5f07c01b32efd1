using UnityEngine;

/// <summary>
/// Reads a top-level JSON array, which JsonUtility cannot, by wrapping it in an object.
/// </summary>
public static class JsonHelper
{
    public static T[] getJsonArray<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}").array;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
