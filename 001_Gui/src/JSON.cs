/*
 * JsonEncode fills one StringBuilder through recursive Encode calls. Each call picks a form by
 * testing the value's type in a fixed order. The output has no whitespace. Enums and characters
 * come out as strings, and any unrecognized object as its ToString text in quotes. EncodeString
 * does the quoting and escaping for every string and key.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Writes dictionaries, lists, strings, numbers, booleans and null as JSON text.
/// </summary>
public static class JSON
{
    public static string JsonEncode(object value)
    {
        StringBuilder builder = new StringBuilder();
        Encode(value, builder);
        return builder.ToString();
    }

    private static void Encode(object value, StringBuilder builder)
    {
        if (value == null)
        {
            builder.Append("null");
        }
        else if (value is string || value is char || value is Enum)
        {
            // Enums are written by name, e.g. InputDevice.Joystick as "Joystick".
            EncodeString(value.ToString(), builder);
        }
        else if (value is bool)
        {
            builder.Append((bool)value ? "true" : "false");
        }
        else if (value is IDictionary)
        {
            // IDictionary is tested before IEnumerable because a dictionary is also enumerable and
            // would otherwise come out as an array of entries.
            IDictionary dictionary = (IDictionary)value;
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                // Keys always go through ToString, so an integer key 5 is written as "5".
                EncodeString(entry.Key.ToString(), builder);
                builder.Append(':');
                Encode(entry.Value, builder);
            }
            builder.Append('}');
        }
        else if (value is IEnumerable)
        {
            // Strings are enumerable too, which is why the string branch must come earlier.
            builder.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                Encode(item, builder);
            }
            builder.Append(']');
        }
        else if (value is IConvertible)
        {
            // The invariant culture keeps 1.5 from being written as 1,5. Bool is caught earlier
            // because it is IConvertible too.
            builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else
        {
            EncodeString(value.ToString(), builder);
        }
    }

    private static void EncodeString(string text, StringBuilder builder)
    {
        builder.Append('"');
        foreach (char c in text)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        builder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
        builder.Append('"');
    }
}
