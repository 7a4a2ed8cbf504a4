using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flying shooter; moves to a random point, then shoots at the player while the player is within 10
/// units.
/// </summary>
public class Enemy_Flyer : MonoBehaviour
{
    public float moveSpeed;
    public float fireRate;

    Vector3 destino;
    Spawner c_spawner;
    public enum FLevel{
        Level1,
        Level2,
        Level3,
        Dummy
    }

    float distance;
    bool corotineStarted;
    bool aim;
    GameObject player;

    public FLevel level = FLevel.Level1;

    public List<Sprite> l_flySprites;

    void Start()
    {
        c_spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
 
    }

    void OnEnable()
    {
        // Sprite index differs from level order: Level1 uses 0, Dummy 1, Level2 2, Level3 3, so
        // l_flySprites needs at least 4 entries.
        if (level == FLevel.Level1) // Vai arrumando o level baseado em qual level esta configurado na inspector (Criei varios levels distintos, menos eficiente,mas mais seguro pra testar cada varição)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_flySprites[0];
            fireRate = 1.5f;
        }

        if (level == FLevel.Level2)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_flySprites[2];
            fireRate = 2f;
        }

        if (level == FLevel.Level3)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_flySprites[3];
            fireRate = 0.5f;
        }

        if (level == FLevel.Dummy)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_flySprites[1];
            fireRate = 2f;
        }
        player = GameObject.FindGameObjectWithTag("Player");
        transform.rotation = Quaternion.identity;
        corotineStarted = false;
        aim = false;

        // Faces into the field when spawned at an edge (x at or beyond ±10).
        if(transform.position.x >= 10)
        {
            transform.localScale = new Vector3(-1f, 1f, 1);
        }

        if (transform.position.x <= -10)
        {
            transform.localScale = new Vector3(1f, 1f, 1);
        }

        ChooseDest();
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, destino, moveSpeed * Time.deltaTime); //Move inimigo de um ponto aleatorio a outro

        distance = Vector2.Distance(transform.position, destino);
        float distP = Vector2.Distance(transform.position, player.transform.position);

        // corotineStarted ensures only one Shoot loop runs per enable; it keeps firing even if the
        // player moves away later.
        if (distance <1f && corotineStarted == false && distP < 10) // Se ele chegar perto do destino inicia coroutine pra atirar, com um cooldown determinado
        {
            StartCoroutine(Shoot());
            aim = true;
            transform.localScale = new Vector3(1f, 1f, 1);
        }

        if (aim == true) // Enquanto ele estiver atirando ele mira na direção do player
        {
            Vector3 targetPos = player.transform.position;
            Vector3 vectorToTarget = targetPos - transform.position;
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        } 
    }

    void ChooseDest(){ // Escolhe um ponto de destino aleatorio dentro dos limites do campo de jogo (menos em caso do inimigo do tipo dummy)
        if (level != FLevel.Dummy)
        {
            // Float Range includes both ends; destination lies in x -6..6.1, y 0..3.1.
            destino.x = Random.Range(-6f, 6.1f);
            destino.y = Random.Range(0f, 3.1f);
            destino.z = 1;
        }
        else
        {
            destino.x = transform.position.x;
            destino.y = transform.position.y;
            destino.z = transform.position.z;
        }
    }

    IEnumerator Shoot()// Coroutine de atirar
    {
        corotineStarted = true;
        // Runs until the object is turned off, which stops its coroutines.
        while (true)
        {
                yield return new WaitForSeconds(fireRate);

            if (level != FLevel.Level2) // Cada level faz um tipo de ataque, essencialmente spawna os misseis, todos na layer danosa ao player.
            {
                c_spawner.SpawnMissile(transform.position, transform.rotation);
            }

            else if(level == FLevel.Level2)
            {
                Quaternion r1 = transform.rotation;
                // Level2 fires a 3-way spread: straight and ±30 degrees.
                Quaternion r2 = r1 * Quaternion.Euler(0, 0, 30);
                Quaternion r3 = r1 * Quaternion.Euler(0, 0, -30);

                c_spawner.SpawnMissile(transform.position, r1);
                c_spawner.SpawnMissile(transform.position, r2);
                c_spawner.SpawnMissile(transform.position, r3); //Inimigo Level2 spawna 3 misseis ao invés de 1
            }
        }
        
    }
}
