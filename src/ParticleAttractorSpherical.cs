using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script has to be added to a particle system.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorSpherical : MonoBehaviour
{
    /// <summary>
    /// Reference to the current particle system
    /// </summary>
    private ParticleSystem ps;
    private ParticleSystem.Particle[] m_Particles;
    public Transform target;
    GameObject player;
    int numParticlesAlive;
    public bool canMove;
    public Manager c_manager;

    public float speed = 5f;
    //Add inside list the particles when they trigger
    public List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();

    // What happens when the script starts
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        target = player.transform;
        c_manager = GameObject.Find("Manager").GetComponent<Manager>();
        ps = GetComponent<ParticleSystem>();

        if (this.GetComponent<Transform>() == null)
            this.GetComponent<Transform>();
        // Trigger slot 0 is the player's collider, and particles entering it count as collected.
        ps.trigger.SetCollider(0, player.GetComponent<Collider2D>());

    }

    void OnEnable()
    {
        StartCoroutine(DelayedMove());
    }

    // When the script should update for a frame after some events
    void Update()
    {
        // The buffer is sized to maxParticles so GetParticles can return every live particle.
        m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];
        numParticlesAlive = ps.GetParticles(m_Particles);

        // change only the particles that are alive
        float step = speed * Time.deltaTime;
        if (canMove == true)
        {
            for (int i = 0; i < numParticlesAlive; i++)
            {
                // The step scales with frame time. At speed 5 and 0.02s per frame, each particle
                // moves 10% of the way toward the player.
                m_Particles[i].position = Vector3.SlerpUnclamped(m_Particles[i].position, target.position, step);

            }
        }
        ps.SetParticles(m_Particles, numParticlesAlive);

        // Once all particles are gone, the object deactivates and its trigger is turned off. The
        // pool can then reuse it, and OnEnable starts the delay again.
        if(ps.IsAlive() == false)
        {
            canMove = false;
            this.gameObject.SetActive(false);
            var trigger = ps.trigger;
            trigger.enabled = false;
        }     
        
    }

    IEnumerator DelayedMove()
    {   //Gotta delay the ability to trigger with the player so they dont count themselves in the Beginning
        yield return new WaitForSeconds(0.3f);
        var _trigger = ps.trigger;
        _trigger.enabled = true;
        canMove = true;     
    }

    void OnParticleTrigger()
    {
        int numberEnter = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);

        for (int i = 0; i < numberEnter; i++)
        {
            // Each collected particle adds one life and the current multiplier to the score.
            c_manager.playerLife++;
            c_manager.Score += c_manager.scoreMulti;
        }
    }
}
