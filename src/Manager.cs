/*
 * Holds the run's score, multiplier and life, drains life over time at the current speed and opens
 * the death screen once it reaches zero; HurtPlayer shakes the camera and tints the player red
 * until StopShake restores them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour {

    public ParticleSystem enemyDpart;
    public MainGameUI c_ui;
    public Spawner spawnerCode;
    public float Score;
    public int scoreMulti;

    public float playerLife;
    public float speed;
    public int enemyDamage;

    public Camera mainCam;
    float shakeAmmount;    

    GameObject player;

    private void Awake()
    {
        Score = 0;
        scoreMulti = 1;
        playerLife = 100;
        player = GameObject.Find("Player");
    }
    void Update()
    {

        // life controler

        if (speed >= 8.1f)
            speed = 8;

        // Life drains speed units per second: at speed 4, a full 100 lasts 25 seconds.
        if (playerLife != 0)
        {
            playerLife -= (speed * Time.deltaTime);
        }
        if (playerLife > 100)
            playerLife = 100.0f;

        if (playerLife <= 0)
        {
            c_ui.DeathScreen();
        }
    }

    public void StartParticles(Vector2 coor)
    {
        enemyDpart.gameObject.transform.position = new Vector3(coor.x, coor.y, 1f);
        enemyDpart.gameObject.SetActive(true);

    }

    public void HurtPlayer(float amt, float length)
    {
        shakeAmmount = amt;
        InvokeRepeating("BeginShake", 0, 0.01f);
        Invoke("StopShake", length);
        player.GetComponentInChildren<SpriteRenderer>().color = Color.red;
    }
    
    void BeginShake()
    {
        if (shakeAmmount > 0)
        {
            Vector3 pos = mainCam.transform.position;

            // Each offset is uniform in [-amount, amount] and is added to the camera's current
            // position, so offsets build up until StopShake.
            float shakeAmountX = Random.value * shakeAmmount * 2 - shakeAmmount;
            float shakeAmountY = Random.value * shakeAmmount * 2 - shakeAmmount;

            pos.x += shakeAmountX;
            pos.y += shakeAmountY;

            mainCam.transform.position = pos;
        }      
    }

    void StopShake()
    {
        CancelInvoke("BeginShake");
        // Puts the camera back at the world origin and the player colour back to black.
        mainCam.transform.position = Vector3.zero;
        player.GetComponentInChildren<SpriteRenderer>().color = Color.black;
    }

}
