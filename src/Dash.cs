/*
 * Drives the player's dash and walk as a three-state machine. DashPlayer pushes the body and
 * enters Dashing. FixedUpdate ends the dash once the body has moved more than dashRange from the
 * start point, OverCheck ends it after 0.3 s at the latest, and collisions with Solid objects end
 * it early. Touching the ground resets the score multiplier and re-arms the dash, while the button
 * handlers switch between Standby and Moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dash : MonoBehaviour
{
    public Animator animator;
    public Swipe swipeControls;
    public Manager c_manager;
    public GameObject player;

    public float distance;
    float velocidade = 3;
    float dashRange = 5;
    float moveSpeed = 10f;
    float hInput;
    public bool dashAllow;
    Vector2 currentPos;
    Vector2 oldPos;
    Rigidbody2D pBody;

    public PlayerStates moveState;

    public enum PlayerStates
    {
        Standby,
        Dashing,
        Moving
    }

    public ColliderDistance2D groundDist;
    public Collider2D groundCol;
    void Start()
    {
        animator = transform.Find("Player Render").GetComponent<Animator>();
        dashAllow = true;
        groundCol = GameObject.FindGameObjectWithTag("Ground").GetComponent<BoxCollider2D>();
        pBody = player.GetComponent<Rigidbody2D>();
        moveState = PlayerStates.Standby;
    }

    void FixedUpdate()
    {
        currentPos = player.GetComponent<Rigidbody2D>().position;
        distance = Vector2.Distance(oldPos, currentPos);

        groundDist = player.GetComponent<Collider2D>().Distance(groundCol);
        // A distance of zero or less means the player collider touches or overlaps the ground.
        if (groundDist.distance <= 0)
        {
            c_manager.scoreMulti = 1;
            FindObjectOfType<AudioManager>().sounds[4].source.pitch = 0.8f;
            // Re-arming is skipped while a dash is still running, so a dash started on the ground
            // isn't refilled before it ends.
            if (dashAllow == false && moveState != PlayerStates.Dashing)
            {
                dashAllow = true;
                oldPos = currentPos;
            }
        }
        if (moveState == PlayerStates.Dashing)
        {
            animator.SetBool("Dashing", true);

            // Distance is measured from oldPos, so with dashRange 5 a dash starting at x 0 stops
            // as soon as the body is more than 5 units from there.
            if (distance > dashRange)
            {
                #region Stop Player
                pBody.velocity = Vector2.zero;
                pBody.angularVelocity = 0;
                oldPos = currentPos;
                moveState = PlayerStates.Standby;
                #endregion
            }
        }

        if (moveState == PlayerStates.Standby)
        {
            animator.SetBool("Dashing", false);
        }

        if (moveState == PlayerStates.Moving)
        {
            // 1 moves toward negative x and 2 toward positive x; any other stored value leaves the
            // velocity as it is.
            if (hInput == 1)
            {
                Move(-1);
            }

            else if (hInput == 2)
            {
                Move(1);
            }
        }
    }

    public void DashPlayer(Vector2 dir)
    {
        if (dashAllow)
        {
            pBody.velocity = Vector2.zero;
            if (moveState != PlayerStates.Dashing)
            {
                oldPos = pBody.position;
                moveState = PlayerStates.Dashing;

                // groundDist holds the value from the last FixedUpdate. On the ground a downward
                // swipe becomes a low sideways push: dir (-0.3, -1) turns into (-75, 1), and times
                // velocidade 3 gives a force of (-225, 3); an x of zero goes to positive x.
                if (groundDist.distance <= 0)
                {
                    if (dir.y < 0)
                    {
                        dir.y = 1;
                        if (dir.x < 0)
                        {
                            dir.x = -75;
                        }
                        else
                        {
                            dir.x = 75;
                        }
                    }
                }
                
                // ForceMode2D.Force is applied only in this one call, so the dash comes from this
                // single push after the velocity was zeroed.
                pBody.AddForce(dir * velocidade, ForceMode2D.Force);

                dashAllow = false;
                StartCoroutine(OverCheck());
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "Solid")
        {
            pBody.velocity = Vector2.zero;
            oldPos = currentPos;
            moveState = PlayerStates.Standby;
        }

        if (col.gameObject.tag == "Wall")
        {
            // Touching a Wall gives the dash back, even off the ground.
            dashAllow = true;
        }
    }

    IEnumerator OverCheck()
    {
        yield return new WaitForSeconds(0.3f);
        if (moveState == PlayerStates.Dashing)
        {
            moveState = PlayerStates.Standby;
            pBody.velocity = Vector2.zero;
        }
    }

    void Move(float horizontalInput)
    {
        // Only x is replaced, so the vertical velocity carries on.
        Vector2 v = pBody.velocity;
        v.x = horizontalInput * moveSpeed;
        pBody.velocity = v;
    }

    #region MOBILE INPUT
    public void MovimentoHorizontal(float button)
    {
        hInput = button;
        // A press during a dash only records the button; the state stays Dashing.
        if (moveState == PlayerStates.Standby)
        {
            moveState = PlayerStates.Moving;
        }
    }

    /// <summary>
    /// Releasing only stops if it matches the current button, so letting go of an old button
    /// doesn't cancel a newer press, and never during a dash, so the dash runs its course.
    /// </summary>
    public void ReleaseCheck(float button)
    {
        if (hInput == button && moveState != PlayerStates.Dashing)
        {
            Move(0);
            moveState = PlayerStates.Standby;
        }
    }



    #endregion
}
