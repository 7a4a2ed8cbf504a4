using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bouncing ball enemy; pooled, so OnEnable resets it on each spawn.
/// </summary>
public class Enemy_Bouncer : MonoBehaviour
{
    Rigidbody2D body;
    float maxVel;
    Spawner c_spawner;

    //Custom Values for each ball type
    public BLevel level = BLevel.Level1;
    public List<Sprite> l_ballSprites;

    float yRange;
    Vector2 direction; //Direcao e forca que ele começa aplicando
    public Vector3 localVelocity; // Speed that the collision returns

    public int bounceCounter;

    public enum BLevel
    {
        Level1,
        Level2,
        Level3
    }

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        c_spawner = FindObjectOfType<Spawner>();
    }

    void OnEnable()
    {
        gameObject.layer = 12; //Todas as bolas spawnam na layer "EnemyBounce", mudam de colisao pra "EnemyLethal" depois de caírem 
        // Index 1 means the children's second CircleCollider2D, the trigger; the order in the
        // prefab matters.
        GetComponentsInChildren<CircleCollider2D>()[1].enabled = false; //Desabilita collider trigger depois ativa depois
        transform.rotation = Quaternion.identity;
        // Counted down by each Solid hit in OnCollisionEnter2D.
        bounceCounter = 4;

        if (level == BLevel.Level1) //Level da bola Spawnada, cada level tem um diferente, bola maior e bola menor por exemplo
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_ballSprites[0]; //Case Level1
            Transform[] c_transforms = GetComponentsInChildren<Transform>();
            // c_transforms[0] is the root, so [1] is the first child, which gets scaled.
            c_transforms[1].localScale = new Vector3(1f, 1f, 1);
            maxVel = 10f;
        }

        if (level == BLevel.Level2)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = l_ballSprites[2]; //Case Level2
            Transform[] c_transforms = GetComponentsInChildren<Transform>();
            c_transforms[1].localScale = new Vector3(1.5f, 1.5f, 1);
            maxVel = 8f;
        }


        // Integer Range has an exclusive maximum: this gives 1 or 2, and -30..-11 or 10..29 below.
        yRange = Random.Range(1, 3); // Defini se vai pra baixo ou pra cima baseado em um valor aleatorio e soma valores aleatorios 
        if (yRange == 1)              //pra que a bola nao fique com inclinação sempre igual a cada spawn.
        {
            yRange = Random.Range(-30, -10);
        }
        else if (yRange == 2)
        {
            yRange = Random.Range(10, 30);
        }

        // Balls spawned off the left or right edge are pushed inward with x 50; a ball spawned
        // within ±10 gets a random x from -10 to 9.
        if (transform.position.x < -10)
        {
            direction = new Vector2(50, yRange);
            // Force multiplier is 9 to 12, so the push on x from an edge is 450 to 600.
            GetComponent<Rigidbody2D>().AddForce(direction * Random.Range(9, 13), ForceMode2D.Impulse);
        }

        else if (transform.position.x > 10)
        {
            direction = new Vector2(-50, yRange);
            GetComponent<Rigidbody2D>().AddForce(direction * Random.Range(9, 13), ForceMode2D.Impulse);
        }

        else if (transform.position.x > -10 && transform.position.x < 10) {
            float range = Random.Range(-10, 10);
            direction = new Vector2(range, yRange);
            GetComponent<Rigidbody2D>().AddForce(direction * Random.Range(9, 13), ForceMode2D.Impulse);
        }


        // Layer 11 and the trigger come on after 0.75 s, so the ball is not killed by its own
        // spawn position.
        Invoke("EnableCol", 0.75f); //Ativa colisao dura e desativa os limites da area jogavel depois de um tempo,
    }                               // pra bola não sair da área jogavel de primeira.

    void FixedUpdate()
    {
        // Speed is capped at maxVel: 10 for Level1, 8 for Level2. Level3 sets no maxVel, so it
        // keeps an earlier value or 0.
        if (body.velocity.magnitude > maxVel) //Só limita speed pra impedir a bola de ficar muito rápida, deu erro  com algumas velocidades altas.
        {
            body.velocity = body.velocity.normalized * maxVel;
        }
    }
    void Update()
    {
        float angle = Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg; // Rotaciona a bola na direção do movimento
        // Turns the atan2 result from -180..180 into 0..360.
        if (angle < 0) angle += 360;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        if (bounceCounter <= 0) {
            gameObject.layer = 12; // Muda de apenas colisao a layer "EnemyLethal" depois de bater uma determinada quantidade de vezes nos terrenos.
        }

        // Out of bounds past x ±11 or above y 7; there is no lower bound.
        if (transform.position.x > 11 || transform.position.x < -11 || transform.position.y > 7) // Desativa bola caso saia dos limites da área jogavel.
        {
            body.velocity = Vector2.zero;
            gameObject.SetActive(false);
        }
    }

    void EnableCol(){
        gameObject.layer = 11;
        GetComponentsInChildren<CircleCollider2D>()[1].enabled = true;

        // A ball still past x ±10 after 0.75 s never came in, so it is turned off.
        if (transform.position.x < -10 || transform.position.x > 10){
            gameObject.SetActive(false); // Desativa carcaça da bola original quando spawna bola filha, proposito secundário: 
            //Caso alguma bola demore pra chegar no chão, ele desativa ela depois do tempo estipulado no Invoke acima (funciona como um desativador de bolas bugadas tb).
        }
    }

    public void SpawnChildren()
    {
        Debug.Log("HEY");
        if(level == BLevel.Level2) //Level onde as bolas são spawnadas em duplas
        {
            Debug.Log("CHILD");
            float x = transform.position.x;
            float y = transform.position.y;

            // Moves the shared Spawner to this ball so both Level1 children appear here.
            c_spawner.transform.position = new Vector3(x, y, 1); //Pega as informaçoes da bola pai pra spawnar as bolas filhas no lugar certo
            c_spawner.SpawnBalls(1); // 1 -> Level1
            c_spawner.SpawnBalls(1);
        }
    }

    //Configura o bounce da bola, antes eu nao tinha criado esse codigo e era bem mais dificil de controlar a direção do bounce
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Solid")
        {
            bounceCounter--;
            localVelocity = transform.InverseTransformDirection(body.velocity);
            FindObjectOfType<AudioManager>().Play("Impact");
        }
    }
}
