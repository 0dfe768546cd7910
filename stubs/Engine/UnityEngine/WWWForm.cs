// Stands in for Unity's UnityEngine.WWWForm: form fields sent url-encoded, or as multipart once binary data is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = Guid.NewGuid().ToString("N");
        bool multipart;

        public void AddField(string fieldName, string value) { fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded",
                };
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                void Put(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    if (!multipart)
                    {
                        Put((ms.Length > 0 ? "&" : "") + Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    Put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Put(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType + "\r\n\r\n" : "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    ms.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                if (multipart)
                {
                    Put("--" + boundary + "--\r\n");
                }
                return ms.ToArray();
            }
        }
    }
}
