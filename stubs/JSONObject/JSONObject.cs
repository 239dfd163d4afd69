// Stand-in for the JSONObject plug-in (a JSON tree with fields, arrays and values); parsing and printing go through System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public long i;
	public bool b;
	bool integer;

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		type = t;
	}

	public JSONObject(string json)
	{
		if (string.IsNullOrWhiteSpace(json))
			return;
		try {
			using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Read(document.RootElement);
		} catch (JsonException e) {
			System.Console.WriteLine("JSONObject: cannot parse JSON: " + e.Message);
		}
	}

	void Read(JsonElement element)
	{
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach (JsonProperty property in element.EnumerateObject()) {
				var field = new JSONObject();
				field.Read(property.Value);
				keys.Add(property.Name);
				list.Add(field);
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach (JsonElement item in element.EnumerateArray()) {
				var value = new JSONObject();
				value.Read(item);
				list.Add(value);
			}
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			integer = element.TryGetInt64(out i);
			n = integer ? i : (float)element.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = element.GetBoolean();
			break;
		}
	}

	public int Count { get { return list.Count; } }

	public JSONObject this[int index] { get { return list[index]; } }

	public JSONObject this[string name] { get { return GetField(name); } }

	public void Add(JSONObject value)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(value);
	}

	public void AddField(string name, JSONObject value)
	{
		if (type != Type.OBJECT) {
			type = Type.OBJECT;
			list.Clear();
			keys.Clear();
		}
		keys.Add(name);
		list.Add(value ?? new JSONObject());
	}

	public void AddField(string name, string value)
	{
		AddField(name, value == null ? new JSONObject() : new JSONObject(Type.STRING) { str = value });
	}

	public void AddField(string name, float value)
	{
		AddField(name, new JSONObject(Type.NUMBER) { n = value, i = (long)value });
	}

	public void AddField(string name, int value)
	{
		AddField(name, (long)value);
	}

	public void AddField(string name, long value)
	{
		AddField(name, new JSONObject(Type.NUMBER) { n = value, i = value, integer = true });
	}

	public void AddField(string name, bool value)
	{
		AddField(name, new JSONObject(Type.BOOL) { b = value });
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	public JSONObject GetField(string name)
	{
		int index = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		return index < 0 ? null : list[index];
	}

	public string print()
	{
		using (var stream = new MemoryStream()) {
			using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
				Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter writer)
	{
		switch (type) {
		case Type.OBJECT:
			writer.WriteStartObject();
			for (int index = 0; index < list.Count; index++) {
				writer.WritePropertyName(keys[index]);
				list[index].Write(writer);
			}
			writer.WriteEndObject();
			break;
		case Type.ARRAY:
			writer.WriteStartArray();
			foreach (JSONObject value in list)
				value.Write(writer);
			writer.WriteEndArray();
			break;
		case Type.STRING:
			writer.WriteStringValue(str ?? string.Empty);
			break;
		case Type.NUMBER:
			if (integer)
				writer.WriteNumberValue(i);
			else if (float.IsFinite(n))
				writer.WriteNumberValue(n);
			else
				writer.WriteNumberValue(0);
			break;
		case Type.BOOL:
			writer.WriteBooleanValue(b);
			break;
		default:
			writer.WriteNullValue();
			break;
		}
	}

	public override string ToString()
	{
		return print();
	}
}
