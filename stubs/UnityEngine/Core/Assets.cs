// Stand-in for Unity's assets and their loading: TextAsset (a real file's text and bytes), the art
// types (Texture2D, Sprite, Material, Shader, AudioClip, Font, Mesh: blank placeholders holding
// their names and sizes), Resources (files under a folder the host sets), AsyncOperation and its
// requests, WWW and WWWForm (a real HTTP request through HttpClient, or a file read for a path or
// file:// address), and AssetBundle.
//
// Asset bundle format of this stand-in: a zip archive. Each entry is one asset; its entry name is
// the asset's path (e.g. "Assets/GameData/CSVData/items.bytes"). LoadAsset(name) takes the entry
// whose full name, or whose file name with or without extension, equals name (ignoring case).
// Entries with the extensions .txt .bytes .csv .json .xml .dat .html are TextAssets (text and
// bytes of the entry); any other asked-for type (Sprite, GameObject, Material ...) is a blank
// placeholder of that type named after the entry (a GameObject prefab the host registered by
// that path or name is used instead, when there is one; else a blank GameObject, kept for the
// next load of that name). An asset that the bundle lacks is, as in Resources, a blank
// placeholder of the asked type (art), or null when a TextAsset is asked: the bundles of art
// are empty archives, since no art exists here.
//
// A prefab that the host did not register is a blank GameObject, unless the host gave a rule for
// its folder (Host.RegisterPrefabRule): then the rule builds it from its name at its first load.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum SpriteMeshType { FullRect, Tight }

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A blank picture: it keeps its size and the bytes it was given, and draws nothing.</summary>
	public class Texture2D : Texture
	{
		byte[] encoded;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public bool LoadImage(byte[] data) { encoded = data; ReadPngSize(); return true; }
		public void SetPixel(int x, int y, Color color) { }
		public void SetPixels(Color[] colors) { }
		public Color GetPixel(int x, int y) { return Color.white; }
		public Color[] GetPixels() { return new Color[width * height]; }
		public void Apply() { }
		public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }

		void ReadPngSize()
		{
			if (encoded != null && encoded.Length >= 24 && encoded[1] == 'P' && encoded[2] == 'N' && encoded[3] == 'G')
			{
				width = (encoded[16] << 24) | (encoded[17] << 16) | (encoded[18] << 8) | encoded[19];
				height = (encoded[20] << 24) | (encoded[21] << 16) | (encoded[22] << 8) | encoded[23];
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }

		public Sprite() { texture = new Texture2D(4, 4); rect = new Rect(0f, 0f, 4f, 4f); }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (all names exist here: nothing is drawn).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.properties) properties[p.Key] = p.Value;
		}
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int renderQueue { get; set; } = 2000;

		T Get<T>(string name, T fallback) { object v; return properties.TryGetValue(name, out v) && v is T ? (T)v : fallback; }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { properties[name] = value; }
		public int GetInt(string name) { return Get(name, 0); }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { properties[name + ":offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + ":offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { properties[name + ":scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + ":scale", Vector2.one); }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public bool HasProperty(string name) { return properties.ContainsKey(name); }
		public void EnableKeyword(string keyword) { properties["keyword:" + keyword] = true; }
		public void DisableKeyword(string keyword) { properties.Remove("keyword:" + keyword); }
		public bool IsKeywordEnabled(string keyword) { return properties.ContainsKey("keyword:" + keyword); }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get { return 0; } }
		public int channels { get { return 2; } }
		public int frequency { get { return 44100; } }
	}

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public FontStyle style;
		public int advance { get; set; }
	}

	/// <summary>A font with no glyphs: every character is half the font size wide (as Text measures).</summary>
	public class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public int fontSize { get; set; } = 14;
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, fontSize, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			int s = size == 0 ? fontSize : size;
			info = new CharacterInfo { index = ch, size = s, style = style, advance = Mathf.RoundToInt(s * 0.5f) };
			return true;
		}
		public bool HasCharacter(char c) { return true; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
	}

	/// <summary>Makes the placeholders and text assets that loads hand out.</summary>
	internal static class AssetFactory
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".csv", ".json", ".xml", ".dat", ".html", ".htm", ".yaml" };
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Func<string, Action<GameObject>>> prefabRules = new Dictionary<string, Func<string, Action<GameObject>>>(StringComparer.OrdinalIgnoreCase);

		internal static bool IsText(string fileName) { return Array.IndexOf(textExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0; }

		/// <summary>An object of the asked type for an asset of that name: the text itself, a
		/// registered prefab, or a blank placeholder; null if the type can't stand for it.</summary>
		internal static Object Make(string assetName, Type type, Func<byte[]> bytes)
		{
			string shortName = Path.GetFileNameWithoutExtension(assetName);
			if (IsText(assetName) && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(shortName, bytes());
			if (type == typeof(Object) && bytes != null && IsText(assetName)) return new TextAsset(shortName, bytes());
			return Placeholder(assetName, type);
		}

		internal static Object Placeholder(string path, Type type)
		{
			string shortName = Path.GetFileNameWithoutExtension(path);
			GameObject prefab;
			if (typeof(GameObject) == type || typeof(Object) == type || typeof(Component).IsAssignableFrom(type))
			{
				if (!prefabs.TryGetValue(path, out prefab) && !prefabs.TryGetValue(shortName, out prefab)) prefab = null;
				if (prefab == null)
				{
					Func<string, Action<GameObject>> rule;
					Action<GameObject> build = prefabRules.TryGetValue(Path.GetDirectoryName(path).Replace('\\', '/'), out rule) ? rule(shortName) : null;
					Engine.creatingAssets++;
					try { prefab = new GameObject(shortName); if (build != null) build(prefab); }
					finally { Engine.creatingAssets--; }
					prefabs[path] = prefab;
				}
				if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
				Component c = prefab.GetComponent(type);
				if (c == null && !type.IsAbstract && !type.IsInterface)
				{
					Engine.creatingAssets++;
					try { c = prefab.AddComponent(type); }
					finally { Engine.creatingAssets--; }
				}
				return c;
			}
			Object o;
			if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
			else if (type == typeof(Material)) o = new Material(Shader.Find("Sprites/Default"));
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Font)) o = new Font();
			else if (type == typeof(TextAsset)) return null;
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
			else return null;
			o.name = shortName;
			return o;
		}
	}

	public static class Resources
	{
		/// <summary>The folder that stands for the game's Resources folders (the host sets it).</summary>
		public static string RootPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

		static string FindFile(string path)
		{
			string full = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")) return f;
			return null;
		}

		/// <summary>A text asset from a file under RootPath (path without extension); for the art types a
		/// blank placeholder; for a GameObject the prefab the host registered under that path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			if (file != null && AssetFactory.IsText(file))
			{
				Object t = AssetFactory.Make(file, systemTypeInstance, () => File.ReadAllBytes(file));
				if (t is TextAsset) return t;
			}
			return AssetFactory.Placeholder(path, systemTypeInstance);
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> l = new List<T>();
			string dir = Path.Combine(RootPath, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
				{
					if (f.EndsWith(".meta")) continue;
					T o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) as T;
					if (o != null) l.Add(o);
				}
			return l.ToArray();
		}
		public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
		public static void UnloadAsset(Object assetToUnload) { }
		public static Object[] FindObjectsOfTypeAll(Type type) { return new List<Object>(Engine.FindObjects(type, true)).ToArray(); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (Object o in Engine.FindObjects(typeof(T), true)) l.Add((T)o);
			return l.ToArray();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done;
		// A scene load waiting for its activation holds at 0.9, as Unity's does.
		internal float heldProgress;

		public AsyncOperation() { }
		internal AsyncOperation(bool done) { this.done = done; }

		public bool isDone { get { return done; } }
		public virtual float progress { get { return isDone ? 1f : heldProgress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal void SetDone() { done = true; }
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly Object loaded;
		internal ResourceRequest(Object asset) : base(true) { loaded = asset; }
		public Object asset { get { return loaded; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object[] loaded;
		internal AssetBundleRequest(Object[] assets) : base(true) { loaded = assets; }
		public Object asset { get { return loaded.Length > 0 ? loaded[0] : null; } }
		public Object[] allAssets { get { return loaded; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle bundle;
		internal AssetBundleCreateRequest(AssetBundle bundle) : base(true) { this.bundle = bundle; }
		public AssetBundle assetBundle { get { return bundle; } }
	}

	/// <summary>An asset bundle read from a zip archive (format in this file's top comment).</summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		AssetBundle(byte[] data)
		{
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.FullName.EndsWith("/")) continue;
					using (Stream s = e.Open())
					{
						MemoryStream m = new MemoryStream();
						s.CopyTo(m);
						entries[e.FullName] = m.ToArray();
					}
				}
		}

		/// <summary>The bundle in those bytes, or null (with an error logged) when they are no bundle.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try { return new AssetBundle(binary); }
			catch (InvalidDataException) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
		}
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			AssetBundle b = LoadFromMemory(File.ReadAllBytes(path));
			if (b != null) b.name = Path.GetFileName(path);
			return b;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }

		string FindEntry(string assetName)
		{
			if (entries.ContainsKey(assetName)) return assetName;
			foreach (string k in entries.Keys)
				if (string.Equals(Path.GetFileName(k), assetName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(k), assetName, StringComparison.OrdinalIgnoreCase)) return k;
			return null;
		}

		public bool Contains(string name) { return FindEntry(name) != null; }
		public string[] GetAllAssetNames() { return new List<string>(entries.Keys).ToArray(); }
		public Object mainAsset { get { foreach (string k in entries.Keys) return LoadAsset(k); return null; } }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			string key = FindEntry(name);
			return key == null ? AssetFactory.Placeholder(this.name + "/" + name, type) : AssetFactory.Make(key, type, () => entries[key]);
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { Object o = LoadAsset(name, type); return new AssetBundleRequest(o == null ? new Object[0] : new[] { o }); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (Object o in LoadAllAssets(typeof(T))) l.Add((T)o);
			return l.ToArray();
		}
		public Object[] LoadAllAssets(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (string k in entries.Keys) { Object o = LoadAsset(k, type); if (o != null && type.IsInstanceOfType(o)) l.Add(o); }
			return l.ToArray();
		}
		public AssetBundleRequest LoadAllAssetsAsync(Type type) { return new AssetBundleRequest(LoadAllAssets(type)); }
		public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); destroyed = true; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}

	/// <summary>A download: an http(s) address is fetched by HttpClient on a worker thread, a file path
	/// (or file:// address) is read; a coroutine yielding it waits until isDone.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		AssetBundle bundle;
		Texture2D tex;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(url, form == null ? null : new FormUrlEncodedContent(form.fields));
		}
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpContent content = null;
			if (postData != null)
			{
				content = new ByteArrayContent(postData);
				if (headers != null) foreach (KeyValuePair<string, string> h in headers) content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			task = Fetch(url, content);
		}

		static Task<byte[]> Fetch(string url, HttpContent post)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				return Task.Run(async () =>
				{
					HttpResponseMessage r = post == null ? await client.GetAsync(url) : await client.PostAsync(url, post);
					if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
					return await r.Content.ReadAsByteArrayAsync();
				});
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			return Task.Run(() => File.ReadAllBytes(path));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return isDone && error == null ? task.Result.Length : 0; } }
		public string error
		{
			get
			{
				if (!task.IsCompleted) return null;
				if (task.IsFaulted) { Exception e = task.Exception.GetBaseException(); return e.Message; }
				return null;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(4, 4); if (isDone && error == null) tex.LoadImage(bytes); }
				return tex;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && error == null) bundle = AssetBundle.LoadFromMemory(bytes);
				return bundle;
			}
		}
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
		public void Dispose() { }
	}
}
