using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour
{

    /// <summary>
    /// Finished sound objects are deactivated and pushed here for reuse instead of being destroyed.
    /// </summary>
    public static Stack<GameObject> audioClipRepo = new Stack<GameObject>();

    public static AudioClip[] clips;
    public AudioClip[] myClips;

    public static GameObject pillPrefab;
    public GameObject myPillPrefab;

    public static GameObject audioSourcePrefab;
    public GameObject myAudioSourcePrefab;

    public static Stack<GameObject> pillRepo = new Stack<GameObject>();
    public static Stack<GameObject> blockRepo = new Stack<GameObject>();
    
    public static GameObject MakeAPill(Vector3 position)
    {
        GameObject result = null;

        if (pillRepo.Count > 0) // Pop item off stack
            result = pillRepo.Pop();

        // Statics survive scene reloads, so a popped pill may already be destroyed. Unity's null
        // comparison catches that, and a new pill is instantiated.
        if (result == null)
            result = GameObject.Instantiate(pillPrefab); // instantiate new object

        result.transform.position = position; // update position
        result.SetActive(true); // enable the gamobject

        return result; // return the new game object.
    }

    public static void DisposeOfAPill(GameObject pill)
    {
        pill.SetActive(false);
        pillRepo.Push(pill);
    }

    /// <summary>
    /// One-unit cells, offset by 60, so rounded positions -60..59 map to indices 0..119.
    /// </summary>
    public static Array3D<GameObject> field = new Array3D<GameObject>(120, 120, 120);

    public static void PlayAudioClip(AudioClip clip, Vector3 position)
    {
        // At most one sound plays per cell, so a second clip at the same spot is dropped.
        if (field.get(Mathf.RoundToInt(position.x+60), Mathf.RoundToInt(position.y+60), Mathf.RoundToInt(position.z+60)) != null) return;

        GameObject result = null;

        if (audioClipRepo.Count > 0) // Pop item off stack
            result = audioClipRepo.Pop();

        if (!result)
            result = GameObject.Instantiate(audioSourcePrefab); // instantiate new object

        result.transform.position = position; // update position
        result.SetActive(true); // enable the gamobject

        // set clip & play
        AudioSource source = result.GetComponent<AudioSource>();
        source.clip = clip;        
        source.Play();

        field.set(result, Mathf.RoundToInt(position.x + 60), Mathf.RoundToInt(position.y + 60), Mathf.RoundToInt(position.z + 60));
    }

    public static void DisposeOfAudioClip(GameObject clipObject)
    {
        // Clears the cell filled when the clip started. This relies on the sound object staying
        // where it was placed.
        field.set(null, Mathf.RoundToInt(clipObject.transform.position.x + 60), Mathf.RoundToInt(clipObject.transform.position.y + 60), Mathf.RoundToInt(clipObject.transform.position.z + 60));
        clipObject.SetActive(false);
        audioClipRepo.Push(clipObject);
    }

    /// <summary>
    /// Copies inspector references into the statics used by the static helpers, which cannot work
    /// until this has run.
    /// </summary>
    void Start()
    {
        clips = myClips;
        pillPrefab = myPillPrefab;
        audioSourcePrefab = myAudioSourcePrefab;
    }
}
