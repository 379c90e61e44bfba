/*
 * Ties the air particles to the alien speed, read each frame from ObjectDuplicate on AlienSpawn,
 * and stops new particles from living by giving them zero lifetime when the wind setting is off.
 */
using UnityEngine;


public class AirParticuleSpeed : MonoBehaviour
{
    private float alispeed;
    private ParticleSystem particles;
    private ObjectDuplicate spawner;

    void Start()
    {
        particles = GetComponent<ParticleSystem>();
        spawner = GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>();

        alispeed = spawner.alienspeed;

    }

    void Update()
    {
        var Particlemod = particles.main;
        var Particleemission = particles.emission;

        alispeed = spawner.alienspeed;

        // The object named AirParticule Stimuli takes the full speed; any other takes half speed,
        // a random size of 1 to 2 and double the negative distance rate.
        if (gameObject.name == "AirParticule Stimuli")
        {
            Particlemod.startSpeed = alispeed;
            Particleemission.rateOverDistance = -alispeed;
        }
        else
        {
            Particlemod.startSpeed = alispeed/2;
            Particlemod.startSize = Random.Range(1f, 2f);
            Particleemission.rateOverDistance = -alispeed*2;
        }
        if(GameObject.Find("SettingsUI").GetComponent<SettingsOps>().iswind == true)
        {
            Particlemod.startLifetime = 5;
        }
        else
        {
            Particlemod.startLifetime = 0;
        }
    }
}
