using System.Text.Json;

/// <summary>
/// Decodes JSON into the public fields and properties of a type, names matched in any case.
/// </summary>
public static class JSONUtils
{
    private static JsonSerializerOptions _options = new JsonSerializerOptions
    {
        IncludeFields = true,
        PropertyNameCaseInsensitive = true,
    };

    public static T Decode<T>(string json)
    {
        return JsonSerializer.Deserialize<T>(json, _options);
    }
}
