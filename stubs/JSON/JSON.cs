// Stand-in for the small JSON writer the game's Json* pages use: named values kept in order, written out as a JSON object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSON
{
	static readonly JsonSerializerOptions Text = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();

	public object this[string key]
	{
		get
		{
			int index = fields.FindIndex(f => f.Key == key);
			return index < 0 ? null : fields[index].Value;
		}
		set
		{
			int index = fields.FindIndex(f => f.Key == key);
			if (index < 0)
			{
				fields.Add(new KeyValuePair<string, object>(key, value));
			}
			else
			{
				fields[index] = new KeyValuePair<string, object>(key, value);
			}
		}
	}

	public string serialized
	{
		get
		{
			StringBuilder text = new StringBuilder();
			Write(text, this);
			return text.ToString();
		}
	}

	static void Write(StringBuilder text, object value)
	{
		if (value == null)
		{
			text.Append("null");
		}
		else if (value is string)
		{
			text.Append(JsonSerializer.Serialize((string)value, Text));
		}
		else if (value is bool)
		{
			text.Append((bool)value ? "true" : "false");
		}
		else if (value is JSON)
		{
			JSON json = (JSON)value;
			text.Append('{');
			for (int i = 0; i < json.fields.Count; i++)
			{
				if (i > 0)
				{
					text.Append(',');
				}
				Write(text, json.fields[i].Key);
				text.Append(':');
				Write(text, json.fields[i].Value);
			}
			text.Append('}');
		}
		else if (value is IEnumerable)
		{
			text.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first)
				{
					text.Append(',');
				}
				first = false;
				Write(text, item);
			}
			text.Append(']');
		}
		else if (value is Enum || !(value is IFormattable))
		{
			Write(text, value.ToString());
		}
		else
		{
			text.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
	}
}
