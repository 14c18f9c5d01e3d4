/*
 * Turns the shared shooting flag into a continuous foam spray that also pushes its owner. Each
 * Update runs the base rotation and tint first, then the audio sequence, then, while shooting,
 * spawns one bullet at the nozzle and applies recoil impulses to the owner opposite the aim.
 * Aiming down grants a one-time upward velocity boost to a player owner, which rearms only after
 * 0.25 s without shooting. Three flags step a single AudioSource through start, loop and stop
 * clips.
 */
using UnityEngine;

public class FoamerWeapon : WeaponBase
{
    [SerializeField] private GameObject bullet;
    [SerializeField] private float bulletSpeed = 10f;
    [SerializeField] private float jetForce = 0.2f;
    [SerializeField] private GameObject nozzle;

    //audio
    [SerializeField] private AudioClip startShootSound;
    [SerializeField] private AudioClip shootLoopSound;
    [SerializeField] private AudioClip stopShootSound;
    float timeSinceShooting;

    private bool playedStartupSound = false;
    private bool playedLoopSound = false;
    /// <summary>
    /// Starts true so that no stop clip plays on the first frames before any shooting has happened.
    /// </summary>
    private bool playedStopSound = true;
    /// <summary>
    /// The one-time upward boost is available only while this is true; it is cleared when used and
    /// set again in Update's release branch.
    /// </summary>
    bool allowExtraJet;

    float timeSinceStartSound;
    float startSoundLength;
    AudioSource shootAudio;
    protected override void Start()
    {
        base.Start();
        //initialize audio
        shootAudio = GetComponent<AudioSource>();
        // startShootSound must be assigned; its length decides when updateAudio switches to the
        // loop clip.
        startSoundLength = startShootSound.length;
    }

    protected override void Update()
    {
        base.Update();

        updateAudio();

        timeSinceShooting += Time.deltaTime;

        if (shooting)
        {
            timeSinceShooting = 0f;
            // One bullet is spawned per frame while shooting, so the spray rate follows the frame
            // rate.
            GameObject newBullet = Instantiate(bullet, nozzle.transform.position, Quaternion.identity);
            float finalSpeed = bulletSpeed;
            //add the player's velocity if they are facing towards it
            if (owner.GetComponent<Rigidbody2D>() != null)
            {
                // The owner's normalized velocity is dotted with aimDir; when aimDir is a unit
                // vector, over 0.7 means the two lie within about 45 degrees of each other. At
                // rest the normalized velocity is zero, so there is no boost.
                if (Vector2.Dot(owner.GetComponent<Rigidbody2D>().velocity.normalized, aimDir) > 0.7)
                {
                    finalSpeed *= 3;
                }
            }
            // Direction runs from the weapon's centre to the nozzle, so bullets follow the
            // sprite's current, possibly still turning, rotation rather than aimDir. For example,
            // bulletSpeed 10 while moving along the aim gives speed 30.
            newBullet.GetComponent<Rigidbody2D>().velocity = (nozzle.transform.position - transform.position).normalized * finalSpeed;
            if (owner.GetComponent<Rigidbody2D>() != null)
            {
                if (owner.GetComponent<PlayerController>() != null)
                {
                    if (allowExtraJet)
                    {
                        if (aimDir.y < -0.3)
                        {
                            // Sets the vertical velocity to 8 outright, replacing any fall speed.
                            // This applies only to PlayerController owners aiming below -0.3 in y.
                            owner.GetComponent<Rigidbody2D>().velocity = new Vector2(owner.GetComponent<Rigidbody2D>().velocity.x, 8);
                            allowExtraJet = false;
                        }
                    }
                }

                // One recoil impulse is always applied. A second one follows unless the aim points
                // down, so with jetForce 0.2 sideways or upward aim gets 0.4 and downward aim 0.2.
                owner.GetComponent<Rigidbody2D>().AddForce(-aimDir.normalized * jetForce, ForceMode2D.Impulse);
                if (aimDir.y > -0.3)
                {
                    owner.GetComponent<Rigidbody2D>().AddForce(-aimDir.normalized * jetForce, ForceMode2D.Impulse);
                }
            }
        }
        else
        {//prevent shooting while off cool down thus preventing the extra jump
            // timeSinceShooting is zeroed on every shooting frame, so the boost rearms only after
            // more than 0.25 s of release.
            if (timeSinceShooting > 0.25f)
            {
                allowExtraJet = true;
            }
        }
    }

    /// <summary>
    /// The blocks run in order stop, start, loop. A release plays the stop clip once and clears the
    /// flags, so the next press restarts the whole sequence.
    /// </summary>
    void updateAudio()
    {
        //either stop sfx or shooting sfx depending due to if player is shooting or not
        if (!shooting && !playedStopSound)
        {
            playedStopSound = true;
            playedLoopSound = false;
            playedStartupSound = false;
            shootAudio.loop = false;
            shootAudio.clip = stopShootSound;
            shootAudio.Play();
        }
        //if fresh shoot play startup sfx, reset loop and stop sound and startup flags
        if (shooting && !playedStartupSound)
        {
            timeSinceStartSound = Time.time;
            playedStopSound = false;
            shootAudio.clip = startShootSound;
            playedStartupSound = true;
            shootAudio.Play();
        }
        //continue playing loop only when startup sfx has finished
        if (shooting && playedStartupSound && !playedLoopSound)
        {
            // The loop starts 0.05 s before the start clip ends. With a 0.5 s start clip, the loop
            // begins 0.45 s after the press.
            if (Time.time - timeSinceStartSound >= startSoundLength - 0.05f)
            {
                shootAudio.clip = shootLoopSound;
                playedLoopSound = true;
                shootAudio.loop = true;
                shootAudio.Play();
            }
        }
    }
}
