// Stand-in for the Unity engine's web requests: WWW and WWWForm; a request is answered at once by
// the in-process handler registered in StubHost.Web for the URL's host (unknown host: an error).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal Dictionary<string, string> _fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) { _fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { _fields[fieldName] = i.ToString(CultureInfo.InvariantCulture); }
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		string _url, _text = "", _error;

		public WWW(string url) : this(url, null)
		{
		}

		/// <summary>
		/// A GET without a form, a POST with one.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			_url = url;
			Uri uri;
			Func<string, Dictionary<string, string>, string> handler;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !StubHost.Web.TryGetValue(uri.Host, out handler))
			{
				_error = "unknown host";
				return;
			}
			string text;
			try
			{
				text = handler(url, form == null ? null : form._fields);
			}
			catch (Exception e)
			{
				_error = e.Message;
				return;
			}
			if (text == null)
				_error = "404";
			else
				_text = text;
		}

		public string url { get { return _url; } }
		public bool isDone { get { return true; } }
		public string error { get { return _error; } }
		public string text { get { return _text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(_text); } }

		/// <summary>
		/// A blank picture (8x8 after an error, as Unity's placeholder).
		/// </summary>
		public Texture2D texture { get { return _error == null ? new Texture2D(50, 50) : new Texture2D(8, 8); } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
	}
}
