/*
 * Spawns enemies in waves and recycles enemies, death particles and missiles through per-type
 * object pools. When no object tagged Enemy remains, Update starts ListEnemies, which picks
 * dificuldade + 1 random enemy types, spawns them half a second apart, then raises dificuldade and
 * sets Manager's speed from it; onOff blocks a second wave while one is running. SpawnEnemy first
 * picks a spawn point, moves this spawner there and then calls a pool method that copies the
 * spawner's position, so that order must hold. Each pool reuses the first inactive instance and
 * grows by one when none is free.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {

    public GameObject p_bouncer;
    public GameObject p_particula;
    public GameObject p_flyer;
    public GameObject p_mine;
    public GameObject p_missile;
    public GameObject p_player;
    /// <summary>
    /// Each pool keeps every instance ever created; an instance counts as free while it is inactive
    /// in the hierarchy, so anything that deactivates itself returns to its pool.
    /// </summary>
    List<GameObject> bouncerPool;
    List<GameObject> minePool;
    List<GameObject> flyerPool;
    List<GameObject> particlePool;
    List<GameObject> missilePool;

    List<string> listaInimigos;

    public float coorX;
    public float coorY;

    GameObject[] contadorDeInimigos;
    /// <summary>
    /// Refreshed every frame from the objects tagged Enemy; zero is what lets a new wave start.
    /// </summary>
    int inimigosNaTela;    
    public int dificuldade;
    public Manager c_manager;
    /// <summary>
    /// True while a ListEnemies wave is running, so Update cannot start overlapping waves.
    /// </summary>
    bool onOff;

    void Start()
    {
        dificuldade = 1;
        bouncerPool = new List<GameObject>();
        minePool = new List<GameObject>();
        flyerPool = new List<GameObject>();
        particlePool = new List<GameObject>();
        missilePool = new List<GameObject>();
    }

    void Update()
    {
        contadorDeInimigos = GameObject.FindGameObjectsWithTag("Enemy");
        inimigosNaTela = contadorDeInimigos.Length;
        
        // Space spawns one extra Bouncer without touching the wave state.
        if (Input.GetKeyDown(KeyCode.Space))
            SpawnEnemy("Bouncer");

        if(inimigosNaTela == 0 && onOff == false)
        {
            onOff = true;
            StartCoroutine(ListEnemies());           
        }        
    }

    IEnumerator ListEnemies()
    {        
        listaInimigos = new List<string>();

        int groupSize = dificuldade + 1;

        for (int i = 0; i < groupSize; i++)
        {
            
            // Random.Range with ints excludes the upper bound, giving 1 to 100: 1 to 33 is
            // Bouncer, 34 to 66 Mine and 67 to 100 Flyer, about one third each.
            int randomNumber = Random.Range(1, 101);
            
            if(randomNumber > 0 && randomNumber < 34)
            {                
                listaInimigos.Add("Bouncer");
            }
            if(randomNumber > 33 && randomNumber < 67)
            {                
                listaInimigos.Add("Mine");
            }
            if(randomNumber > 66 && randomNumber < 101)
            {                
                listaInimigos.Add("Flyer");
            }            
                        
        }
        
        for (int i = 0; i < listaInimigos.Count; i++)
        {
            // Waits before each spawn, so the first enemy appears 0.5 s after the wave starts and
            // a wave of 3 takes 1.5 s.
            yield return new WaitForSeconds(0.5f);
            SpawnEnemy(listaInimigos[i]);
        }
        dificuldade++;
        // Integer division steps speed every two waves: dificuldade 2 or 3 gives 5, 4 gives 6, and
        // 8 gives 8; Manager clamps values from 8.1 up to 8.
        c_manager.speed = 4 + (dificuldade / 2);
        // Cleared only after the last spawn has been issued, so Update's next empty-screen check
        // can start the following wave.
        onOff = false;       
        
    }
    
    void SpawnEnemy(string call)
    {
        if (call == "Bouncer")
        {
            Randomizar_Ball();
            transform.position = new Vector3(coorX, coorY, 1f);
            int level_ = 0;
            // Bouncers stay level 1 before dificuldade 5; from 5 on, SpawnBalls picks level 1 or 2
            // at random.
            if (dificuldade < 5)
                level_ = 1;
            else
                level_ = 2;
            SpawnBalls(level_);
        }
        if (call == "Mine")
        {
            Randomizar_Mine();
            transform.position = new Vector3(coorX, coorY, 1f);
            SpawnMines();
        }
        if (call == "Flyer")
        {
            Randomizar_Fly();
            transform.position = new Vector3(coorX, coorY, 1f);
            int level_ = 0;
            // Flyer tier: below 5 gives 1, 5 to 7 gives 2, and 8 or more gives 3, the highest
            // level SpawnFlyers may roll.
            if (dificuldade < 5)
                level_ = 1;
            else if (dificuldade > 4 && dificuldade < 8)
                level_ = 2;
            else
                level_ = 3;
            SpawnFlyers(level_);
        }
    }

    void CreateBall()
    {
        GameObject ball = Instantiate(p_bouncer);
        ball.SetActive(false);
        bouncerPool.Add(ball);
        // Parents each new instance under the object named Manager, which must exist in the scene.
        ball.transform.SetParent(GameObject.Find("Manager").transform);
    }

    void CreateMines()
    {
        GameObject mine = Instantiate(p_mine);
        mine.SetActive(false);
        minePool.Add(mine);
        mine.transform.SetParent(GameObject.Find("Manager").transform);
    }

    void CreateFlyers()
    {
        GameObject flyer = Instantiate(p_flyer);
        flyer.SetActive(false);
        flyerPool.Add(flyer);
        flyer.transform.SetParent(GameObject.Find("Manager").transform);
    }
    void CreateDeathParticles()
    {
        GameObject particulas = Instantiate(p_particula);
        particulas.SetActive(false);
        particlePool.Add(particulas);
        particulas.transform.SetParent(GameObject.Find("Manager").transform);
    }

    void CreateMissile()
    {
        GameObject missile = Instantiate(p_missile);
        missile.SetActive(false);
        missilePool.Add(missile);
        missile.transform.SetParent(GameObject.Find("Manager").transform);
    }

    public void SpawnBalls(int level)
    {        
        bool noneFree = true;
        // Takes the first inactive bouncer, moves it to this spawner, sets its level before
        // activating it, and stops searching.
        for (int i = 0; i < bouncerPool.Count; i++)
        {
            if (bouncerPool[i].activeInHierarchy == false)
            {
                bouncerPool[i].transform.position = this.transform.position;                
                if(level == 1)
                {
                    bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level1;
                }
                if (level == 2)
                {
                    // Random.Range(1, 3) on ints returns only 1 or 2, so each level is equally
                    // likely.
                    int randomLevel = Random.Range(1,3);
                    if(randomLevel == 1)
                        bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level1;
                    if (randomLevel == 2)
                        bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level2;
                }               
                
                bouncerPool[i].SetActive(true);                
                noneFree = false;
                break;
            }            
        }
        // With no free bouncer, one is created and the call repeats; the new inactive instance is
        // then found, so recursion stops after one level.
        if (noneFree)
        {            
            CreateBall();
            SpawnBalls(level);
        }        
    }

    public void SpawnMines()
    {
        bool noneFree = true;
        for (int i = 0; i < minePool.Count; i++)
        {
            if (minePool[i].activeInHierarchy == false)
            {
                minePool[i].transform.position = this.transform.position;
                minePool[i].SetActive(true);
                noneFree = false;
                break;
            }
        }
        if (noneFree)
        {
            CreateMines();
            SpawnMines();
        }
    }

    public void SpawnFlyers(int level)
    {
        bool noneFree = true;
        for (int i = 0; i < flyerPool.Count; i++)
        {
            if (flyerPool[i].activeInHierarchy == false)
            {
                flyerPool[i].transform.position = this.transform.position;
                if (level == 1)
                {
                    flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                }
                if (level == 2)
                {
                    int randomLevel = Random.Range(1, 3);
                    if (randomLevel == 1)
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                    if (randomLevel == 2)
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level2;
                }
                if(level == 3)
                {
                    // Returns 1, 2 or 3, giving each flyer level a one-in-three chance.
                    int randomLevel = Random.Range(1, 4);
                    if (randomLevel == 1)
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                    if (randomLevel == 2)
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level2;
                    if (randomLevel == 3)
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level3;
                }
                flyerPool[i].SetActive(true);
                noneFree = false;
                break;
            }
        }
        if (noneFree)
        {
            CreateFlyers();
            SpawnFlyers(level);
        }
    }

    public void SpawnDeathParticles(Vector2 coor)
    {
        bool noneFree = true;
        for (int i = 0; i < particlePool.Count; i++)
        {
            if (particlePool[i].activeInHierarchy == false)
            {
                // Unlike enemies, particles and missiles are placed at the given coordinates with
                // z fixed at 1, not at the spawner's position.
                particlePool[i].transform.position = new Vector3(coor.x, coor.y, 1f);
                particlePool[i].SetActive(true);
                noneFree = false;
                break;
            }
        }
        if (noneFree)
        {
            CreateDeathParticles();
            SpawnDeathParticles(coor);
        }
    }

    public void SpawnMissile(Vector2 coor, Quaternion rot)
    {
        bool noneFree = true;
        for (int i = 0; i < missilePool.Count; i++)
        {
            if (missilePool[i].activeInHierarchy == false)
            {
                missilePool[i].transform.position = new Vector3(coor.x, coor.y, 1f);
                missilePool[i].transform.rotation = rot;
                missilePool[i].SetActive(true);
                noneFree = false;
                break;
            }
        }
        if (noneFree)
        {
            CreateMissile();
            SpawnMissile(coor, rot);
        }
    }

    void Randomizar_Ball()
    {
        // Picks a side, 1 for x = -10.5 and 2 for x = 10.5, with y a float from 0 to 4.51
        // inclusive.
        int randomSideBall = Random.Range(1, 3);

        if (randomSideBall == 1)
        {
            coorX = -10.5f;
            coorY = Random.Range(0, 4.51f);
        }

        if (randomSideBall == 2)
        {
            coorX = 10.5f;
            coorY = Random.Range(0, 4.51f);
        }
    }

    void Randomizar_Mine()
    {
            // Mixing an int and a float selects the float overload, so x is any value from -5 to
            // 5; y is always 5.5.
            coorX = Random.Range(-5, 5f);
            coorY = 5.5f;
    }

    void Randomizar_Fly()
    {      
        
        // Same side choice as bouncers, at x = -10 or 10 with y from 0 to 3.31.
        int randomSideFly = Random.Range(1, 3);
        if (randomSideFly == 1)
        {
            coorX = -10f;
            coorY = Random.Range(0, 3.31f);
        }
        if (randomSideFly == 2)
        {
            coorX = 10f;
            coorY = Random.Range(0, 3.31f);
        }
    }

}
