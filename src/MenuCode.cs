/*
 * Runs the main menu: shows the ad banner on entry and hides it before leaving for a game or the
 * tutorial, swaps between the main, leaderboard and credits panels, and toggles the saved
 * SoundBool setting, whose value Update mirrors on the sound button each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuCode : MonoBehaviour {

    AdmobCode c_adManager;
    public DreamLo c_lb;

    public GameObject m_main;
    public GameObject m_leaderboards;
    public GameObject m_credits;
    public GameObject soundBtn;
    public Sprite soundOn;
    public Sprite soundOff;
    public GameObject p_texto;

    // Use this for initialization
    void Start () {
        c_adManager = GameObject.Find("AdManager").GetComponent<AdmobCode>();
        c_lb = GameObject.Find("HighScore").GetComponent<DreamLo>();
        c_adManager.ShowBanner();
    }
	
	// Update is called once per frame
	void Update () {
        // PlayerPrefs returns 0 for a missing key, so a fresh install shows the off sprite; any
        // value other than 0 or 1 leaves the sprite unchanged.
        if(PlayerPrefs.GetInt("SoundBool") == 0)
        soundBtn.GetComponent<Image>().sprite = soundOff;
        else if(PlayerPrefs.GetInt("SoundBool") == 1)
        soundBtn.GetComponent<Image>().sprite = soundOn;
    }

    public void StartGame()
    {
        c_adManager.HideBanner();
        SceneManager.LoadScene("MainGame");
    }

    public void LeaderBoardMenu()
    {
        m_main.SetActive(false);
        m_leaderboards.SetActive(true);
        // Rank is j + 1, so the first entry of highscoreList is shown as 1.
        int i = 0;
        for(int j = 0; j < c_lb.highscoreList.Count; j++)
        {
            i++;
            GameObject lbText = Instantiate(p_texto);
            lbText.transform.SetParent(GameObject.Find("Content").transform);
            lbText.transform.localScale = new Vector3(1f, 1f,1f);
            lbText.GetComponent<Text>().text = i + ".";            
            // GetComponentsInChildren includes the row's own Text at index 0, so children 1 and 2
            // hold the name and score.
            lbText.GetComponentsInChildren<Text>()[1].text = c_lb.highscoreList[j].username;
            lbText.GetComponentsInChildren<Text>()[2].text = c_lb.highscoreList[j].score + "";
        }
    }

    public void CreditsMenu()
    {
        m_main.SetActive(false);
        m_credits.SetActive(true);
    }

    public void GoToTutorial()
    {
        c_adManager.HideBanner();
        SceneManager.LoadScene("Tutorial");
    }

    public void BackToMain()
    {
        // Rows are found by the LbTexts tag, so p_texto needs that tag or rows pile up on each
        // leaderboard visit.
        GameObject[] texts = GameObject.FindGameObjectsWithTag("LbTexts");
        for(int i = 0; i < texts.Length; i++)
        {            
            Destroy(texts[i]);
        }        
        m_main.SetActive(true);
        m_leaderboards.SetActive(false);
        m_credits.SetActive(false);
    }

    public void PlayclickSound()
    {
        FindObjectOfType<AudioManager>().Play("Click");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void SoundSwitch()
    {
        // Both branches save the new flag before calling AudioManager.ChangeSounds; the 1 to 0
        // branch also plays TrackPlayer.
        if (PlayerPrefs.GetInt("SoundBool") == 1)
        {
            PlayerPrefs.SetInt("SoundBool", 0);
            Debug.Log(PlayerPrefs.GetInt("SoundBool"));
            FindObjectOfType<AudioManager>().ChangeSounds();
            GameObject.Find("TrackPlayer").GetComponent<AudioSource>().Play();
        }
        else if (PlayerPrefs.GetInt("SoundBool") == 0)
        {
            PlayerPrefs.SetInt("SoundBool", 1);
            Debug.Log(PlayerPrefs.GetInt("SoundBool"));
            FindObjectOfType<AudioManager>().ChangeSounds();
        }

    }

    public void MenuCangeColor()
    {
        FindObjectOfType<ImageManager>().CiclePreset();
    }
}
