// Stand-in for UnityEngine.WWWForm: collects fields and files as a multipart form body (nothing is sent).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public partial class WWWForm
	{
		private readonly string boundary = "standin-" + System.Guid.NewGuid().ToString("N");
		private readonly List<(string name, byte[] data, string fileName, string mimeType)> parts = new List<(string, byte[], string, string)>();

		public void AddField(string aFieldName, string aValue) { parts.Add((aFieldName, Encoding.UTF8.GetBytes(aValue ?? ""), null, "text/plain; charset=utf-8")); }
		public void AddField(string aFieldName, int aValue) { AddField(aFieldName, aValue.ToString()); }
		public void AddBinaryData(string aFieldName, byte[] aContents) { AddBinaryData(aFieldName, aContents, null, null); }
		public void AddBinaryData(string aFieldName, byte[] aContents, string aFileName) { AddBinaryData(aFieldName, aContents, aFileName, null); }

		public void AddBinaryData(string aFieldName, byte[] aContents, string aFileName, string aMimeType)
		{
			parts.Add((aFieldName, aContents ?? new byte[0], aFileName ?? aFieldName + ".dat", aMimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			// Always multipart in this stub, even when only text fields were added. Unity sends
			// such a form as application/x-www-form-urlencoded, with its data url-encoded to
			// match.
			get { return new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=\"" + boundary + "\"" } }; }
		}

		// The fields' values and files' bytes by field name (for stand-ins that receive the form).
		internal Dictionary<string, byte[]> Fields
		{
			get
			{
				Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
				foreach (var part in parts)
				{
					fields[part.name] = part.data;
				}
				return fields;
			}
		}

		public byte[] data
		{
			get
			{
				using (MemoryStream body = new MemoryStream())
				{
					foreach (var part in parts)
					{
						string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + part.name + "\"" + (part.fileName != null ? "; filename=\"" + part.fileName + "\"" : "") + "\r\nContent-Type: " + part.mimeType + "\r\n\r\n";
						byte[] headBytes = Encoding.UTF8.GetBytes(head);
						body.Write(headBytes, 0, headBytes.Length);
						body.Write(part.data, 0, part.data.Length);
						body.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
					}
					byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
					body.Write(end, 0, end.Length);
					return body.ToArray();
				}
			}
		}
	}
}
