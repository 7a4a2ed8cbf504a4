/*
 * Sits on a child of a dummy target and decides the outcome when the player touches it. A dashing
 * player knocks it out, raises the score multiplier and gets the dash back, while a standing or
 * walking player loses enemyDamage life. Either way the parent hides, and Respawn shows it again
 * after 3 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DummyCode : MonoBehaviour
{
    Dash c_player;
    Manager c_manager;

    public Animator[] s_animator;
    GameObject parent;

    void Start()
    {
        parent = transform.parent.gameObject;
        c_player = GameObject.FindWithTag("Player").GetComponent<Dash>();
        c_manager = GameObject.Find("Manager").GetComponent<Manager>();
        s_animator = parent.GetComponentsInChildren<Animator>();

    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (c_player.moveState == Dash.PlayerStates.Dashing)
            {
                FindObjectOfType<AudioManager>().Play ("Hit");
                parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                c_manager.spawnerCode.SpawnDeathParticles(transform.position);

                parent.SetActive(false);
                c_player.dashAllow = true;
                c_manager.scoreMulti += 1;
                Invoke ("Respawn", 3f);
            }
            // Checked after the dash case rather than in an else; the dash branch doesn't change
            // moveState, so the two branches never both run.
            if (c_player.moveState == Dash.PlayerStates.Standby || c_player.moveState == Dash.PlayerStates.Moving)
            {
                parent.SetActive(false);
                c_manager.playerLife -= c_manager.enemyDamage;
                FindObjectOfType<AudioManager>().Play("Hurt"); //Get hurt sound
                Invoke ("Respawn", 3f);
            }
        }
    }

    void Respawn(){
        parent.SetActive(true);
    }
}
