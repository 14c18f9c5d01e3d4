/*
 * Sucks in a projectile and fires it back on release. While shooting with nothing stored, it
 * enables the suck range and particles and runs the start, loop and stop audio sequence. Once
 * storedProjectile is set through its public field, suction and audio halt. When shooting ends,
 * the stored object is moved to the owner, reactivated, launched along aimDir and given the owner,
 * after which the slot is empty again.
 */
using UnityEngine;

public class VacuumWeapon : WeaponBase
{
    [SerializeField] private GameObject suckRange;
    [SerializeField] private ParticleSystem suckParticles;
    public GameObject storedProjectile;

    //audio
    [SerializeField] AudioClip startShootSound;
    [SerializeField] AudioClip shootLoopSound;
    [SerializeField] AudioClip stopShootSound;

    private bool playedStartupSound = false;
    private bool playedLoopSound = false;
    private bool playedStopSound = true;

    float timeSinceStartSound;
    float startSoundLength;
    AudioSource shootAudio;
    protected override void Start()
    {
        base.Start();
        // Starts disabled so the suck range exists only while sucking.
        suckRange.SetActive(false);
        //initialize audio
        shootAudio = GetComponent<AudioSource>();
        startSoundLength = startShootSound.length;
    }

    protected override void Update()
    {
        base.Update();
        if (storedProjectile == null)
        {
            updateAudio();
            suckRange.SetActive(shooting);
            if (shooting)
            {
                suckParticles.Play();
            }
            else
            {
                suckParticles.Stop();
            }
        }
        else
        {
            // Only the AudioSource is stopped here; the audio flags are untouched. After a launch,
            // the next updateAudio therefore sees playedStopSound false with shooting off and
            // plays the stop clip.
            GetComponent<AudioSource>().Stop();
            suckRange.SetActive(false);
            suckParticles.Stop();
            if (!shooting)
            {
                // The projectile launches from the owner's position, not from the weapon.
                storedProjectile.transform.position = owner.transform.position;
                storedProjectile.SetActive(true);
                storedProjectile.GetComponent<ProjectileBase>().Launch(aimDir);
                // owner is assigned after Launch.
                storedProjectile.GetComponent<ProjectileBase>().owner = owner;
                storedProjectile = null;
            }
        }
    }

    /// <summary>
    /// Uses the same start, loop and stop sequence as FoamerWeapon, but looks up the AudioSource on
    /// each use.
    /// </summary>
    void updateAudio()
    {
        //either stop sfx or shooting sfx depending due to if player is shooting or not
        if (!shooting && !playedStopSound)
        {
            playedStopSound = true;
            playedLoopSound = false;
            playedStartupSound = false;
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().clip = stopShootSound;
            GetComponent<AudioSource>().Play();
        }
        //if fresh shoot play startup sfx, reset loop and stop sound and startup flags
        if (shooting && !playedStartupSound)
        {
            timeSinceStartSound = Time.time;
            playedStopSound = false;
            GetComponent<AudioSource>().clip = startShootSound;
            playedStartupSound = true;
            GetComponent<AudioSource>().Play();
        }
        //continue playing loop only when startup sfx has finished
        if (shooting && playedStartupSound && !playedLoopSound)
        {
            // The loop begins 0.05 s before the start clip would end.
            if (Time.time - timeSinceStartSound >= startSoundLength - 0.05f)
            {
                GetComponent<AudioSource>().clip = shootLoopSound;
                playedLoopSound = true;
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().Play();
            }
        }
    }

}
