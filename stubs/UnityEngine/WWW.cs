// Stand-in for the engine's downloads and asset bundles (the engine does not run here). The
// engine's bundle format can't be read here, so a bundle is a zip archive: an entry NAME.png or
// NAME.jpg is the texture NAME; any other entry NAME is the model NAME, one part when its text is
// empty, else one part with a collider for each line.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient http = new HttpClient();
		public readonly string url;
		readonly byte[] bytes;
		AssetBundle bundle;
		public readonly string error;

		/// <summary>Loads at once, file:// from the file and http:// from the web; a failure sets error.</summary>
		public WWW(string url){
			this.url = url;
			try {
				bytes = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : http.GetByteArrayAsync(url).Result;
			} catch(Exception e) {
				error = e.Message;
			}
		}

		public bool isDone { get { return true; } }

		public Texture2D texture {
			get {
				Texture2D image = new Texture2D(2, 2);
				image.LoadImage(bytes);
				return image;
			}
		}

		public AssetBundle assetBundle { get { return bundle ?? (bundle = new AssetBundle(bytes)); } }
	}

	public class AssetBundle : Object {
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal AssetBundle(byte[] data){
			foreach(ZipArchiveEntry entry in new ZipArchive(new MemoryStream(data)).Entries){
				MemoryStream content = new MemoryStream();
				entry.Open().CopyTo(content);
				string extension = Path.GetExtension(entry.Name);
				if(extension == ".png" || extension == ".jpg"){
					Texture2D texture = new Texture2D(2, 2);
					texture.name = Path.GetFileNameWithoutExtension(entry.Name);
					texture.LoadImage(content.ToArray());
					assets[texture.name] = texture;
					continue;
				}
				GameObject model = new GameObject(entry.Name, false);
				model.AddComponent<Renderer>();
				foreach(string line in Encoding.UTF8.GetString(content.ToArray()).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)){
					GameObject part = new GameObject(line, false);
					part.AddComponent<Renderer>();
					part.AddComponent<Collider>();
					part.transform.parent = model.transform;
				}
				assets[entry.Name] = model;
			}
		}

		public Object Load(string name){
			Object asset;
			assets.TryGetValue(name, out asset);
			return asset;
		}

		public AssetBundleRequest LoadAsync(string name, Type type){
			GameObject model = Load(name) as GameObject;
			return new AssetBundleRequest { asset = model != null ? model.transform : null };
		}

		/// <summary>Nothing more loads from the bundle; with unloadAllLoadedObjects its models and textures are
		/// destroyed too. Copies made in the scene stay.</summary>
		public void Unload(bool unloadAllLoadedObjects){
			foreach(Object asset in assets.Values){
				if(unloadAllLoadedObjects){
					Destroy(asset);
				}
			}
			assets.Clear();
		}
	}

	public class AssetBundleRequest {
		public Object asset;
	}
}
