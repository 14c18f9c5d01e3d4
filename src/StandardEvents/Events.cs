/*
 * Defines the message types carried through EventBus: plain classes whose fields are set in the
 * constructor. Subscribers pick events by type and, where present, filter by playerID. Also
 * declares the StarConditions enum and a delegate taking a 2D collider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandardEvents
{
    //sound/sfx
    public class SoundEvent
    {
        public AudioClip clip;
        public float volume = 1f;//0-1
        public SoundEvent(AudioClip clip, float volume = 1f)
        {
            this.clip = clip;
            this.volume = volume;
        }
    }

    //player input Events
    public class MoveDirectionEvent
    {
        /// <summary>
        /// Subscribers compare this with PlayerController.playerID to act only on their own
        /// player's input.
        /// </summary>
        public int playerID;
        public Vector2 dir;
        public MoveDirectionEvent(int playerID, Vector2 dir)
        {
            this.playerID = playerID;
            this.dir = dir;
        }
    }

    //player input Events
    public class AimDirectionEvent
    {
        public int playerID;
        /// <summary>
        /// Passed through without normalizing. WeaponBase stores it as aimDir, and FoamerWeapon
        /// compares its y with -0.3.
        /// </summary>
        public Vector2 dir;
        public AimDirectionEvent(int playerID, Vector2 dir)
        {
            this.playerID = playerID;
            this.dir = dir;
        }
    }

    public class OnShootSwitchEvent
    {
        public int playerID;
        /// <summary>
        /// True on press and false on release; WeaponBase copies it into its shooting flag.
        /// </summary>
        public bool shooting;

        public OnShootSwitchEvent(int playerID, bool shooting)
        {
            this.playerID = playerID;
            this.shooting = shooting;
        }
    }

    public class ReachCheckPointEvent
    {
        public List<Vector2> RespawnPoints;
        public ReachCheckPointEvent(List<Vector2> RespawnPoints)
        {
            // Copies the list, so later changes to the caller's list don't alter the event.
            this.RespawnPoints = new List<Vector2>(RespawnPoints);
        }
    }
    public class OnJumpEvent
    {
        public int playerID;
        public OnJumpEvent(int playerID)
        {
            this.playerID = playerID;
        }
    }
    public class OnDropWeaponEvent
    {
        /// <summary>
        /// PlayerWeapon drops the held weapon only when this matches its player.
        /// </summary>
        public int playerID;
        public OnDropWeaponEvent(int playerID)
        {
            this.playerID = playerID;
        }
    }

    public class OnPauseEvent
    {
        /// <summary>
        /// Carries no data; the event type alone is the message.
        /// </summary>
        public OnPauseEvent()
        {
        }
    }
    public class LoadMenuEvent
    {
        public LoadMenuEvent()
        {
        }
    }

    public class SpawnEffectEvent
    {
        public GameObject g;
        public SpawnEffectEvent(GameObject g) { this.g = g; }
    }
    public class ReloadEvent
    {
        public ReloadEvent()
        {
        }
    }
    public class FadeoutEvent
    {
        public float waitTime;
        public FadeoutEvent(float waitTime)
        {
            this.waitTime = waitTime;
        }
    }
    public class SceneStartEvent
    {
        public float startTime;
        public SceneStartEvent(float startTime)
        {
            this.startTime = startTime;
        }
    }

    public class GoalEvent
    {
        public string levelName;
        public float resetTime;
        /// <summary>
        /// levelName defaults to "None" when not given.
        /// </summary>
        public GoalEvent(float resetTime, string levelName = "None")
        {
            this.levelName = levelName;
            this.resetTime = resetTime;
        }
    }
    
    /// <summary>
    /// Serializable so Unity can store and edit it in the inspector; each sentence is edited in a 3
    /// to 10 line text box.
    /// </summary>
    [Serializable]
    public class Dialogue
    {
        public Sprite head_image;
        [TextArea(3, 10)]
        public string[] sentences;
        public bool pauseMovement;
        /// <summary>
        /// Defaults to 0 through the constructor.
        /// </summary>
        public float automaticProgressDelay;
        public AudioClip[] textSounds;
        public Dialogue(Sprite head_image, string[] sentences, AudioClip[] textSounds, bool pauseMovement = false, float automaticProgressDelay = 0)
        {
            this.head_image = head_image;
            this.sentences = sentences;
            this.pauseMovement = pauseMovement;
            this.automaticProgressDelay = automaticProgressDelay;
            this.textSounds = textSounds;
        }
    }
    public class DialogueSkipEvent
    {
        public DialogueSkipEvent()
        { }
    }

    public class PlayerPauseMovementEvent
    {
        public bool paused;
        public PlayerPauseMovementEvent(bool paused)
        {
            this.paused = paused;
        }
    }

    public class SplitScreenEvent
    {
        public bool spliting;
        public bool horizontal;
        /// <summary>
        /// horizontal defaults to false.
        /// </summary>
        public SplitScreenEvent(bool spliting, bool horizontal = false)
        {
            this.spliting = spliting;
            this.horizontal = horizontal;
        }
    }
    public class GunkProgressEvent
    {
        public float progress;
        /// <summary>
        /// Stored unchanged, with no range check.
        /// </summary>
        public GunkProgressEvent(float p)
        {
            progress = p;
        }
    }
}

/// <summary>
/// Star conditions a level can award.
/// </summary>
public enum StarConditions
{
    GunkCleared,
    TimeLimit,
    CompletedLevel
}

/// <summary>
/// Delegate type for handlers that take the collider of a 2D collision.
/// </summary>
public delegate void FunctionThatTakesCollision(Collider2D collision);
