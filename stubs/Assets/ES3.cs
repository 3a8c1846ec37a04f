// Stand-in for the Easy Save 3 asset: Save and Load of keyed values in SaveFile.es3 (JSON) in
// Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static Dictionary<string, JsonElement> Read() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
        : new Dictionary<string, JsonElement>();

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, JsonElement> data = Read();
        data[key] = JsonSerializer.SerializeToElement(value, options);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
    }

    public static T Load<T>(string key, T defaultValue)
        => Read().TryGetValue(key, out JsonElement e) ? e.Deserialize<T>(options) : defaultValue;
}
