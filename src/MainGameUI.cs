/*
 * Drives the in-game HUD and the pause, death and high-score screens from Manager's score,
 * multiplier and life. Update mirrors those values each frame and watches AdmobCode.rewardGiven to
 * reveal the continue button. Pausing and dying freeze the game through Time.timeScale 0, and
 * Continue or a scene reload restores 1. The AdManager, HighScore and TrackPlayer objects are
 * looked up by name, so they must exist in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;


public class MainGameUI : MonoBehaviour {

    public Manager c_manager;
    public AdmobCode c_adManager;
    public DreamLo c_lb;
    public Text scoreTxt;
    public Text endScoreTxt;
    public Text multiTxt;    
    bool isPaused;
    /// <summary>
    /// Lets the continue button be revealed only once per scene, on the first frame that sees a
    /// granted reward.
    /// </summary>
    bool interruptor;

    public GameObject pauseScreen;
    public GameObject deathScreen;
    public GameObject continueButton;
    public GameObject videoButton;
    public GameObject alertPopup;
    public GameObject submited_Txt;
    public GameObject leaderboardStuff;
    public GameObject liveGameUI;
    public Transform barra1;
    public Transform barra2;
    private Image barra1Img;
    private Image barra2Img;
    public InputField input;

    // Use this for initialization
    void Start () {
        c_adManager = GameObject.Find("AdManager").GetComponent<AdmobCode>();
        c_adManager.rewardGiven = false;
        c_lb = GameObject.Find("HighScore").GetComponent<DreamLo>();
        interruptor = true;
        // Time.timeScale is global and survives scene loads, so a reload started from the paused
        // or death screen would otherwise stay frozen.
        Time.timeScale = 1;
    }

    void Update () {

        scoreTxt.text = "" + c_manager.Score;
        multiTxt.text = "X " + c_manager.scoreMulti;
        if (endScoreTxt)
        {
            endScoreTxt.text = "Score: " + c_manager.Score;
        }
        // Life runs 0 to 100 and fillAmount 0 to 1, so a life of 37.5 fills 0.375 of each bar.
        barra1.GetComponent<Image>().fillAmount = c_manager.playerLife / 100;
        barra2.GetComponent<Image>().fillAmount = c_manager.playerLife / 100;

        if (c_adManager.rewardGiven && interruptor)
        {
            continueButton.SetActive(true);
            interruptor = false;
        }
    }

    public void DeathScreen()
    {
        Time.timeScale = 0;
        deathScreen.SetActive(true);
        liveGameUI.SetActive(false);
        GameObject source = GameObject.Find("TrackPlayer");
        source.GetComponent<AudioSource>().Pause();
    }

    public void PauseGame()
    {
        
            // Each call flips the state; pausing also shows an interstitial ad and pauses the
            // track, while unpausing leaves the music to UnpauseMusic.
            isPaused = !isPaused;
            if (!isPaused)
            {
            Time.timeScale = 1;
            pauseScreen.SetActive(false);
            liveGameUI.SetActive(true);
        }

        else if (isPaused)
        {
            Time.timeScale = 0;
            pauseScreen.SetActive(true);
            liveGameUI.SetActive(false);
            c_adManager.ShowInterstitial();
            GameObject source = GameObject.Find("TrackPlayer");
            source.GetComponent<AudioSource>().Pause();
        }

    }

    public void ResetFromPause()
    {
        isPaused = false;
        pauseScreen.SetActive(false);
        deathScreen.SetActive(false);
        liveGameUI.SetActive(true);
        SceneManager.LoadScene("MainGame");
    }

    public void BackToMain()
    {

        SceneManager.LoadScene("Menu");
    }

    public void WatchVideo()
    {
        c_adManager.ShowRewarded();
        videoButton.SetActive(false);
    }

    public void Continue()
    {
        // Refills life to full and undoes the freeze from DeathScreen.
        c_manager.playerLife = 100.0f;
        continueButton.SetActive(false);
        deathScreen.SetActive(false);
        liveGameUI.SetActive(true);
        Time.timeScale = 1;
    }

    public void SubmitHS()
    {
        // Names must be 1 to 10 characters; otherwise the alert opens and the field is cleared.
        if (input.text == string.Empty || input.text.Length > 10)
        {
            alertPopup.SetActive(true);
            input.text = string.Empty;
        }
        else
        {
            // The float score is truncated for the leaderboard, so 12.9 submits 12.
            int score = (int)c_manager.Score;
            c_lb.AddNewHighscore(input.text, score);
            leaderboardStuff.SetActive(false);
            submited_Txt.SetActive(true);
        }

    }

    public void ClosePopup()
    {
        alertPopup.SetActive(false);
    }

    public void PlayclickSound()
    {
        FindObjectOfType<AudioManager>().Play("Click");
    }

    public void UnpauseMusic()
    {
        GameObject source = GameObject.Find("TrackPlayer");
        // UnPause resumes a paused track; one that was stopped or has ended is played again.
        Debug.Log(source.GetComponent<AudioSource>().isPlaying);
        source.GetComponent<AudioSource>().UnPause();
        Debug.Log(source.GetComponent<AudioSource>().isPlaying);
        if (source.GetComponent<AudioSource>().isPlaying == false)
        {
            source.GetComponent<AudioSource>().Play();
        }
    }     
}
