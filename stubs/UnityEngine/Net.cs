// Stand-in for the Unity engine (not Unity itself): WWW and WWWForm over real HTTP, finished at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value){ fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i){ AddField(fieldName, i.ToString()); }
	}

	// The request runs when the object is made, so it is done before the first yield returns.
	public class WWW {
		// Seconds a request may take before it counts as failed.
		public static double TimeOut = 3;
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(TimeOut) };
		private byte[] data = new byte[0];
		public string url;
		public string error;
		public bool isDone = true;
		public float progress = 1f;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form){
			this.url = url.Contains("://") ? url : "http://" + url;
			try{
				if(this.url.StartsWith("file://")){
					data = File.ReadAllBytes(this.url.Substring("file://".Length));
					return;
				}
				HttpResponseMessage response = form == null
					? client.GetAsync(this.url).Result
					: client.PostAsync(this.url, new FormUrlEncodedContent(form.fields)).Result;
				data = response.Content.ReadAsByteArrayAsync().Result;
				if(!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}catch(Exception e){
				error = (e.InnerException ?? e).Message;
			}
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		// A failed load gives a blank texture, as the engine gives a placeholder one.
		public Texture2D texture { get { return error == null && data.Length > 0 ? new Texture2D(data) : new Texture2D(); } }
	}
}
