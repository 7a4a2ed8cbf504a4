/*
 * Persistent singleton that talks to an online leaderboard through coroutines. AddNewHighscore
 * sends a name and score to the private add address. Each time the Menu scene loads, the public
 * pipe listing is fetched, split into Highscore entries and stored in highscoreList, replacing the
 * previous list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;


public class DreamLo : MonoBehaviour
{
    public static DreamLo Instance = null;
    const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";
    const string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";
    const string webURL = "http://dreamlo.com/lb/";
    public List<Highscore> highscoreList;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The handler stays registered for the object's lifetime, and only the Menu scene triggers
        // a download.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log(mode);
        if (scene.name == "Menu")
        {
            DownloadHighscores();
        }
    }

    public void AddNewHighscore(string username, int score){
        StartCoroutine(UploadNewHighscore(username, score));
    }

    IEnumerator UploadNewHighscore(string username, int score){
        // The name is URL-escaped so spaces or slashes can't break the path; the score is written
        // as plain digits.
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
        yield return www;

        if (string.IsNullOrEmpty(www.error)){
            print("Upload Successful");
        }
        else {
            print("Error Uploading: " + www.error);
        }
    }

    public void DownloadHighscores(){
        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("DownloadHsFromDatabase");
    }

    IEnumerator DownloadHsFromDatabase(){
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;
        
        if (string.IsNullOrEmpty(www.error)){
            FormatHighscores(www.text);
        }
        else {
            print("Error Downloading: " + www.error);
        }
    }

    void FormatHighscores(string textStream){
        // Each non-empty line is one entry with fields split on '|': the line a|120 gives username
        // a and score 120. A line without a second field, or with a non-numeric score, makes the
        // indexing or int.Parse throw, leaving the list partly filled.
        string[] entries = textStream.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
        highscoreList = new List<Highscore>();

        for (int i = 0; i < entries.Length; i++){
            string[] entryInfo = entries[i].Split(new char[] {'|'});
            string username = entryInfo[0];
            int score = int.Parse(entryInfo[1]);
            highscoreList.Add(new Highscore(username, score));
            print(highscoreList[i].username + ", " + highscoreList[i].score);
        }
    }
}

public struct Highscore {
    public string username;
    public int score;

    public Highscore(string _username, int _score){
        username = _username;
        score = _score;
    }
}
