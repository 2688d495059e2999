using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace QuaviNia.XTime.Helper;

/// <summary>
/// JSON 序列化
/// </summary>
public static class JsonHelper
{
    private static readonly JsonSerializerOptions Options = new() { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

    public static string SerializeObject(object value)
    {
        return JsonSerializer.Serialize(value, Options);
    }

    /// <summary>
    /// Returns default for null or text that does not parse as T.
    /// </summary>
    public static T? Deserialize<T>(string? json)
    {
        if (json == null)
        {
            return default;
        }

        try
        {
            return JsonSerializer.Deserialize<T>(json);
        }
        catch (JsonException)
        {
            return default;
        }
    }
}
