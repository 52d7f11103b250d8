// Stand-in for UnityEngine.WWWForm: form fields posted by WWW, url-encoded.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Joins the added fields into a url-encoded POST body with a matching Content-Type.
	/// </summary>
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => System.Uri.EscapeDataString(f.Key) + "=" + System.Uri.EscapeDataString(f.Value ?? "")))); }
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
