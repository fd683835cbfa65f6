// Stand-in for the Unity engine's WWW: the request is made when it is created and has completed
// when the constructor returns. HttpClient honours the http_proxy setting.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;
		readonly byte[] bytes = new byte[0];
		public readonly string error;
		public bool isDone { get { return true; } }
		
		public WWW(string url) {
			this.url = url;
			try {
				HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if(!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; }
			} catch(Exception e) {
				error = e.GetBaseException().Message;
			}
		}
		
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		
		public Texture2D texture { get { return new Texture2D { name = Path.GetFileName(url) }; } }
	}
}
