/*
 * Keeps one persistent instance that, on every scene load, sets the object named BG to the
 * background sprite for the saved ColorPreset and starts the TrackPlayer audio if it is silent;
 * CiclePreset advances and saves that preset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ImageManager : MonoBehaviour {
    public static ImageManager Instance = null;   
    /// <summary>
    /// Indexed by preset, so it needs entries 0 to 5, the range CiclePreset produces.
    /// </summary>
    public List<Sprite> l_bgs;
    int currentPreset;

    // Use this for initialization
    void Awake () {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }
        SceneManager.sceneLoaded += OnSceneLoaded;        
    }

    void Update()
    {
        
        
    }

    void OnSceneLoaded(Scene aScene, LoadSceneMode aMode)
    {
        ChangeColours(PlayerPrefs.GetInt("ColorPreset"));
        AudioSource source = GameObject.Find("TrackPlayer").GetComponent<AudioSource>();
        if (!source.isPlaying)
        {
            source.Play();
        }
        
    }

    public void CiclePreset()
    {
        currentPreset = PlayerPrefs.GetInt("ColorPreset");
        currentPreset++;
        PlayerPrefs.SetInt("ColorPreset", currentPreset);
        // Wraps after the last preset: a stored 5 becomes 6 here and is reset to 0.
        if(PlayerPrefs.GetInt("ColorPreset") >= 6)       
         PlayerPrefs.SetInt("ColorPreset", 0);
        Debug.Log(PlayerPrefs.GetInt("ColorPreset"));
        ChangeColours(PlayerPrefs.GetInt("ColorPreset"));
    }
    void ChangeColours(int preset)
    {
        GameObject BG = GameObject.Find("BG");        
        BG.GetComponent<Image>().sprite = l_bgs[preset];        
    }
	
}
