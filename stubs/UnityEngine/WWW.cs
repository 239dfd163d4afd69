// Stand-in for Unity's WWW (a real HTTP GET or file:// read in the background) and AssetBundle (Unity's bundle format is not read).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset;
	}

	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task<byte[]> task;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public string url;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Load(url));
		}

		static byte[] Load(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return File.ReadAllBytes(new Uri(url).LocalPath);
			using (HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult()) {
				if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
				return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		// Simulated time: the download takes no game time.
		internal bool WaitDone()
		{
			((IAsyncResult)task).AsyncWaitHandle.WaitOne();
			return true;
		}

		public string error
		{
			get { return task.IsFaulted ? (task.Exception.InnerException ?? task.Exception).Message : null; }
		}

		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }

		public string text
		{
			get {
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Texture2D texture
		{
			get {
				if (m_Texture != null) return m_Texture;
				byte[] b = bytes;
				int w = 8, h = 8;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') {
					w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				} else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8) {
					for (int i = 2; i + 8 < b.Length;) {
						if (b[i] != 0xFF) { i++; continue; }
						int marker = b[i + 1];
						if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
							h = b[i + 5] << 8 | b[i + 6];
							w = b[i + 7] << 8 | b[i + 8];
							break;
						}
						i += 2 + (b[i + 2] << 8 | b[i + 3]);
					}
				}
				m_Texture = new Texture2D(w, h);
				m_Texture.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get { return m_Bundle ?? (m_Bundle = isDone && error == null ? new AssetBundle() : null); }
		}
	}
}
