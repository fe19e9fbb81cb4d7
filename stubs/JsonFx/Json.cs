/*
 * Stand-in for the JsonFx library's JsonFx.Json (not JsonFx's code), which NuGet does not serve:
 * it hands on to System.Text.Json, public fields included. Malformed JSON throws
 * JsonDeserializationException.
 */
using System;
using System.Text.Json;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		public static string Serialize(object value) => JsonSerializer.Serialize(value, value.GetType(), JsonReader.Options);
	}

	public static class JsonReader
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
		public static T Deserialize<T>(string value)
		{
			try { return JsonSerializer.Deserialize<T>(value, Options); }
			catch (JsonException e) { throw new JsonDeserializationException(e.Message, e); }
		}
	}

	public class JsonDeserializationException : Exception
	{
		public JsonDeserializationException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>Names a type or member in JSON; System.Text.Json names by the member itself.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute(string name) { }
	}
}
