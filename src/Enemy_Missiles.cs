/*
 * Handles a missile body. On each enable it gives the parent rigidbody an impulse along the
 * parent's right direction, so the rotation the missile was spawned with sets its heading. On
 * touching the player it either breaks harmlessly during a dash or deals enemyDamage; the
 * missile's parent is hidden in both cases.
 */
using UnityEngine;

public class Enemy_Missiles : MonoBehaviour
{
    public Vector3 target;
    Dash c_player;
    Manager c_manager;
    public GameObject player;
    public GameObject parent;

    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        c_player = GameObject.FindWithTag("Player").GetComponent<Dash>();
        c_manager = GameObject.Find("Manager").GetComponent<Manager>();
       

    }

    void OnEnable()
    {
        parent = transform.parent.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");
        GetComponentInParent<Rigidbody2D>().AddForce(parent.transform.right * speed, ForceMode2D.Impulse); // Aplica movimento no missil
    }

    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // A dash through a missile refunds the dash, the same as breaking a dummy, but gives
            // no score multiplier.
            if (c_player.moveState == Dash.PlayerStates.Dashing)
            {
                FindObjectOfType<AudioManager>().Play("Hit"); // Efeitos sonoros
                c_player.dashAllow = true;
                parent.SetActive(false);
            }
            if (c_player.moveState == Dash.PlayerStates.Standby || c_player.moveState == Dash.PlayerStates.Moving) // Toma o dano caso esteja parado ou se movendo
            {
                c_manager.playerLife -= c_manager.enemyDamage;
                FindObjectOfType<AudioManager>().Play("Hurt");
                c_manager.HurtPlayer(.1f, 0.3f);
                parent.SetActive(false);
            }
        }
    }
}
