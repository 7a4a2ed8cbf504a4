/*
 * Resolves an enemy's trigger contact with the player: a dashing player kills the enemy, while a
 * standing or moving player is hurt. The component sits on a child and acts on its parent object.
 * Start must cache the player, manager and animators before any trigger fires.
 */
using UnityEngine;

public class Enemy_Collisions : MonoBehaviour
{
    Dash c_player;
    Manager c_manager;
    GameObject parent;
    public Animator[] s_animator;

    // Start is called before the first frame update
    void Start()
    {
        parent = transform.parent.gameObject;

        c_player = GameObject.FindWithTag("Player").GetComponent<Dash>();
        c_manager = GameObject.Find("Manager").GetComponent<Manager>();
        // Index 0 is the first Animator found, which may be on the parent itself; Update expects
        // at least one.
        s_animator = parent.GetComponentsInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(s_animator[0].GetCurrentAnimatorStateInfo(0).IsName("Dead"))
        {
            parent.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (c_player.moveState == Dash.PlayerStates.Dashing)
            {
                FindObjectOfType<AudioManager>().Play("Hit");
                parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                s_animator[0].SetBool("dead", true);
                c_player.dashAllow = true;
                c_manager.scoreMulti += 1;
                c_manager.spawnerCode.SpawnDeathParticles(transform.position);
                // Instantiated copies get "(Clone)" appended by Unity, so both names are matched.
                if (transform.parent.name == "Bouncer" || transform.parent.name == "Bouncer(Clone)")
                {
                    GetComponentInParent<Enemy_Bouncer>().SpawnChildren();
                }
            }
            // Any other player state leaves both sides untouched.
            if (c_player.moveState == Dash.PlayerStates.Standby || c_player.moveState == Dash.PlayerStates.Moving)
            {
                // Removed at once, skipping the death animation.
                parent.SetActive(false);
                c_manager.playerLife -= c_manager.enemyDamage;
                FindObjectOfType<AudioManager>().Play("Hurt");
                c_manager.HurtPlayer(.1f, .3f);
            }
        }
    }
}
