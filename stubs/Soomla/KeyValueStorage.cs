// Stands in for Soomla's KeyValueStorage: its key/value pairs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Soomla
{
	public static class KeyValueStorage
	{
		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "soomla_storage.json"); }
		}

		public static string GetValue(string key)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : null;
		}

		public static void SetValue(string key, string val)
		{
			Dictionary<string, string> values = Load();
			values[key] = val;
			Directory.CreateDirectory(Application.persistentDataPath);
			// Values go to a plain JSON file here, where Soomla's own storage encrypts them, and
			// each call rewrites the whole file.
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
		}

		/// <summary>
		/// Wipes every stored value.
		/// </summary>
		public static void Purge()
		{
			if (File.Exists(FilePath))
			{
				File.Delete(FilePath);
			}
		}

		private static Dictionary<string, string> Load()
		{
			return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}
	}
}
