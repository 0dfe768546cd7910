// Stands in for Unity's UnityEngine.WWWForm: form fields sent url-encoded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();

        public void AddField(string fieldName, string value) { fields.Add((fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = "application/x-www-form-urlencoded",
                };
            }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var f in fields)
                {
                    sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(f.name)).Append('=').Append(Uri.EscapeDataString(f.value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
