// Stand-in for FirebaseCSharp (the Firebase realtime database over REST): the tree is a local JSON file (the host path); answers come on a later frame on the game thread.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace FirebaseCSharp
{
	public class Firebase
	{
		public event Action<Firebase, DataSnapshot> OnFetchSuccess;
		public event Action<Firebase, FirebaseError> OnFetchFailed;
		public event Action<Firebase, DataSnapshot> OnUpdateSuccess;
		public event Action<Firebase, FirebaseError> OnUpdateFailed;

		private readonly string file;
		private readonly string[] keys;

		private Firebase(string file, string[] keys)
		{
			this.file = file;
			this.keys = keys;
		}

		// host: the database file; the credential is not checked.
		public static Firebase CreateNew(string host, string credential)
		{
			return new Firebase(Path.GetFullPath(host), new string[0]);
		}

		public Firebase Child(string path)
		{
			return new Firebase(file, keys.Concat(path.Split('/')).ToArray());
		}

		public void GetValue()
		{
			Host.NextFrame(() =>
			{
				JToken value;
				try
				{
					value = Load();
					foreach (string key in keys)
					{
						value = value is JObject ? value[key] : null;
					}
				}
				catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
				{
					if (OnFetchFailed != null) OnFetchFailed(this, new FirebaseError(e.Message));
					return;
				}
				if (OnFetchSuccess != null) OnFetchSuccess(this, new DataSnapshot(value));
			});
		}

		public void SetValue(object value)
		{
			Host.NextFrame(() =>
			{
				JToken token = JToken.FromObject(value);
				try
				{
					JObject root = Load();
					JObject node = root;
					for (int i = 0; i < keys.Length - 1; i++)
					{
						if (!(node[keys[i]] is JObject))
						{
							node[keys[i]] = new JObject();
						}
						node = (JObject)node[keys[i]];
					}
					node[keys[keys.Length - 1]] = token;
					File.WriteAllText(file, root.ToString());
				}
				catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
				{
					if (OnUpdateFailed != null) OnUpdateFailed(this, new FirebaseError(e.Message));
					return;
				}
				if (OnUpdateSuccess != null) OnUpdateSuccess(this, new DataSnapshot(token));
			});
		}

		private JObject Load()
		{
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
		}
	}

	public class DataSnapshot
	{
		// The value at the path: a plain value for a leaf, the subtree for a node, null where nothing is stored.
		public object RawValue { get; private set; }

		public DataSnapshot(JToken token)
		{
			RawValue = token is JValue ? ((JValue)token).Value : token;
		}
	}

	public class FirebaseError
	{
		public string Message { get; private set; }

		public FirebaseError(string message)
		{
			Message = message;
		}
	}
}
