/*
 * Manages one pooled AudioSource: it resets its settings when activated, keeps the source at its
 * followed object's position, runs volume fades and counts down the clip's length. When
 * gc.activePooling is set, the object stays active and FakeSetActive/FakeSetInactive stand in for
 * OnEnable/OnDisable, registering it in gc.soundHelperList and toggling the AudioSource.
 * UpdateSoundHelper does all the per-step work and, when a non-looping clip ends, removes the clip
 * from the audio handler's playing sets and recycles the object.
 */
using System.Collections;
using UnityEngine;

public class SoundHelper : MonoBehaviour
{
  public GameController gc;
  public AudioSource audioSource;
  public GameObject go;
  public Transform tr;
  public bool twoDSound;
  public bool noSlowdown;
  public float originalPitch;
  public string clipName;
  public bool fadeIn;
  public float delayBeforeOthersCanPlay;
  public int clipTicks;
  public float currentTime;
  public bool looping;
  public bool stopOnDeath;
  public string playOnEnd;
  public string playOnStop;
  public PlayfieldObject playfieldObject;
  public float fadeOut = -1f;
  public float clipLength = -1f;
  public float playOnEndTime;
  public float originalVol;
  public bool fakeActive;
  public bool destroying;

  /// <summary>
  /// awoken makes RealAwake run once, whether it is reached through Awake or called directly.
  /// </summary>
  private bool awoken;
  /// <summary>
  /// While doTempAwake is set, OnEnable neither registers nor resets the helper.
  /// </summary>
  private bool doTempAwake;

  private void Awake()
  {
    if (!this.awoken)
    {
      this.RealAwake();
      return;
    }
  }

  public void RealAwake()
  {
    if (this.awoken)
    {
      return;
    }
    this.awoken = true;
    this.audioSource = base.GetComponent<AudioSource>();
    this.go = base.gameObject;
    this.tr = base.transform;
    this.gc = GameController.gameController;
    if (this.gc.activePooling)
    {
      // Under active pooling the AudioSource starts disabled, and FakeSetActive enables it.
      this.audioSource.enabled = false;
    }
    this.TempAwake();
  }

  public void TempAwake()
  {
    // Before loading completes, the object is made active for one frame and then deactivated again
    // by TempAwake2.
    if (!this.gc.loadComplete)
    {
      this.doTempAwake = true;
      this.go.SetActive(true);
      base.StartCoroutine(this.TempAwake2());
    }
  }

  private IEnumerator TempAwake2()
  {
    yield return null;
    this.go.SetActive(false);
    this.doTempAwake = false;
    yield break;
  }

  private void OnEnable()
  {
    if (this.doTempAwake)
    {
      return;
    }
    // Without active pooling, enabling the object is what registers it; with pooling,
    // FakeSetActive adds it to the list before calling OnEnable.
    if (!this.gc.activePooling)
    {
      this.gc.soundHelperList.Add(this);
    }
    this.twoDSound = false;
    this.noSlowdown = false;
    this.originalPitch = 1f;
    this.clipName = string.Empty;
    this.playfieldObject = null;
    this.fadeOut = -1f;
    this.delayBeforeOthersCanPlay = 0f;
    this.clipLength = -1f;
    this.clipTicks = 0;
    this.currentTime = 0f;
    this.looping = false;
    this.stopOnDeath = false;
    // Every setting goes back to its default here, so a reused helper keeps nothing from its last
    // sound.
    this.audioSource.maxDistance = 25f;
    this.playOnEnd = string.Empty;
    this.playOnStop = string.Empty;
    this.playOnEndTime = 0f;
    this.fadeIn = false;
    this.originalVol = 1f;
    this.destroying = false;
  }

  private void OnDisable()
  {
    // destroying stops UpdateSoundHelper from recycling an object that is already being disabled.
    this.destroying = true;
    this.gc.soundHelperList.Remove(this);
  }

  public void FakeSetActive()
  {
    this.fakeActive = true;
    this.gc.soundHelperList.Add(this);
    this.audioSource.enabled = true;
    this.OnEnable();
  }

  public void FakeSetInactive()
  {
    this.fakeActive = false;
    this.audioSource.enabled = false;
    this.OnDisable();
  }

