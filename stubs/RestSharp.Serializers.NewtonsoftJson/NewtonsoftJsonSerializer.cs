// Stand-in for RestSharp.Serializers.NewtonsoftJson (not served here): serializes and deserializes
// request and response bodies with Newtonsoft.Json.
using Newtonsoft.Json;
using RestSharp.Serializers;

namespace RestSharp.Serializers.NewtonsoftJson;

public class JsonNetSerializer(JsonSerializerSettings? settings = null) : IRestSerializer, ISerializer, IDeserializer
{
    private readonly JsonSerializer _serializer = JsonSerializer.Create(settings ?? new JsonSerializerSettings());

    public ISerializer Serializer => this;
    public IDeserializer Deserializer => this;
    public string[] AcceptedContentTypes => ContentType.JsonAccept;
    public SupportsContentType SupportsContentType => contentType => contentType.Value.Contains("json", StringComparison.OrdinalIgnoreCase);
    public DataFormat DataFormat => DataFormat.Json;
    public ContentType ContentType { get; set; } = ContentType.Json;

    public string? Serialize(Parameter parameter) => Serialize(parameter.Value);

    public string? Serialize(object? obj)
    {
        if (obj == null) return null;
        using var writer = new StringWriter();
        _serializer.Serialize(writer, obj);
        return writer.ToString();
    }

    public T? Deserialize<T>(RestResponse response)
    {
        if (string.IsNullOrEmpty(response.Content)) return default;
        using var reader = new JsonTextReader(new StringReader(response.Content));
        return _serializer.Deserialize<T>(reader);
    }
}

public static class RestClientExtensions
{
    public static SerializerConfig UseNewtonsoftJson(this SerializerConfig config, JsonSerializerSettings? settings = null)
        => config.UseSerializer(() => new JsonNetSerializer(settings));
}
