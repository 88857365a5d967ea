/*
 * Plays menu, level and finish music from three clip arrays indexed by the same page or level
 * number, and spawns boss targets from notes. FinishLevel plays the finish clip and, once it has
 * played through, SetLoopingAgain goes back to the looping start clip; PageSwitch cancels that
 * pending return. Spawned targets are newly instantiated each time rather than pooled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerateLevel : MonoBehaviour
{
    private List<Note> notes;
    private Queue<Note> notesQueue;

    private int beatsDone;
    private float tim;

    public GameObject tempGO;
    public GameObject noteHolder;

    public AudioClip[] StartLoopMusic;
    public AudioClip[] LevelMusic;
    public AudioClip[] FinishMusic;
    public AudioSource audioSource;

    int currentMusicIndex;
    
    public void LoadLevel()
    {
        tim = 0;
        beatsDone = 0;
    }

    public void PageSwitch(int page)
    {
        audioSource.Stop();
        // The page index selects the looping start clip, so StartLoopMusic needs an entry for
        // every page.
        audioSource.clip = StartLoopMusic[page];
        audioSource.loop = true;
        audioSource.Play();

        // Cancels a pending return from FinishLevel so it cannot replace the clip chosen here.
        CancelInvoke("SetLoopingAgain");
    }

    public void SetMainMusic()
    {
        currentMusicIndex = BroModeManager.instance.currentLevel;
        // Only assigns the clip without playing it; playback must be started elsewhere.
        audioSource.clip = LevelMusic[currentMusicIndex];
        audioSource.loop = false;
    }

    public void FinishLevel()
    {
        audioSource.clip = FinishMusic[currentMusicIndex];
        audioSource.loop = false;
        audioSource.Play();

        // The return to the loop is timed to the finish clip's length, so it starts as soon as
        // that clip ends.
        Invoke("SetLoopingAgain", audioSource.clip.length);
    }

    void SetLoopingAgain()
    {
        // Uses the same index chosen in SetMainMusic, so all three clip arrays must line up by
        // index.
        audioSource.clip = StartLoopMusic[currentMusicIndex];
        audioSource.loop = true;
        audioSource.Play();
    }

    void Update()
    {
    }

    public void SpawnBossTarget(Note note, int noteCount)
    {
        GameObject go = Instantiate(tempGO, noteHolder.transform, false);

        go.transform.SetAsFirstSibling();
        go.transform.position = new Vector2(note.xPosition, note.yPosition);

        go.GetComponent<NoteCircle>().OnGo(note.CountdownTime, beatsDone);

        // A noteCount of 0 marks the last note, which is flagged as lastBeat before Finish runs 2
        // s later.
        if(noteCount == 0)
        {
            go.GetComponent<NoteCircle>().lastBeat = true;
            Invoke("Finish", 2f);
        }
    }

    void Finish()
    {
        if (!BroModeManager.instance.Failed)
        {
        }
    }

    public void LevelComplete()
    {
    }
}