  public void UpdateSoundHelper()
  {
    if (this.currentTime < 0.1f && Time.timeScale != 0f)
    {
      // Dividing by timeScale counts time as if unscaled, so the 0.1-second window is the same in
      // slow motion; the step is skipped while paused.
      this.currentTime += Time.deltaTime * (1f / Time.timeScale);
      if (this.currentTime >= 0.1f)
      {
        this.gc.audioHandler.soundsPlayingRecently.Remove(this.clipName);
      }
    }
    if (this.playfieldObject != null)
    {
      // The sound follows its object in x and y, with z forced to 0.
      this.tr.position = new Vector3(this.playfieldObject.tr.position.x, this.playfieldObject.tr.position.y, 0f);
      if (this.gc.splitScreen)
      {
        if (this.gc.coopMode)
        {
          float playerDistance = Vector3.Distance(this.gc.playerAgent.tr.position, this.tr.position);
          float playerDistance2 = Vector3.Distance(this.gc.playerAgent2.tr.position, this.tr.position);
          // When the second player is closer, the offset from that player is re-applied around
          // player 1: a source at (10,0) with player 2 at (8,0) and player 1 at (0,0) is moved to
          // (2,0).
          if (playerDistance2 < playerDistance)
          {
            float xPos = this.tr.position.x - this.gc.playerAgent2.tr.position.x;
            float yPos = this.tr.position.y - this.gc.playerAgent2.tr.position.y;
            this.tr.position = new Vector3(this.gc.playerAgent.tr.position.x + xPos, this.gc.playerAgent.tr.position.y + yPos, 0f);
          }
        }
        else if (this.gc.fourPlayerMode)
        {
          Agent closestPlayer = this.gc.playerAgent;
          float playerDistance = Vector3.Distance(this.gc.playerAgent.tr.position, this.tr.position);
          float closestPlayerDistance = playerDistance;
          float playerDistance2 = Vector3.Distance(this.gc.playerAgent2.tr.position, this.tr.position);
          if (playerDistance2 < closestPlayerDistance)
          {
            closestPlayerDistance = playerDistance2;
            closestPlayer = this.gc.playerAgent2;
          }
          float playerNDistance = Vector3.Distance(this.gc.playerAgent3.tr.position, this.tr.position);
          if (playerNDistance < closestPlayerDistance)
          {
            closestPlayerDistance = playerNDistance;
            closestPlayer = this.gc.playerAgent3;
          }
          playerNDistance = Vector3.Distance(this.gc.playerAgent4.tr.position, this.tr.position);
          if (playerNDistance < closestPlayerDistance)
          {
            closestPlayerDistance = playerNDistance;
            closestPlayer = this.gc.playerAgent4;
          }
          if (closestPlayerDistance < playerDistance)
          {
            float xPos2 = this.tr.position.x - closestPlayer.tr.position.x;
            float yPos2 = this.tr.position.y - closestPlayer.tr.position.y;
            this.tr.position = new Vector3(this.gc.playerAgent.tr.position.x + xPos2, this.gc.playerAgent.tr.position.y + yPos2, 0f);
          }
        }
      }
    }
    float volMod;
    // fadeOut of -1 means no fade; any value of 0 or more counts up about one per 60th of a
    // second, and the sound is stopped once it reaches 10.
    if (this.fadeOut >= 0f)
    {
      volMod = 1f;
      if (this.gc.debugMode)
      {
        volMod *= 0.8f;
      }
      else
      {
        volMod *= this.gc.SFXVolume / 100f;
      }
      // At SFXVolume 100, each 60th of a second removes 0.1 volume, so full volume reaches 0 in
      // about 10 ticks.
      this.audioSource.volume -= volMod * Time.deltaTime * 60f * 0.1f;
      this.fadeOut += Time.deltaTime * 60f;
      if (this.fadeOut >= 10f)
      {
        this.gc.audioHandler.Stop(this.playfieldObject, this.clipName);
      }
    }
    else if (this.fadeIn)
    {
      volMod = 1f;
      if (this.gc.debugMode)
      {
        volMod *= 0.8f;
      }
      else
      {
        volMod *= this.gc.SFXVolume / 100f;
      }
      this.audioSource.volume += volMod * Time.deltaTime * 60f * 0.1f;
      // A fade-in stops at originalVol and is clamped to that value so it never overshoots.
      if (this.audioSource.volume >= this.originalVol)
      {
        this.fadeIn = false;
        this.audioSource.volume = this.originalVol;
      }
    }
    if (this.delayBeforeOthersCanPlay > 0f)
    {
      this.delayBeforeOthersCanPlay -= Time.deltaTime;
    }
    // clipLength of -1 means no countdown; noSlowdown and 2D sounds count in unscaled-equivalent
    // time and pause with the game.
    if (this.clipLength != -1f)
    {
      if (this.noSlowdown || this.twoDSound)
      {
        if (Time.timeScale != 0f)
        {
          this.clipLength -= Time.deltaTime * (1f / Time.timeScale);
        }
      }
      else
      {
        this.clipLength -= Time.deltaTime;
      }
      if (this.clipLength <= 0f)
      {
        if (this.looping)
        {
          // A looping sound restarts its countdown from the clip's length and is never recycled
          // here.
          this.clipLength = this.audioSource.clip.length;
        }
        else
        {
          this.clipLength = -1f;
          this.gc.audioHandler.soundsPlaying.Remove(this.clipName);
          // If the clip ends within 0.1 seconds, the early removal above has not run yet, so it is
          // done here.
          if (this.currentTime < 0.1f)
          {
            this.gc.audioHandler.soundsPlayingRecently.Remove(this.clipName);
          }
          if (!this.destroying)
          {
            this.go.Recycle();
          }
        }
      }
    }
    this.clipTicks++;
    if (this.playOnEndTime > 0f)
    {
      this.playOnEndTime -= Time.deltaTime;
      // The follow-up sound plays only if no fade-out has started and the object is still active.
      if (this.playOnEndTime <= 0f && this.fadeOut < 0f && base.gameObject.activeSelf)
      {
        this.gc.audioHandler.Play(this.playfieldObject, this.playOnEnd);
      }
    }
  }
}
