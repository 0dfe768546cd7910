// Stands in for the MiniJSON helper shipped with the ShareSDK Unity plugin: encodes Hashtables, lists, strings and numbers as JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace cn.sharesdk.unity3d
{
    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            var sb = new StringBuilder();
            Write(sb, json);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    WriteString(sb, s);
                    break;
                case char c:
                    WriteString(sb, c.ToString());
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case Enum e:
                    WriteString(sb, e.ToString());
                    break;
                case IDictionary d:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry kv in d)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, kv.Key.ToString());
                        sb.Append(':');
                        Write(sb, kv.Value);
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (object item in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(sb, item);
                    }
                    sb.Append(']');
                    break;
                case IConvertible n when n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Decimal:
                    double dv = n.ToDouble(CultureInfo.InvariantCulture);
                    sb.Append(double.IsFinite(dv) ? n.ToString(CultureInfo.InvariantCulture) : "null");
                    break;
                default:
                    // Any other type is written as the JSON string of its ToString(); MiniJSON's
                    // jsonEncode fails on a value it cannot serialize and returns null.
                    WriteString(sb, v.ToString());
                    break;
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
