using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Mine : MonoBehaviour
{
    Manager c_manager;
    Animator animator;

    public int speed;
    int timer;

    void Awake()
    {
        animator = transform.Find("Mine Render").GetComponent<Animator>();
        c_manager = GameObject.Find("Manager").GetComponent<Manager>();
    }

    void OnEnable()
    {
        // About 6 seconds: Countdown takes 1 off each second.
        timer = 6; // Timer da contagem antes de ela explodir

        GetComponent<Rigidbody2D>().AddForce(Vector2.down * speed, ForceMode2D.Impulse);
        animator.SetBool("Countdown", true);
        StartCoroutine(Countdown());
    }
    // Update is called once per frame

    void Update()
    {
        // Damage is double enemyDamage and is applied when the timer runs out, with no distance
        // check here.
        if (timer == 0) // Quando a contagem se esgota, ela explode e mata o PLayer, caso ele esteja na area de explosão
        {
            FindObjectOfType<AudioManager>().Play("Explosion");
            gameObject.SetActive(false);
            c_manager.playerLife -= c_manager.enemyDamage * 2;
            c_manager.HurtPlayer(.1f, 1f);
            // Moves timer to -1 so this block can't run again before the object is off; OnEnable
            // sets it back to 6.
            timer--; //Minor fixes to SetActive(false) to prevent them from running more than once

        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {

        }
    }

    IEnumerator Countdown()
    {
        // Stops at 0; turning the object off also stops this coroutine.
        while (timer != 0) // Countdown
        {
            yield return new WaitForSeconds(1); // Uma coroutine que exerce o processo de countdown em si, cada iteração reduz o tempo em 1 segundo
            timer -= 1;
        }
    }


}
