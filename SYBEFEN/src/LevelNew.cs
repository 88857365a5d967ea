/*
 * Holds one music level's metadata and note list, serialized whole to indented JSON with
 * Newtonsoft. Save writes LevelName.txt into Resources/Levels under the application data path, and
 * Load reads it back through Resources by the same name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class LevelNew
{
	public string LevelName = "need_to_name_this_level";
	public string Id;
	public string MusicName;
	public string MadeBy;
	public string AboutLevelFreeText;
	public string LicenseFreeText;
	public string ListenLink;
	public string VisitLink;
	public string LicenseLink;
	public int MusicBPM;
    public string MusicNameStart;
    public string MusicNameGame;
    public string MusicNameFinish;
	public List<Note> Notes = new List<Note>();

	public LevelNew() {
		// Id is this instance's hash code as text, so it is not guaranteed to be unique. When a
		// level is deserialized, the stored Id replaces it.
		Id = GetHashCode().ToString();
	}

	public LevelNew(string levelName, string musicName, string madeBy, int musicBPM, string musicNameStart, string musicNameGame, string musicNameFinish)
	{
		LevelName = levelName;
		MusicName = musicName;
		MadeBy = madeBy;
		MusicBPM = musicBPM;
        MusicNameStart = musicNameStart;
        MusicNameGame = musicNameGame;
        MusicNameFinish = musicNameFinish;
		Id = GetHashCode().ToString();
	}

	public void AddNote(Note note)
	{
		Notes.Add(note);
	}

	public List<Note> GetNotes()
	{
		return Notes;
	}

	public List<Note> GetNotesSorted()
	{
		// Returns a new list ordered by display time, whereas GetNotes returns the live list that
		// callers can change.
		return Notes.OrderBy(x => x.DisplayOnTimeFromStart).ToList();
	}

	public void Save()
	{
		string filePath = Application.dataPath + "/Resources/Levels/" + LevelName + ".txt";

		string levelData = JsonConvert.SerializeObject(this, Formatting.Indented);
		// CreateText overwrites an existing file of the same name; the Levels folder must already
		// exist.
		StreamWriter writer = File.CreateText(filePath);

		writer.Write(levelData);
		writer.Dispose();
	}

	public static LevelNew Load(string levelName)
	{
		// Load from Resources so it works on mobile too
		string fileName = "Levels/" + levelName;
		// Returns null when no TextAsset with that name exists in Resources.
		TextAsset levelFile = Resources.Load(fileName) as TextAsset;
		if (levelFile != null)
		{
			string levelData = levelFile.text;
			return JsonConvert.DeserializeObject<LevelNew>(levelData);
		}
		return null;
	}

	public static LevelNew CreateFromJson(string json)
	{
		return JsonConvert.DeserializeObject<LevelNew>(json);
	}
}
