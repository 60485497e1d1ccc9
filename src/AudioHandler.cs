/*
 * Loads sound effects and music into name-keyed dictionaries, then plays, stops, fades and pauses
 * them through pooled SoundHelper objects tracked in gc.soundHelperList. Clips come either from
 * inspector lists read by position or, when readInFiles is set, from .wav files beside the game's
 * data folder, loaded by coroutines. Play is the central path: it checks global gates, looks up
 * per-name settings in a large switch, scales volume, forwards global sounds to other peers,
 * filters repeats, and hands the result to PlayClipAt, which spawns and configures a helper.
 * Several name lists carry state between calls, and AudioHandlerLateUpdate must run every frame to
 * clear the per-frame ones. RealAwake fills gc, which most methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Audio;
#pragma warning disable CS0618
/// <summary>
/// One instance survives as AudioHandler.audioHandler. CS0618, the compiler warning for members
/// marked obsolete, is switched off for the rest of the file; the file loaders below use the WWW
/// class.
/// </summary>
public class AudioHandler : MonoBehaviour
{
    /// <summary>
    /// Static handle to the surviving instance. RealAwake sets it on the first instance that runs
    /// and destroys the GameObject of any later one.
    /// </summary>
    public static AudioHandler audioHandler;
    /// <summary>
    /// Filled from GameController.gameController in RealAwake. MusicLoad, Play and the stop methods
    /// dereference it without a null check, so they need it set first, by RealAwake or in the
    /// inspector.
    /// </summary>
    public GameController gc;
    /// <summary>
    /// Name-to-clip table that Play indexes with the final clip name. A name that is not a key
    /// makes that lookup throw KeyNotFoundException, and keys must be unique because Dictionary.Add
    /// throws on a repeat.
    /// </summary>
    public Dictionary<string, AudioClip> audioClipDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Inspector effect clips read by position in SetupDics: entry 0 becomes AddTrait and entry 296
    /// becomes Intro_Whoosh. When readInFiles is false the list therefore needs at least 297 clips,
    /// in exactly the order SetupDics names them.
    /// </summary>
    public List<AudioClip> audioClipRealList = new List<AudioClip>();
    /// <summary>
    /// Inspector music clips read by position in MusicLoad. Indices 0 to 18 are used, so at least
    /// 19 entries are needed when readInFiles is false.
    /// </summary>
    public List<AudioClip> musicTrackRealList = new List<AudioClip>();
    /// <summary>
    /// Ordered clip names. FindClipNum sends a name's index over the network and FindClipName turns
    /// it back into a name, so both peers need the same list in the same order.
    /// </summary>
    public List<string> audioClipList = new List<string>();
    /// <summary>
    /// Clip names already played this frame. Play skips a name found here unless the sound has a
    /// range other than 25, and AudioHandlerLateUpdate empties the list every frame. Example: two
    /// BulletHitWall calls in one frame give one sound, while two ExplodeHuge calls give two.
    /// </summary>
    public List<string> soundList = new List<string>();
    /// <summary>
    /// Guards SetupDics so the dictionary is built only once per instance.
    /// </summary>
    public bool loadedDics;
    /// <summary>
    /// Pooled prefab. PlayClipAt and PlayFile get each sound by calling Spawn on it and hand the
    /// helper back with Recycle.
    /// </summary>
    public SoundHelper soundHelperPrefab;
    public Transform soundHelpersNestTransform;
    /// <summary>
    /// Names of file-loaded music tracks still to be played, consumed from the front by MusicLoad2.
    /// MusicLoad makes this field refer to the same List object as gc.sessionDataBig.musicTracks,
    /// so removals here also change the session's list.
    /// </summary>
    public List<string> musicTracks = new List<string>();
    public AudioMixer audioMixer;
    /// <summary>
    /// Mixer group for flat sounds. PlayClipAt routes twoDSound helpers here with spatialBlend 0
    /// and every other helper to threeDSounds with spatialBlend 1.
    /// </summary>
    public AudioMixerGroup twoDSounds;
    public AudioMixerGroup threeDSounds;
    public AudioMixerGroup explosions;
    /// <summary>
    /// Frame counter for MusicFade2. It rises by one per faded frame and the fade ends when it
    /// reaches 20. SetMusicVol resets it to 0, and a fade started without that reset stops the
    /// music on its first frame.
    /// </summary>
    public float fadeOutMusic;
    public float fadeInMusic;
    /// <summary>
    /// Switches every loader between the inspector lists (false) and .wav files read from disk at
    /// run time (true). When true it also makes MusicPlay2 wait one second before starting
    /// playback.
    /// </summary>
    public bool readInFiles;
    public bool newCraig;
    /// <summary>
    /// Handle of the running fade-out, which MusicFade2 sets to null when it finishes. A caller can
    /// pass it to StopCoroutine to cancel the fade part way.
    /// </summary>
    public Coroutine musicFadeCoroutine;
    public Coroutine musicFadeInCoroutine;
    /// <summary>
    /// Names of clips started by Play and not yet removed by a stop method; Play reads it only for
    /// noOverlap sounds. Each started sound adds its final clip name once, and each Remove takes
    /// out one matching entry.
    /// </summary>
    public List<string> soundsPlaying = new List<string>();
    /// <summary>
    /// Filled alongside soundsPlaying. The stop methods remove from it too, but Stop and Fade do so
    /// only when the helper has played for less than 0.1 seconds.
    /// </summary>
    public List<string> soundsPlayingRecently = new List<string>();
    /// <summary>
    /// Names blocked for the rest of the frame. Play refuses any name listed here, and
    /// AudioHandlerLateUpdate clears the list each frame.
    /// </summary>
    public List<string> preventPlaying = new List<string>();
    /// <summary>
    /// Raised by PlayMust around one Play call only. While true, Play ignores the load-state gate
    /// and the mustSelectCharacter early return.
    /// </summary>
    private bool playMust;

    /// <summary>
    /// Keeps the first AudioHandler alive across scene loads and destroys any later duplicate, then
    /// points soundHelpersNestTransform at gc's nest object. Destroy takes effect at the end of the
    /// frame, so a duplicate still runs the rest of this method.
    /// </summary>
    public void RealAwake()
    {
        gc = GameController.gameController;

        //If there's already an Audio_Handler, destroy this one
        if (AudioHandler.audioHandler != this && AudioHandler.audioHandler != null)
        {
            // The duplicate's GameObject goes, and the static handle keeps pointing at the earlier
            // instance.
            Destroy(this.gameObject);
        }
        else
        {
            AudioHandler.audioHandler = this;
            DontDestroyOnLoad(this.gameObject);
        }

        //Sets the soundHelpersNestTransform
        if (gc != null)
        {
            // Skipped when gc is null, which leaves the inspector value in place.
            this.soundHelpersNestTransform = gc.soundHelpersNest.transform;
        }
    }

    //Fills the audioClip dictionary
    public void SetupDics()
    {
        // Only the first call does any work. loadedDics is set before filling begins, so any later
        // call returns here at once.
        if (loadedDics == true)
        {
            return;
        }

        loadedDics = true;

        // Hardcoded mode pairs each name with a fixed index of audioClipRealList. The names run
        // alphabetically, with two intro clips appended, so inserting a clip into the inspector
        // list shifts every later name onto a different sound.
        if (readInFiles == false)
        {
            // An index past the end of audioClipRealList throws ArgumentOutOfRangeException, and a
            // repeated name would make Dictionary.Add throw ArgumentException.
            audioClipDic.Add("AddTrait", audioClipRealList[0]);
            audioClipDic.Add("AgentAlert", audioClipRealList[1]);
            audioClipDic.Add("AgentAnnoyed", audioClipRealList[2]);
            audioClipDic.Add("AgentArrest", audioClipRealList[3]);
            audioClipDic.Add("AgentDie", audioClipRealList[4]);
            audioClipDic.Add("AgentDie1", audioClipRealList[5]);
            audioClipDic.Add("AgentDie2", audioClipRealList[6]);
            audioClipDic.Add("AgentDie3", audioClipRealList[7]);
            audioClipDic.Add("AgentEnslave", audioClipRealList[8]);
            audioClipDic.Add("AgentFlee", audioClipRealList[9]);
            audioClipDic.Add("AgentGiant1", audioClipRealList[10]);
            audioClipDic.Add("AgentGiant2", audioClipRealList[11]);
            audioClipDic.Add("AgentGiant3", audioClipRealList[12]);
            audioClipDic.Add("AgentGib", audioClipRealList[13]);
            audioClipDic.Add("AgentInvestigate", audioClipRealList[14]);
            audioClipDic.Add("AgentInvestigate2", audioClipRealList[15]);
            audioClipDic.Add("AgentInvestigate3", audioClipRealList[16]);
            audioClipDic.Add("AgentJoin", audioClipRealList[17]);
            audioClipDic.Add("AgentJoin2", audioClipRealList[18]);
            audioClipDic.Add("AgentJoin3", audioClipRealList[19]);
            audioClipDic.Add("AgentJoke", audioClipRealList[20]);
            audioClipDic.Add("AgentKnockOut", audioClipRealList[21]);
            audioClipDic.Add("AgentKnockOut2", audioClipRealList[22]);
            audioClipDic.Add("AgentKnockOut3", audioClipRealList[23]);
            audioClipDic.Add("AgentLaugh", audioClipRealList[24]);
            audioClipDic.Add("AgentOK", audioClipRealList[25]);
            audioClipDic.Add("AgentOK2", audioClipRealList[26]);
            audioClipDic.Add("AgentRevive", audioClipRealList[27]);
            audioClipDic.Add("AgentReviveZombie", audioClipRealList[28]);
            audioClipDic.Add("AgentRuckus", audioClipRealList[29]);
            audioClipDic.Add("AgentRuckus2", audioClipRealList[30]);
            audioClipDic.Add("AgentRuckus3", audioClipRealList[31]);
            audioClipDic.Add("AgentShrink", audioClipRealList[32]);
            audioClipDic.Add("AgentTalk", audioClipRealList[33]);
            audioClipDic.Add("AgentTalk2", audioClipRealList[34]);
            audioClipDic.Add("AgentTalk3", audioClipRealList[35]);
            audioClipDic.Add("AgentTalk4", audioClipRealList[36]);
            audioClipDic.Add("AgentTalk5", audioClipRealList[37]);
            audioClipDic.Add("AmmoOut1", audioClipRealList[38]);
            audioClipDic.Add("AmmoOut2", audioClipRealList[39]);
            audioClipDic.Add("ArmedMine", audioClipRealList[40]);
            audioClipDic.Add("ArmorBreak", audioClipRealList[41]);
            audioClipDic.Add("BearTrapSnap", audioClipRealList[42]);
            audioClipDic.Add("BeginCombine", audioClipRealList[43]);
            audioClipDic.Add("BigUnlock", audioClipRealList[44]);
            audioClipDic.Add("BiteCannibal", audioClipRealList[45]);
            audioClipDic.Add("BiteCannibal2", audioClipRealList[46]);
            audioClipDic.Add("BiteCannibal3", audioClipRealList[47]);
            audioClipDic.Add("BloodSuck", audioClipRealList[48]);
            audioClipDic.Add("Boombox1", audioClipRealList[49]);
            audioClipDic.Add("Boombox2", audioClipRealList[50]);
            audioClipDic.Add("BulletHitAgent", audioClipRealList[51]);
            audioClipDic.Add("BulletHitIndestructibleObject", audioClipRealList[52]);
            audioClipDic.Add("BulletHitObject", audioClipRealList[53]);
            audioClipDic.Add("BulletHitWall", audioClipRealList[54]);
            audioClipDic.Add("BushDestroy", audioClipRealList[55]);
            audioClipDic.Add("BuyItem", audioClipRealList[56]);
            audioClipDic.Add("BuyUnlock", audioClipRealList[57]);
            audioClipDic.Add("CannibalFinish", audioClipRealList[58]);
            audioClipDic.Add("CantDo", audioClipRealList[59]);
            audioClipDic.Add("ChainsawSwing", audioClipRealList[60]);
            audioClipDic.Add("ChainsawSwing2", audioClipRealList[61]);
            audioClipDic.Add("ChargeIntoSolidWall", audioClipRealList[62]);
            audioClipDic.Add("ChargeLand", audioClipRealList[63]);
            audioClipDic.Add("ChargeLaunch", audioClipRealList[64]);
            audioClipDic.Add("ChargePrepare", audioClipRealList[65]);
            audioClipDic.Add("ChestOpen", audioClipRealList[66]);
            audioClipDic.Add("ChloroformAgent", audioClipRealList[67]);
            audioClipDic.Add("ChloroformAgent2", audioClipRealList[68]);
            audioClipDic.Add("ChooseDisaster", audioClipRealList[69]);
            audioClipDic.Add("ChooseReward", audioClipRealList[70]);
            audioClipDic.Add("ClickButton", audioClipRealList[71]);
            audioClipDic.Add("CloseMenu", audioClipRealList[72]);
            audioClipDic.Add("CombineItem", audioClipRealList[73]);
            audioClipDic.Add("ConveyorBelt", audioClipRealList[74]);
            audioClipDic.Add("Countdown", audioClipRealList[75]);
            audioClipDic.Add("CountdownEnd", audioClipRealList[76]);
            audioClipDic.Add("Depossess", audioClipRealList[77]);
            audioClipDic.Add("DialogueTextCrawl1", audioClipRealList[78]);
            audioClipDic.Add("DialogueTextCrawl2", audioClipRealList[79]);
            audioClipDic.Add("DialogueTextCrawl3", audioClipRealList[80]);
            audioClipDic.Add("DialogueTextCrawl4", audioClipRealList[81]);
            audioClipDic.Add("DialogueTextCrawl5", audioClipRealList[82]);
            audioClipDic.Add("DialogueTextCrawl6", audioClipRealList[83]);
            audioClipDic.Add("DialogueTextCrawl7", audioClipRealList[84]);
            audioClipDic.Add("DialogueTextCrawl8", audioClipRealList[85]);
            audioClipDic.Add("Dizzy", audioClipRealList[86]);
            audioClipDic.Add("DoorClose", audioClipRealList[87]);
            audioClipDic.Add("DoorCloseAI", audioClipRealList[88]);
            audioClipDic.Add("DoorKnock", audioClipRealList[89]);
            audioClipDic.Add("DoorOpen", audioClipRealList[90]);
            audioClipDic.Add("DoorOpenAI", audioClipRealList[91]);
            audioClipDic.Add("DropItem", audioClipRealList[92]);
            audioClipDic.Add("ElectroZap", audioClipRealList[93]);
            audioClipDic.Add("ElectroZap2", audioClipRealList[94]);
            audioClipDic.Add("EquipArmor", audioClipRealList[95]);
            audioClipDic.Add("EquipWeapon", audioClipRealList[96]);
            audioClipDic.Add("ExplodeDizzy", audioClipRealList[97]);
            audioClipDic.Add("ExplodeGiant", audioClipRealList[98]);
            audioClipDic.Add("ExplodeSlime", audioClipRealList[99]);
            audioClipDic.Add("ExplodeWater", audioClipRealList[100]);
            audioClipDic.Add("Explosion", audioClipRealList[101]);
            audioClipDic.Add("ExplosionEMP", audioClipRealList[102]);
            audioClipDic.Add("Fail", audioClipRealList[103]);
            audioClipDic.Add("FallInHole", audioClipRealList[104]);
            audioClipDic.Add("FireballHitAgent", audioClipRealList[105]);
            audioClipDic.Add("FireConstant", audioClipRealList[106]);
            audioClipDic.Add("FireExtinguisherEnd", audioClipRealList[107]);
            audioClipDic.Add("FireExtinguisherFire", audioClipRealList[108]);
            audioClipDic.Add("FireExtinguisherLoop", audioClipRealList[109]);
            audioClipDic.Add("FireHit", audioClipRealList[110]);
            audioClipDic.Add("FireHitShort", audioClipRealList[111]);
            audioClipDic.Add("FireHydrantBreak", audioClipRealList[112]);
            audioClipDic.Add("FirePersist", audioClipRealList[113]);
            audioClipDic.Add("FireSpewerFire", audioClipRealList[114]);
            audioClipDic.Add("FlamethrowerEnd", audioClipRealList[115]);
            audioClipDic.Add("FlamethrowerFire", audioClipRealList[116]);
            audioClipDic.Add("FlamethrowerFire-Old", audioClipRealList[117]);
            audioClipDic.Add("FlamethrowerLoop", audioClipRealList[118]);
            audioClipDic.Add("FlamingBarrelCrackle", audioClipRealList[119]);
            audioClipDic.Add("FloorTrap", audioClipRealList[120]);
            audioClipDic.Add("Freeze", audioClipRealList[121]);
            audioClipDic.Add("FreezeRayFire", audioClipRealList[122]);
            audioClipDic.Add("FreezeRayFireOld", audioClipRealList[123]);
            audioClipDic.Add("GasConstant", audioClipRealList[124]);
            audioClipDic.Add("GasSpawn", audioClipRealList[125]);
            audioClipDic.Add("GhostGibberEnd", audioClipRealList[126]);
            audioClipDic.Add("GhostGibberFire", audioClipRealList[127]);
            audioClipDic.Add("GhostGibberLoop", audioClipRealList[128]);
            audioClipDic.Add("GoInvisible", audioClipRealList[129]);
            audioClipDic.Add("Hack", audioClipRealList[130]);
            audioClipDic.Add("Hack2", audioClipRealList[131]);
            audioClipDic.Add("Heal", audioClipRealList[132]);
            audioClipDic.Add("Hide", audioClipRealList[133]);
            audioClipDic.Add("HideInterface", audioClipRealList[134]);
            audioClipDic.Add("HighVolume", audioClipRealList[135]);
            audioClipDic.Add("Hoist", audioClipRealList[136]);
            audioClipDic.Add("Hypnotize", audioClipRealList[137]);
            audioClipDic.Add("IceBreak", audioClipRealList[138]);
            audioClipDic.Add("ItemFallInHole", audioClipRealList[139]);
            audioClipDic.Add("ItemFallInHole2", audioClipRealList[140]);
            audioClipDic.Add("ItemFallInHoleSmall", audioClipRealList[141]);
            audioClipDic.Add("ItemHitItem", audioClipRealList[142]);
            audioClipDic.Add("Jump", audioClipRealList[143]);
            audioClipDic.Add("JumpIntoWater", audioClipRealList[144]);
            audioClipDic.Add("JumpIntoWater2", audioClipRealList[145]);
            audioClipDic.Add("JumpIntoWater3", audioClipRealList[146]);
            audioClipDic.Add("JumpOutWater", audioClipRealList[147]);
            audioClipDic.Add("KillerPlantBite", audioClipRealList[148]);
            audioClipDic.Add("KillerPlantSnap", audioClipRealList[149]);
            audioClipDic.Add("KillerPlantSnap2", audioClipRealList[150]);
            audioClipDic.Add("KillerPlantSnapOther", audioClipRealList[151]);
            audioClipDic.Add("LampDestroy", audioClipRealList[152]);
            audioClipDic.Add("Land", audioClipRealList[153]);
            audioClipDic.Add("LeafBlowerEnd", audioClipRealList[154]);
            audioClipDic.Add("LeafBlowerFire", audioClipRealList[155]);
            audioClipDic.Add("LeafBlowerLoop", audioClipRealList[156]);
            audioClipDic.Add("LevelUp", audioClipRealList[157]);
            audioClipDic.Add("LevelWarning", audioClipRealList[158]);
            audioClipDic.Add("LoseStatusEffect", audioClipRealList[159]);
            audioClipDic.Add("LungePrepare", audioClipRealList[160]);
            audioClipDic.Add("LungeSwing", audioClipRealList[161]);
            audioClipDic.Add("LungeSwing2", audioClipRealList[162]);
            audioClipDic.Add("MachineGunFire", audioClipRealList[163]);
            audioClipDic.Add("MeleeHitAgentCutLarge", audioClipRealList[164]);
            audioClipDic.Add("MeleeHitAgentCutSmall", audioClipRealList[165]);
            audioClipDic.Add("MeleeHitAgentCutSmall2", audioClipRealList[166]);
            audioClipDic.Add("MeleeHitAgentLarge", audioClipRealList[167]);
            audioClipDic.Add("MeleeHitAgentSmall", audioClipRealList[168]);
            audioClipDic.Add("MeleeHitAgentSmall2", audioClipRealList[169]);
            audioClipDic.Add("MeleeHitAgentSmall3", audioClipRealList[170]);
            audioClipDic.Add("MeleeHitMelee", audioClipRealList[171]);
            audioClipDic.Add("MeleeHitMelee2", audioClipRealList[172]);
            audioClipDic.Add("MeleeHitMelee2-Old", audioClipRealList[173]);
            audioClipDic.Add("MeleeHitMelee3", audioClipRealList[174]);
            audioClipDic.Add("MeleeHitMelee3-Old", audioClipRealList[175]);
            audioClipDic.Add("MeleeHitMelee4", audioClipRealList[176]);
            audioClipDic.Add("MeleeHitMelee5", audioClipRealList[177]);
            audioClipDic.Add("MeleeHitMeleeBlade", audioClipRealList[178]);
            audioClipDic.Add("MeleeHitMeleeBlade2", audioClipRealList[179]);
            audioClipDic.Add("MeleeHitMeleeBlade3", audioClipRealList[180]);
            audioClipDic.Add("MeleeHitMeleeBlade4", audioClipRealList[181]);
            audioClipDic.Add("MeleeWeaponBreak", audioClipRealList[182]);
            audioClipDic.Add("MenuMove", audioClipRealList[183]);
            audioClipDic.Add("MineCart", audioClipRealList[184]);
            audioClipDic.Add("ObjectDestroy", audioClipRealList[185]);
            audioClipDic.Add("OpenMenu", audioClipRealList[186]);
            audioClipDic.Add("OperateTrapDoor", audioClipRealList[187]);
            audioClipDic.Add("Operating", audioClipRealList[188]);
            audioClipDic.Add("OperatingArrest", audioClipRealList[189]);
            audioClipDic.Add("OperatingElectronicsSuccess", audioClipRealList[190]);
            audioClipDic.Add("Paralyzer", audioClipRealList[191]);
            audioClipDic.Add("PistolFire", audioClipRealList[192]);
            audioClipDic.Add("PlayerDeath", audioClipRealList[193]);
            audioClipDic.Add("PoisonDamage", audioClipRealList[194]);
            audioClipDic.Add("Poisoned", audioClipRealList[195]);
            audioClipDic.Add("PolluteWater", audioClipRealList[196]);
            audioClipDic.Add("Possess", audioClipRealList[197]);
            audioClipDic.Add("PourOil", audioClipRealList[198]);
            audioClipDic.Add("PourOil2", audioClipRealList[199]);
            audioClipDic.Add("PourOil3", audioClipRealList[200]);
            audioClipDic.Add("PourOil4", audioClipRealList[201]);
            audioClipDic.Add("PourOil5", audioClipRealList[202]);
            audioClipDic.Add("PushTrap", audioClipRealList[203]);
            audioClipDic.Add("PushTrapHit", audioClipRealList[204]);
            audioClipDic.Add("PushTrapHitWall", audioClipRealList[205]);
            audioClipDic.Add("PushTrapRetract", audioClipRealList[206]);
            audioClipDic.Add("QuestAccept", audioClipRealList[207]);
            audioClipDic.Add("QuestComplete", audioClipRealList[208]);
            audioClipDic.Add("QuestFail", audioClipRealList[209]);
            audioClipDic.Add("RadiationBlast", audioClipRealList[210]);
            audioClipDic.Add("RapOnWindow", audioClipRealList[211]);
            audioClipDic.Add("Recharge", audioClipRealList[212]);
            audioClipDic.Add("RobotDeath", audioClipRealList[213]);
            audioClipDic.Add("RobotWalk", audioClipRealList[214]);
            audioClipDic.Add("RobotWalk2", audioClipRealList[215]);
            audioClipDic.Add("RobotWalk3", audioClipRealList[216]);
            audioClipDic.Add("RobotWalk4", audioClipRealList[217]);
            audioClipDic.Add("RobotWalkLoop", audioClipRealList[218]);
            audioClipDic.Add("RocketLauncherFire", audioClipRealList[219]);
            audioClipDic.Add("RocketLauncherHitIndestructible", audioClipRealList[220]);
            audioClipDic.Add("SawBladeHit", audioClipRealList[221]);
            audioClipDic.Add("SawBladeHit2", audioClipRealList[222]);
            audioClipDic.Add("SawBladeRun", audioClipRealList[223]);
            audioClipDic.Add("SecurityCamSpot", audioClipRealList[224]);
            audioClipDic.Add("SecurityCamTurn", audioClipRealList[225]);
            audioClipDic.Add("SecurityShutdown", audioClipRealList[226]);
            audioClipDic.Add("SelectCharacter", audioClipRealList[227]);
            audioClipDic.Add("SelectCharacter2", audioClipRealList[228]);
            audioClipDic.Add("SelectCharacter3", audioClipRealList[229]);
            audioClipDic.Add("SelectCharacter4", audioClipRealList[230]);
            audioClipDic.Add("SelectItem", audioClipRealList[231]);
            audioClipDic.Add("ShotgunFire", audioClipRealList[232]);
            audioClipDic.Add("ShowInterface", audioClipRealList[233]);
            audioClipDic.Add("ShrinkRayFire", audioClipRealList[234]);
            audioClipDic.Add("SilencedBulletHitObject", audioClipRealList[235]);
            audioClipDic.Add("SilencedGun", audioClipRealList[236]);
            audioClipDic.Add("SilencedGun2", audioClipRealList[237]);
            audioClipDic.Add("SilencedGun3", audioClipRealList[238]);
            audioClipDic.Add("Singe", audioClipRealList[239]);
            audioClipDic.Add("Slip", audioClipRealList[240]);
            audioClipDic.Add("SlipLand", audioClipRealList[241]);
            audioClipDic.Add("SpitFireball", audioClipRealList[242]);
            audioClipDic.Add("SplitScreenSwitch", audioClipRealList[243]);
            audioClipDic.Add("SwingWeaponFist", audioClipRealList[244]);
            audioClipDic.Add("SwingWeaponLarge", audioClipRealList[245]);
            audioClipDic.Add("SwingWeaponSmall", audioClipRealList[246]);
            audioClipDic.Add("TakePicture", audioClipRealList[247]);
            audioClipDic.Add("TaserFire", audioClipRealList[248]);
            audioClipDic.Add("TaserFireFail", audioClipRealList[249]);
            audioClipDic.Add("TaserHitAgent", audioClipRealList[250]);
            audioClipDic.Add("Teleport", audioClipRealList[251]);
            audioClipDic.Add("ThrowItem", audioClipRealList[252]);
            audioClipDic.Add("Train", audioClipRealList[253]);
            audioClipDic.Add("TranquilizerFire", audioClipRealList[254]);
            audioClipDic.Add("TranquilizerHitAgent", audioClipRealList[255]);
            audioClipDic.Add("TrapDoorClose", audioClipRealList[256]);
            audioClipDic.Add("TreeDestroy", audioClipRealList[257]);
            audioClipDic.Add("TreeHit", audioClipRealList[258]);
            audioClipDic.Add("TreeHit2", audioClipRealList[259]);
            audioClipDic.Add("TripLaser", audioClipRealList[260]);
            audioClipDic.Add("TripLaser2", audioClipRealList[261]);
            audioClipDic.Add("UnHide", audioClipRealList[262]);
            audioClipDic.Add("UseBlindenizer", audioClipRealList[263]);
            audioClipDic.Add("UseCigaretteLighter", audioClipRealList[264]);
            audioClipDic.Add("UseCigarettes", audioClipRealList[265]);
            audioClipDic.Add("UseCocaine", audioClipRealList[266]);
            audioClipDic.Add("UseCologne", audioClipRealList[267]);
            audioClipDic.Add("UseDrink", audioClipRealList[268]);
            audioClipDic.Add("UseEarwarpWhistle", audioClipRealList[269]);
            audioClipDic.Add("UseFood", audioClipRealList[270]);
            audioClipDic.Add("UseItemTeleporter", audioClipRealList[271]);
            audioClipDic.Add("UseItemTeleporter2", audioClipRealList[272]);
            audioClipDic.Add("UseItemTeleporter3", audioClipRealList[273]);
            audioClipDic.Add("UseSyringe", audioClipRealList[274]);
            audioClipDic.Add("WallDestroy", audioClipRealList[275]);
            audioClipDic.Add("WaterBlastEnd", audioClipRealList[276]);
            audioClipDic.Add("WaterBlastFire", audioClipRealList[277]);
            audioClipDic.Add("WaterBlastLoop", audioClipRealList[278]);
            audioClipDic.Add("WaterFire", audioClipRealList[279]);
            audioClipDic.Add("WaterHit", audioClipRealList[280]);
            audioClipDic.Add("WaterPistolFire", audioClipRealList[281]);
            audioClipDic.Add("WerewolfSlash1", audioClipRealList[282]);
            audioClipDic.Add("WerewolfSlash1-Old", audioClipRealList[283]);
            audioClipDic.Add("WerewolfSlash2", audioClipRealList[284]);
            audioClipDic.Add("WerewolfSlash2-Old", audioClipRealList[285]);
            audioClipDic.Add("WerewolfTransform", audioClipRealList[286]);
            audioClipDic.Add("WerewolfTransformBack", audioClipRealList[287]);
            audioClipDic.Add("Whoosh2", audioClipRealList[288]);
            audioClipDic.Add("Win", audioClipRealList[289]);
            audioClipDic.Add("WindowDamage", audioClipRealList[290]);
            audioClipDic.Add("WithdrawalDamage", audioClipRealList[291]);
            audioClipDic.Add("WithdrawalStart", audioClipRealList[292]);
            audioClipDic.Add("ZombieSpitCharge", audioClipRealList[293]);
            audioClipDic.Add("ZombieSpitFire", audioClipRealList[294]);
            // The two Intro clips follow the alphabetical run and take the last two indices, 295
            // and 296.
            audioClipDic.Add("Intro_Hit", audioClipRealList[295]);
            audioClipDic.Add("Intro_Whoosh", audioClipRealList[296]);
        }
        else
        {
            // File mode starts one loader coroutine per name. They run in parallel and finish in
            // no fixed order, so audioClipDic is still empty when this method returns and fills
            // over later frames. A name whose file is missing or fails to load is never added, and
            // playing it later makes the dictionary lookup in Play throw.
            StartCoroutine(LoadFile("Operating"));
            StartCoroutine(LoadFile("OperatingArrest"));
            StartCoroutine(LoadFile("OperatingElectronicsSuccess"));
            StartCoroutine(LoadFile("ShowInterface"));
            StartCoroutine(LoadFile("HideInterface"));
            StartCoroutine(LoadFile("ClickButton"));
            StartCoroutine(LoadFile("SelectItem"));
            StartCoroutine(LoadFile("BuyItem"));
            // SellItem and MenuChangeOption get files of their own here, although Play redirects
            // both names to BuyItem and MenuMove before any lookup.
            StartCoroutine(LoadFile("SellItem"));
            StartCoroutine(LoadFile("LevelUp"));
            StartCoroutine(LoadFile("AddTrait"));
            StartCoroutine(LoadFile("ThrowItem"));
            StartCoroutine(LoadFile("DropItem"));
            StartCoroutine(LoadFile("EquipWeapon"));
            StartCoroutine(LoadFile("EquipArmor"));
            StartCoroutine(LoadFile("CombineItem"));
            StartCoroutine(LoadFile("AgentDie"));
            StartCoroutine(LoadFile("AgentDie1"));
            StartCoroutine(LoadFile("AgentDie2"));
            StartCoroutine(LoadFile("AgentDie3"));
            StartCoroutine(LoadFile("PlayerDeath"));
            StartCoroutine(LoadFile("AgentGib"));
            StartCoroutine(LoadFile("ObjectDestroy"));
            StartCoroutine(LoadFile("DoorOpen"));
            StartCoroutine(LoadFile("DoorCloseAI"));
            StartCoroutine(LoadFile("DoorOpenAI"));
            StartCoroutine(LoadFile("DoorClose"));
            StartCoroutine(LoadFile("DoorKnock"));
            StartCoroutine(LoadFile("RapOnWindow"));
            StartCoroutine(LoadFile("Boombox1"));
            StartCoroutine(LoadFile("Boombox2"));
            StartCoroutine(LoadFile("Teleport"));
            StartCoroutine(LoadFile("WallDestroy"));
            StartCoroutine(LoadFile("WindowDamage"));
            StartCoroutine(LoadFile("Explosion"));
            StartCoroutine(LoadFile("RocketLauncherHitIndestructible"));
            StartCoroutine(LoadFile("SwingWeaponFist"));
            StartCoroutine(LoadFile("SwingWeaponSmall"));
            StartCoroutine(LoadFile("SwingWeaponLarge"));
            StartCoroutine(LoadFile("MeleeWeaponBreak"));
            StartCoroutine(LoadFile("ArmorBreak"));
            StartCoroutine(LoadFile("AmmoOut1"));
            StartCoroutine(LoadFile("AmmoOut2"));
            StartCoroutine(LoadFile("FlamethrowerFire"));
            StartCoroutine(LoadFile("FlamethrowerLoop"));
            StartCoroutine(LoadFile("FlamethrowerEnd"));
            StartCoroutine(LoadFile("FreezeRayFire"));
            StartCoroutine(LoadFile("ShrinkRayFire"));
            StartCoroutine(LoadFile("MachineGunFire"));
            StartCoroutine(LoadFile("PistolFire"));
            StartCoroutine(LoadFile("RocketLauncherFire"));
            StartCoroutine(LoadFile("ShotgunFire"));
            StartCoroutine(LoadFile("TranquilizerFire"));
            StartCoroutine(LoadFile("BulletHitAgent"));
            StartCoroutine(LoadFile("BulletHitIndestructibleObject"));
            StartCoroutine(LoadFile("BulletHitObject"));
            StartCoroutine(LoadFile("BulletHitWall"));
            StartCoroutine(LoadFile("MeleeHitMelee"));
            StartCoroutine(LoadFile("MeleeHitMelee2"));
            StartCoroutine(LoadFile("MeleeHitMelee3"));
            StartCoroutine(LoadFile("MeleeHitMelee4"));
            StartCoroutine(LoadFile("MeleeHitMelee5"));
            StartCoroutine(LoadFile("MeleeHitAgentSmall"));
            StartCoroutine(LoadFile("MeleeHitAgentSmall2"));
            StartCoroutine(LoadFile("MeleeHitAgentSmall3"));
            StartCoroutine(LoadFile("MeleeHitAgentLarge"));
            StartCoroutine(LoadFile("MeleeHitAgentCutSmall"));
            StartCoroutine(LoadFile("MeleeHitAgentCutLarge"));
            StartCoroutine(LoadFile("ChloroformAgent"));
            StartCoroutine(LoadFile("ChloroformAgent2"));
            StartCoroutine(LoadFile("TranquilizerHitAgent"));
            StartCoroutine(LoadFile("UseFood"));
            StartCoroutine(LoadFile("UseDrink"));
            StartCoroutine(LoadFile("UseSyringe"));
            StartCoroutine(LoadFile("QuestAccept"));
            StartCoroutine(LoadFile("QuestComplete"));
            StartCoroutine(LoadFile("QuestFail"));
            StartCoroutine(LoadFile("AgentTalk"));
            StartCoroutine(LoadFile("AgentTalk2"));
            StartCoroutine(LoadFile("AgentTalk3"));
            StartCoroutine(LoadFile("AgentTalk4"));
            StartCoroutine(LoadFile("AgentTalk5"));
            StartCoroutine(LoadFile("AgentAlert"));
            StartCoroutine(LoadFile("AgentAnnoyed"));
            StartCoroutine(LoadFile("AgentInvestigate"));
            StartCoroutine(LoadFile("AgentInvestigate2"));
            StartCoroutine(LoadFile("AgentInvestigate3"));
            StartCoroutine(LoadFile("AgentFlee"));
            StartCoroutine(LoadFile("AgentJoin"));
            StartCoroutine(LoadFile("AgentJoin2"));
            StartCoroutine(LoadFile("AgentJoin3"));
            StartCoroutine(LoadFile("AgentOK"));
            StartCoroutine(LoadFile("AgentOK2"));
            StartCoroutine(LoadFile("AgentRuckus"));
            StartCoroutine(LoadFile("AgentRuckus2"));
            StartCoroutine(LoadFile("AgentRuckus3"));
            StartCoroutine(LoadFile("AgentKnockOut"));
            StartCoroutine(LoadFile("AgentKnockOut2"));
            StartCoroutine(LoadFile("AgentKnockOut3"));
            StartCoroutine(LoadFile("AgentGiant1"));
            StartCoroutine(LoadFile("AgentGiant2"));
            StartCoroutine(LoadFile("AgentGiant3"));
            StartCoroutine(LoadFile("AgentShrink"));
            StartCoroutine(LoadFile("AgentJoke"));
            StartCoroutine(LoadFile("ChestOpen"));
            StartCoroutine(LoadFile("CantDo"));
            StartCoroutine(LoadFile("Fail"));
            StartCoroutine(LoadFile("Win"));
            StartCoroutine(LoadFile("BeginCombine"));
            StartCoroutine(LoadFile("Hypnotize"));
            StartCoroutine(LoadFile("OpenMenu"));
            StartCoroutine(LoadFile("CloseMenu"));
            StartCoroutine(LoadFile("MenuChangeOption"));
            StartCoroutine(LoadFile("MenuMove"));
            StartCoroutine(LoadFile("SplitScreenSwitch"));
            StartCoroutine(LoadFile("ItemHitItem"));
            StartCoroutine(LoadFile("GasSpawn"));
            StartCoroutine(LoadFile("RadiationBlast"));
            StartCoroutine(LoadFile("Freeze"));
            StartCoroutine(LoadFile("IceBreak"));
            StartCoroutine(LoadFile("LungePrepare"));
            StartCoroutine(LoadFile("LungeSwing"));
            StartCoroutine(LoadFile("LungeSwing2"));
            StartCoroutine(LoadFile("ChargePrepare"));
            StartCoroutine(LoadFile("ChargeIntoSolidWall"));
            StartCoroutine(LoadFile("GhostGibberFire"));
            StartCoroutine(LoadFile("GhostGibberLoop"));
            StartCoroutine(LoadFile("GhostGibberEnd"));
            StartCoroutine(LoadFile("GoInvisible"));
            StartCoroutine(LoadFile("LoseStatusEffect"));
            StartCoroutine(LoadFile("HighVolume"));
            StartCoroutine(LoadFile("Hack"));
            StartCoroutine(LoadFile("Hack2"));
            StartCoroutine(LoadFile("FloorTrap"));
            StartCoroutine(LoadFile("OperateTrapDoor"));
            StartCoroutine(LoadFile("TrapDoorClose"));
            StartCoroutine(LoadFile("FirePersist"));
            StartCoroutine(LoadFile("FireSpewerFire"));
            StartCoroutine(LoadFile("FireHit"));
            StartCoroutine(LoadFile("FireHitShort"));
            StartCoroutine(LoadFile("Singe"));
            StartCoroutine(LoadFile("SecurityCamSpot"));
            StartCoroutine(LoadFile("TripLaser"));
            StartCoroutine(LoadFile("TripLaser2"));
            StartCoroutine(LoadFile("SecurityShutdown"));
            StartCoroutine(LoadFile("FallInHole"));
            StartCoroutine(LoadFile("Slip"));
            StartCoroutine(LoadFile("SlipLand"));
            StartCoroutine(LoadFile("MeleeHitMeleeBlade"));
            StartCoroutine(LoadFile("MeleeHitMeleeBlade2"));
            StartCoroutine(LoadFile("MeleeHitMeleeBlade3"));
            StartCoroutine(LoadFile("MeleeHitMeleeBlade4"));
            StartCoroutine(LoadFile("BearTrapSnap"));
            StartCoroutine(LoadFile("AgentRevive"));
            StartCoroutine(LoadFile("AgentArrest"));
            StartCoroutine(LoadFile("Heal"));
            StartCoroutine(LoadFile("FireExtinguisherFire"));
            StartCoroutine(LoadFile("FireExtinguisherLoop"));
            StartCoroutine(LoadFile("FireExtinguisherEnd"));
            StartCoroutine(LoadFile("LeafBlowerFire"));
            StartCoroutine(LoadFile("LeafBlowerLoop"));
            StartCoroutine(LoadFile("LeafBlowerEnd"));
            StartCoroutine(LoadFile("WaterBlastFire"));
            StartCoroutine(LoadFile("WaterBlastLoop"));
            StartCoroutine(LoadFile("WaterBlastEnd"));
            StartCoroutine(LoadFile("ExplosionEMP"));
            StartCoroutine(LoadFile("WaterPistolFire"));
            StartCoroutine(LoadFile("WaterHit"));
            StartCoroutine(LoadFile("ChainsawSwing"));
            StartCoroutine(LoadFile("ChainsawSwing2"));
            StartCoroutine(LoadFile("Possess"));
            StartCoroutine(LoadFile("Depossess"));
            StartCoroutine(LoadFile("Hoist"));
            StartCoroutine(LoadFile("TakePicture"));
            StartCoroutine(LoadFile("DialogueTextCrawl1"));
            StartCoroutine(LoadFile("DialogueTextCrawl2"));
            StartCoroutine(LoadFile("DialogueTextCrawl3"));
            StartCoroutine(LoadFile("DialogueTextCrawl4"));
            StartCoroutine(LoadFile("DialogueTextCrawl5"));
            StartCoroutine(LoadFile("DialogueTextCrawl6"));
            StartCoroutine(LoadFile("DialogueTextCrawl7"));
            StartCoroutine(LoadFile("DialogueTextCrawl8"));
            StartCoroutine(LoadFile("BloodSuck"));
            StartCoroutine(LoadFile("LevelWarning"));
            StartCoroutine(LoadFile("Recharge"));
            StartCoroutine(LoadFile("ChargeLand"));
            StartCoroutine(LoadFile("ChargeLaunch"));
            StartCoroutine(LoadFile("AgentLaugh"));
            StartCoroutine(LoadFile("PushTrap"));
            StartCoroutine(LoadFile("PushTrapHit"));
            StartCoroutine(LoadFile("PushTrapHitWall"));
            StartCoroutine(LoadFile("PushTrapRetract"));
            StartCoroutine(LoadFile("Dizzy"));
            StartCoroutine(LoadFile("WerewolfSlash1"));
            StartCoroutine(LoadFile("WerewolfSlash2"));
            StartCoroutine(LoadFile("Intro_Whoosh"));
            StartCoroutine(LoadFile("Intro_Hit"));
            StartCoroutine(LoadFile("BigUnlock"));
            StartCoroutine(LoadFile("BuyUnlock"));
            StartCoroutine(LoadFile("SelectCharacter"));
            StartCoroutine(LoadFile("SelectCharacter2"));
            StartCoroutine(LoadFile("SelectCharacter3"));
            StartCoroutine(LoadFile("SelectCharacter4"));
            StartCoroutine(LoadFile("UseCocaine"));
            StartCoroutine(LoadFile("ArmedMine"));
            StartCoroutine(LoadFile("ExplodeDizzy"));
            StartCoroutine(LoadFile("WerewolfTransform"));
            StartCoroutine(LoadFile("WerewolfTransformBack"));
            StartCoroutine(LoadFile("ElectroZap"));
            StartCoroutine(LoadFile("ElectroZap2"));
            StartCoroutine(LoadFile("PourOil"));
            StartCoroutine(LoadFile("PourOil2"));
            StartCoroutine(LoadFile("PourOil3"));
            StartCoroutine(LoadFile("PourOil4"));
            StartCoroutine(LoadFile("PourOil5"));
            StartCoroutine(LoadFile("ExplodeWater"));
            StartCoroutine(LoadFile("ExplodeSlime"));
            StartCoroutine(LoadFile("ExplodeGiant"));
            StartCoroutine(LoadFile("UseCigaretteLighter"));
            StartCoroutine(LoadFile("ItemFallInHole"));
            StartCoroutine(LoadFile("ItemFallInHole2"));
            StartCoroutine(LoadFile("ItemFallInHoleSmall"));
            StartCoroutine(LoadFile("FireHydrantBreak"));
            StartCoroutine(LoadFile("BushDestroy"));
            StartCoroutine(LoadFile("PolluteWater"));
            StartCoroutine(LoadFile("Hide"));
            StartCoroutine(LoadFile("UnHide"));
            StartCoroutine(LoadFile("BiteCannibal"));
            StartCoroutine(LoadFile("BiteCannibal2"));
            StartCoroutine(LoadFile("BiteCannibal3"));
            StartCoroutine(LoadFile("CannibalFinish"));
            StartCoroutine(LoadFile("JumpIntoWater"));
            StartCoroutine(LoadFile("JumpIntoWater2"));
            StartCoroutine(LoadFile("JumpIntoWater3"));
            StartCoroutine(LoadFile("JumpOutWater"));
            StartCoroutine(LoadFile("Jump"));
            StartCoroutine(LoadFile("Land"));
            StartCoroutine(LoadFile("SilencedGun"));
            StartCoroutine(LoadFile("SilencedGun2"));
            StartCoroutine(LoadFile("SilencedGun3"));
            StartCoroutine(LoadFile("AgentEnslave"));
            StartCoroutine(LoadFile("UseBlindenizer"));
            StartCoroutine(LoadFile("UseEarwarpWhistle"));
            StartCoroutine(LoadFile("Paralyzer"));
            StartCoroutine(LoadFile("SawBladeHit"));
            StartCoroutine(LoadFile("SawBladeHit2"));
            StartCoroutine(LoadFile("TaserFire"));
            StartCoroutine(LoadFile("TaserFireFail"));
            StartCoroutine(LoadFile("TaserHitAgent"));
            StartCoroutine(LoadFile("KillerPlantBite"));
            StartCoroutine(LoadFile("KillerPlantSnap"));
            StartCoroutine(LoadFile("KillerPlantSnap2"));
            StartCoroutine(LoadFile("KillerPlantSnapOther"));
            StartCoroutine(LoadFile("SpitFireball"));
            StartCoroutine(LoadFile("FireballHitAgent"));
            StartCoroutine(LoadFile("WaterFire"));
            StartCoroutine(LoadFile("WithdrawalStart"));
            StartCoroutine(LoadFile("MineCart"));
            StartCoroutine(LoadFile("SecurityCamTurn"));
            StartCoroutine(LoadFile("FlamingBarrelCrackle"));
            StartCoroutine(LoadFile("SawBladeRun"));
            StartCoroutine(LoadFile("GasConstant"));
            StartCoroutine(LoadFile("FireConstant"));
            StartCoroutine(LoadFile("RobotWalk"));
            StartCoroutine(LoadFile("Countdown"));
            StartCoroutine(LoadFile("CountdownEnd"));
            StartCoroutine(LoadFile("AgentReviveZombie"));
            StartCoroutine(LoadFile("ZombieSpitCharge"));
            StartCoroutine(LoadFile("ZombieSpitFire"));
            StartCoroutine(LoadFile("UseCigarettes"));
            StartCoroutine(LoadFile("UseItemTeleporter"));
            StartCoroutine(LoadFile("UseItemTeleporter2"));
            StartCoroutine(LoadFile("UseItemTeleporter3"));
            StartCoroutine(LoadFile("UseCologne"));
            StartCoroutine(LoadFile("WithdrawalDamage"));
            StartCoroutine(LoadFile("Poisoned"));
            StartCoroutine(LoadFile("PoisonDamage"));
            StartCoroutine(LoadFile("LampDestroy"));
            StartCoroutine(LoadFile("ChooseDisaster"));
            StartCoroutine(LoadFile("ChooseReward"));
            StartCoroutine(LoadFile("TreeDestroy"));
            StartCoroutine(LoadFile("RobotDeath"));
            StartCoroutine(LoadFile("ConveyorBelt"));
            StartCoroutine(LoadFile("SilencedBulletHitObject"));
            StartCoroutine(LoadFile("Train"));
        }

        // audioClipList is the name-to-number table that FindClipNum and FindClipName use for
        // network messages, so every peer must build it in the same order. In file mode
        // audioClipDic is still empty here, and LoadFile adds each name itself as its load
        // completes, keeping the list sorted so the order does not depend on load timing.
        foreach (KeyValuePair<string, AudioClip> pair in audioClipDic)
        {
            audioClipList.Add(pair.Key);
        }
    }

    /// <summary>
    /// Builds gc.sessionDataBig.musicTrackDic on the first call of a session, then lets MusicLoad2
    /// choose the clip for gc.musicPlayer. Later calls find the dictionary filled and only pick the
    /// next track; in file mode they load that track's file first.
    /// </summary>
    public void MusicLoad()
    {
        // Copies the reference, not the list, so from here on this.musicTracks and
        // gc.sessionDataBig.musicTracks name one List.
        this.musicTracks = gc.sessionDataBig.musicTracks;
        // An empty dictionary means no earlier call has filled it. The session object keeps it
        // between calls, so later calls skip the fill.
        if (gc.sessionDataBig.musicTrackDic.Count == 0)
        {
            if (readInFiles == false)
            {
                // Fixed mapping from track names to musicTrackRealList positions. MusicLoad2's
                // switches look up exactly these keys.
                gc.sessionDataBig.musicTrackDic.Add("Level1_1", musicTrackRealList[0]);
                gc.sessionDataBig.musicTrackDic.Add("Level1_2", musicTrackRealList[1]);
                gc.sessionDataBig.musicTrackDic.Add("Level1_3", musicTrackRealList[2]);
                gc.sessionDataBig.musicTrackDic.Add("Level2_1", musicTrackRealList[3]);
                gc.sessionDataBig.musicTrackDic.Add("Level2_2", musicTrackRealList[4]);
                gc.sessionDataBig.musicTrackDic.Add("Level2_3", musicTrackRealList[5]);
                gc.sessionDataBig.musicTrackDic.Add("Level3_1", musicTrackRealList[6]);
                gc.sessionDataBig.musicTrackDic.Add("Level3_2", musicTrackRealList[7]);
                gc.sessionDataBig.musicTrackDic.Add("Level3_3", musicTrackRealList[8]);
                gc.sessionDataBig.musicTrackDic.Add("Intro_Loop", musicTrackRealList[9]);
                gc.sessionDataBig.musicTrackDic.Add("Track_A_Tutorial_Start", musicTrackRealList[10]);
                gc.sessionDataBig.musicTrackDic.Add("Home_Base_v2", musicTrackRealList[11]);
                gc.sessionDataBig.musicTrackDic.Add("Track_Hype_v4", musicTrackRealList[12]);
                gc.sessionDataBig.musicTrackDic.Add("Level4_1", musicTrackRealList[13]);
                gc.sessionDataBig.musicTrackDic.Add("Level4_2", musicTrackRealList[14]);
                gc.sessionDataBig.musicTrackDic.Add("Level4_3", musicTrackRealList[15]);
                gc.sessionDataBig.musicTrackDic.Add("Level5_1", musicTrackRealList[16]);
                gc.sessionDataBig.musicTrackDic.Add("Level5_2", musicTrackRealList[17]);
                gc.sessionDataBig.musicTrackDic.Add("Level5_3", musicTrackRealList[18]);
            }
            else
            {
                // File mode loads Track1 to Track10 from disk. Each successful load appends its
                // name to musicTracks in completion order, and that list becomes the play order
                // MusicLoad2 consumes from the front.
                StartCoroutine(LoadMusicFile("Track1"));
                StartCoroutine(LoadMusicFile("Track2"));
                StartCoroutine(LoadMusicFile("Track3"));
                StartCoroutine(LoadMusicFile("Track4"));
                StartCoroutine(LoadMusicFile("Track5"));
                StartCoroutine(LoadMusicFile("Track6"));
                StartCoroutine(LoadMusicFile("Track7"));
                StartCoroutine(LoadMusicFile("Track8"));
                StartCoroutine(LoadMusicFile("Track9"));
                StartCoroutine(LoadMusicFile("Track10"));
            }

            // Started right after the loaders and it waits only 0.1 seconds, so in file mode it
            // sees only the tracks that have finished loading by then.
            StartCoroutine(MusicLoad2());

        }
        else
        {
            // In file mode the next queued track name is loaded again from disk before MusicLoad2
            // chooses it.
            if (readInFiles == true && this.musicTracks.Count > 0)
            {
                StartCoroutine(LoadMusicFile(this.musicTracks[0]));

            }

            StartCoroutine(MusicLoad2());
        }
    }

    /// <summary>
    /// Turns the game state into a track number and sets gc.musicPlayer.clip from musicTrackDic. It
    /// does not start playback; MusicPlay does that.
    /// </summary>
    private IEnumerator MusicLoad2()
    {
        // The 0.1 second delay gives the loaders begun in MusicLoad time to progress. In file
        // mode, if none has finished, musicTrackDic is still empty and the clip is left as it was.
        yield return new WaitForSeconds(0.1f);

        // curTrack codes: demo mode uses demoMusicTrack + 1, Tutorial uses -10, HomeBase uses -9,
        // and any other level uses curLevel. Example: demoMusicTrack 0 gives curTrack 1.
        int curTrack = 0;
        if (gc.demoMode == true)
        {
            curTrack = (gc.sessionDataBig.demoMusicTrack + 1);
        }
        else if (gc.levelType == "Tutorial")
        {
            curTrack = -10;
        }
        else if (gc.levelType == "HomeBase")
        {
            curTrack = -9;
        }
        else
        {
            curTrack = gc.sessionDataBig.curLevel;
        }

        // Inspector mode picks a named track by curTrack. Any value that no case lists leaves
        // musicPlayer.clip unchanged.
        if (readInFiles == false)
        {
            if (gc.demoMode == true)
            {
                // Short demo: curTrack 1 plays Track_Hype_v4 and 2 to 6 play the third track of
                // each of the five level groups. MusicPlay2 wraps demoMusicTrack after 5, so
                // curTrack stays between 1 and 6.
                if (gc.sessionDataBig.demoAllMusic == false)
                {
                    switch (curTrack)
                    {
                        case 1:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Track_Hype_v4"];
                            break;
                        case 2:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_3"];
                            break;
                        case 3:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_3"];
                            break;
                        case 4:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_3"];
                            break;
                        case 5:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_3"];
                            break;
                        case 6:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_3"];
                            break;
                    }
                }
                else
                {
                    // Full demo walks all fifteen level tracks in order and ends on Track_Hype_v4
                    // at 16. MusicPlay2 wraps demoMusicTrack after 15, so curTrack stays between 1
                    // and 16.
                    switch (curTrack)
                    {
                        case 1:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_1"];
                            break;
                        case 2:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_2"];
                            break;
                        case 3:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_3"];
                            break;
                        case 4:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_1"];
                            break;
                        case 5:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_2"];
                            break;
                        case 6:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_3"];
                            break;
                        case 7:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_1"];
                            break;
                        case 8:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_2"];
                            break;
                        case 9:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_3"];
                            break;
                        case 10:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_1"];
                            break;
                        case 11:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_2"];
                            break;
                        case 12:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_3"];
                            break;
                        case 13:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_1"];
                            break;
                        case 14:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_2"];
                            break;
                        case 15:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_3"];
                            break;
                        case 16:
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Track_Hype_v4"];
                            break;
                    }
                }
            }
            else if (gc.challenges.Contains("QuickGame"))
            {
                // QuickGame uses two levels per group. Odd levels 1, 3, 5, 7 and 9 play the first
                // track of groups 1 to 5. Even levels play the third track when
                // DoesNextLevelHaveFeeling(true) returns true and the second otherwise. Example:
                // level 4 with no feeling plays Level2_2. Levels above 10 match no case.
                switch (curTrack)
                {
                    case -10:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Intro_Loop"];
                        break;
                    case -9:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Home_Base_v2"];
                        break;
                    case 1:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_1"];
                        break;
                    case 2:
                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(true) == true)
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_3"];
                        }
                        else
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_2"];
                        }
                        break;
                    case 3:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_1"];
                        break;
                    case 4:
                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(true) == true)
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_3"];
                        }
                        else
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_2"];
                        }
                        break;
                    case 5:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_1"];
                        break;
                    case 6:
                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(true) == true)
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_3"];
                        }
                        else
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_2"];
                        }
                        break;
                    case 7:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_1"];
                        break;
                    case 8:
                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(true) == true)
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_3"];
                        }
                        else
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_2"];
                        }
                        break;
                    case 9:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_1"];
                        break;
                    case 10:
                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(true) == true)
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_3"];
                        }
                        else
                        {
                            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_2"];
                        }
                        break;
                }
            }
            else
            {
                // Standard runs use three tracks per group: level n plays group (n - 1) / 3 + 1,
                // track (n - 1) % 3 + 1. Example: level 8 gives group 3, track 2, which is
                // Level3_2.
                switch (curTrack)
                {
                    // -10 and -9 are the Tutorial and HomeBase codes set above.
                    case -10:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Intro_Loop"];
                        break;
                    case -9:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Home_Base_v2"];
                        break;
                    case 1:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_1"];
                        break;
                    case 2:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_2"];
                        break;
                    case 3:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level1_3"];
                        break;
                    case 4:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_1"];
                        break;
                    case 5:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_2"];
                        break;
                    case 6:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level2_3"];
                        break;
                    case 7:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_1"];
                        break;
                    case 8:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_2"];
                        break;
                    case 9:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level3_3"];
                        break;
                    case 10:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_1"];
                        break;
                    case 11:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_2"];
                        break;
                    case 12:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level4_3"];
                        break;
                    case 13:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_1"];
                        break;
                    case 14:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_2"];
                        break;
                    case 15:
                        gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Level5_3"];
                        break;
                }
            }
        }
        else if (gc.sessionDataBig.musicTrackDic.Count > 0 && this.musicTracks.Count > 0)
        {
            // File mode plays the front of the queue and removes it, so each call advances one
            // track. The assignment back to sessionDataBig stores the same List object the field
            // already shares.
            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic[this.musicTracks[0]];
            this.musicTracks.RemoveAt(0);
            gc.sessionDataBig.musicTracks = this.musicTracks;
        }
    }

    /// <summary>
    /// Starts playback only while gc.musicOn is true. It goes through MusicPlay2 so that file mode
    /// can wait first.
    /// </summary>
    public void MusicPlay()
    {
        if (gc.musicOn == true)
        {
            StartCoroutine(MusicPlay2());
        }
    }

    private IEnumerator MusicPlay2()
    {
        if (readInFiles == true)
        {
            // File mode waits one second before playing, giving MusicLoad's file loads and
            // MusicLoad2's choice time to finish.
            yield return new WaitForSeconds(1);
        }

        // SetMusicVol runs after Play and sets the volume directly. MusicFadeIn2 takes the current
        // volume as its target, so it reaches the configured level only when started after this.
        gc.musicPlayer.Play();
        SetMusicVol();

        // Advances the demo playlist after each start. With five tracks, demoMusicTrack goes 0, 1,
        // ..., 5 and resets to 0 when the increment would make it 6; with demoAllMusic the reset
        // happens after 15.
        if (gc.demoMode == true)
        {
            gc.sessionDataBig.demoMusicTrack++;

            int totalMusic = 5;

            if (gc.sessionDataBig.demoAllMusic == true)
            {
                totalMusic = 15;
            }

            if (gc.sessionDataBig.demoMusicTrack > totalMusic)
            {
                gc.sessionDataBig.demoMusicTrack = 0;
            }
        }
    }

    /// <summary>
    /// Stops music only while gc.musicOn is true; with music off the player is left alone.
    /// </summary>
    public void MusicStop()
    {
        if (gc.musicOn == true)
        {
            gc.musicPlayer.Stop();
        }
    }

    /// <summary>
    /// Starts a fade-out and keeps its handle in musicFadeCoroutine. The fade length depends on
    /// fadeOutMusic, which SetMusicVol resets.
    /// </summary>
    public void MusicFade()
    {
        if (gc.musicOn == true)
        {
            this.musicFadeCoroutine = StartCoroutine(MusicFade2());
        }
    }

    /// <summary>
    /// Lowers the volume by a fixed step each frame for 20 frames, then stops the player. The step
    /// is 0.07 times musicVolume / 100, or 0.07 times 0.8 in debug mode. Example: at musicVolume 50
    /// each frame takes 0.035 away, while SetMusicVol had set the volume to 0.25, so the arithmetic
    /// reaches zero after eight frames and the player stops at frame 20.
    /// </summary>
    public IEnumerator MusicFade2()
    {
        // A do-while runs its body at least once, so a call made with fadeOutMusic already at 20
        // or more stops the music on the first frame.
        do
        {
            float musicVolChange = 1;

            if (gc.debugMode == true)
            {
                musicVolChange = musicVolChange * 0.8f;
            }
            else
            {
                musicVolChange = musicVolChange * (gc.musicVolume / 100f);
            }

            gc.musicPlayer.volume -= (musicVolChange * 0.07f);

            this.fadeOutMusic++;

            if (this.fadeOutMusic >= 20.0f)
            {
                gc.musicPlayer.Stop();
            }

            // yield return null waits one frame, so the fade's length in time depends on the frame
            // rate: 20 frames at 60 fps is about a third of a second.
            yield return null;
        }
        while (this.fadeOutMusic < 20.0f);

        // Setting the handle to null tells callers that no fade-out is running.
        this.musicFadeCoroutine = null;
    }

    public void MusicFadeIn()
    {
        if (gc.musicOn == true)
        {
            this.musicFadeInCoroutine = StartCoroutine(MusicFadeIn2());
        }
    }

    /// <summary>
    /// Fades from silence back to the player's current volume, adding 0.01 times musicVolume / 100
    /// each frame. Debug mode targets 0.8 with steps of 0.008, which takes 100 frames. Example:
    /// after SetMusicVol at musicVolume 50, the target is 0.25 and the step is 0.005, so the fade
    /// lasts 50 frames.
    /// </summary>
    public IEnumerator MusicFadeIn2()
    {
        // The target is read before the volume is zeroed, so this must run after SetMusicVol or
        // any other call that sets the wanted level.
        float myVolToBe = gc.musicPlayer.volume;
        gc.musicPlayer.volume = 0;

        if (gc.debugMode == true)
        {
            myVolToBe = 0.8f;
        }

        do
        {
            float musicVolChange = 1;

            if (gc.debugMode == true)
            {
                musicVolChange = musicVolChange * 0.8f;
            }
            else
            {
                musicVolChange = musicVolChange * (gc.musicVolume / 100f);
            }

            gc.musicPlayer.volume += (musicVolChange * 0.01f);

            yield return null;
        }
        while (gc.musicPlayer.volume < myVolToBe);

        // Snaps to the exact target, because the last step usually goes past it.
        gc.musicPlayer.volume = myVolToBe;
        this.musicFadeInCoroutine = null;
    }

    /// <summary>
    /// Music volume is the square of musicVolume / 100, so low settings are quieter than linear: 50
    /// gives 0.25 and 80 gives 0.64. Debug mode uses 0.7 squared, 0.49. The method also resets both
    /// fade counters, which MusicFade2 needs before its next run.
    /// </summary>
    public void SetMusicVol()
    {
        float musicVolToBe = 1;

        if (gc.debugMode == true)
        {
            musicVolToBe = musicVolToBe * 0.7f;
        }
        else
        {
            musicVolToBe = musicVolToBe * (gc.musicVolume / 100f);
        }

        musicVolToBe = Mathf.Pow(musicVolToBe, 2);

        gc.musicPlayer.volume = musicVolToBe;
        fadeOutMusic = 0;
        fadeInMusic = 0;
    }

    /// <summary>
    /// True when any tracked helper belongs to playfieldObject and was started under clipName. The
    /// stored name is the one passed to Play, not the chosen variant, so asking for AgentTalk also
    /// finds a helper playing AgentTalk3.
    /// </summary>
    public bool IsPlaying(PlayfieldObject playfieldObject, string clipName)
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            if (gc.soundHelperList[a].clipName == clipName && gc.soundHelperList[a].playfieldObject == playfieldObject)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same match as IsPlaying but counts only helpers whose clipTicks is still 0; one
    /// such helper is enough to return true.
    /// </summary>
    public bool JustStartedPlaying(PlayfieldObject playfieldObject, string clipName)
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            if (gc.soundHelperList[a].clipName == clipName && gc.soundHelperList[a].playfieldObject == playfieldObject)
            {
                if (gc.soundHelperList[a].clipTicks == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves pending playOnEnd times earlier after a freeze, counting the frozen frames plus the
    /// current one at the current deltaTime each. Example: frames 3 at deltaTime 0.02 subtracts
    /// 0.08 seconds. Helpers with no pending time (0 or less) are untouched.
    /// </summary>
    public void AccountForFreezeFrames(int frames)
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            if (gc.soundHelperList[a].playOnEndTime > 0)
            {
                gc.soundHelperList[a].playOnEndTime -= ((frames + 1) * Time.deltaTime);
            }
        }

    }

    /// <summary>
    /// Sends the stop to the other peers and then stops locally. The server player broadcasts
    /// through an Rpc and a client asks the server through a Cmd; both identify the object by
    /// objectNetID and the clip by its FindClipNum index. Outside multiplayer only the local Stop
    /// runs.
    /// </summary>
    public void StopOnClients(PlayfieldObject playfieldObject, string clipName)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                gc.playerAgent.objectMultPlayfield.CallRpcStopAudio(playfieldObject.objectNetID, FindClipNum(clipName));
            }
            else
            {
                gc.playerAgent.objectMultPlayfield.CallCmdStopAudio(playfieldObject.objectNetID, FindClipNum(clipName));
            }
        }

        Stop(playfieldObject, clipName);
    }

    /// <summary>
    /// Ends every helper of playfieldObject started under clipName. Each one gets clipLength -1,
    /// leaves the play lists, plays its playOnStop tail unless it is fading, and is recycled unless
    /// it is already being destroyed.
    /// </summary>
    public void Stop(PlayfieldObject playfieldObject, string clipName)
    {
        // This is the same list object as gc.soundHelperList, not a copy, and Count is re-read on
        // each pass. A helper added by the tail Play inside the loop is therefore visited too, but
        // it carries the tail's name and so does not match.
        List<SoundHelper> soundHelperListLocal = gc.soundHelperList;
        for (int a = 0; a < soundHelperListLocal.Count; a++)
        {
            SoundHelper soundHelperLocal = soundHelperListLocal[a];
            if (soundHelperLocal.clipName == clipName && soundHelperLocal.playfieldObject == playfieldObject)
            {
                soundHelperLocal.clipLength = -1;

                soundsPlaying.Remove(clipName);
                // A sound stopped within its first 0.1 seconds also leaves soundsPlayingRecently;
                // one that played longer stays listed.
                if (soundHelperLocal.currentTime < 0.1f)
                {
                    soundsPlayingRecently.Remove(clipName);
                }


                // fadeOut below 0 means no fade is under way; Fade sets it to 0 to start one.
                // Example: stopping FlamethrowerLoop plays FlamethrowerEnd, but not once the loop
                // is already fading.
                if (soundHelperLocal.playOnStop != string.Empty && soundHelperLocal.fadeOut < 0)
                {
                    Play(playfieldObject, soundHelperLocal.playOnStop);
                }

                // destroying true means the helper is already on its way out, so it is not
                // recycled again.
                if (soundHelperLocal.destroying == false)
                {
                    soundHelperLocal.go.Recycle();
                }
            }
        }
    }




    /// <summary>
    /// Works like Stop but for every sound of one object, whatever its name. It always removes the
    /// name from soundsPlayingRecently, without Stop's 0.1-second test.
    /// </summary>
    public void StopObjectSounds(PlayfieldObject playfieldObject)
    {
        List<SoundHelper> soundHelperListLocal = gc.soundHelperList;
        for (int a = 0; a < soundHelperListLocal.Count; a++)
        {
            SoundHelper soundHelperLocal = soundHelperListLocal[a];
            if (soundHelperLocal.playfieldObject == playfieldObject)
            {
                soundHelperLocal.clipLength = -1;
                soundsPlaying.Remove(soundHelperLocal.clipName);
                soundsPlayingRecently.Remove(soundHelperLocal.clipName);

                if (soundHelperLocal.playOnStop != string.Empty && soundHelperLocal.fadeOut < 0)
                {
                    Play(playfieldObject, soundHelperLocal.playOnStop);
                }

                if (soundHelperLocal.destroying == false)
                {
                    soundHelperLocal.go.Recycle();
                }
            }
        }
    }

    /// <summary>
    /// Mirrors StopOnClients for fades: an Rpc from the server player, a Cmd from a client, then
    /// the local Fade.
    /// </summary>
    public void FadeOnClients(PlayfieldObject playfieldObject, string clipName)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                gc.playerAgent.objectMultPlayfield.CallRpcFadeAudio(playfieldObject.objectNetID, FindClipNum(clipName));
            }
            else
            {
                gc.playerAgent.objectMultPlayfield.CallCmdFadeAudio(playfieldObject.objectNetID, FindClipNum(clipName));
            }
        }

        Fade(playfieldObject, clipName);
    }

    /// <summary>
    /// A sound with a playOnStop tail, such as FlamethrowerLoop, ends at once and plays its tail.
    /// Any other matching helper only gets fadeOut set to 0, which starts its fade; this method
    /// does not lower the volume itself.
    /// </summary>
    public void Fade(PlayfieldObject playfieldObject, string clipName)
    {
        List<SoundHelper> soundHelperListLocal = gc.soundHelperList;
        for (int a = 0; a < soundHelperListLocal.Count; a++)
        {
            SoundHelper soundHelperLocal = soundHelperListLocal[a];
            if (soundHelperLocal.clipName == clipName && soundHelperLocal.playfieldObject == playfieldObject)
            {
                if (soundHelperLocal.playOnStop != string.Empty)
                {
                    soundHelperLocal.clipLength = -1;
                    soundsPlaying.Remove(clipName);
                    if (soundHelperLocal.currentTime < 0.1f)
                    {
                        soundsPlayingRecently.Remove(clipName);
                    }

                    Play(playfieldObject, soundHelperLocal.playOnStop);
                    if (soundHelperLocal.destroying == false)
                    {
                        soundHelperLocal.go.Recycle();
                    }
                }
                else
                {
                    // Only -1 counts as not fading, so a helper that is already fading keeps its
                    // progress instead of restarting at 0.
                    if (soundHelperLocal.fadeOut == -1)
                    {
                        soundHelperLocal.fadeOut = 0.0f;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Stops and recycles every tracked sound except LevelUp, QuestFail, QuestComplete, BigUnlock
    /// and ExplodeGiant, so those five keep playing through the call.
    /// </summary>
    public void StopAllSounds()
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            if (gc.soundHelperList[a].clipName != "LevelUp" && gc.soundHelperList[a].clipName != "QuestFail" && gc.soundHelperList[a].clipName != "QuestComplete" && gc.soundHelperList[a].clipName != "BigUnlock" && gc.soundHelperList[a].clipName != "ExplodeGiant")
            {
                gc.soundHelperList[a].clipLength = -1;
                soundsPlaying.Remove(gc.soundHelperList[a].clipName);
                soundsPlayingRecently.Remove(gc.soundHelperList[a].clipName);

                if (gc.soundHelperList[a].destroying == false)
                {
                    gc.soundHelperList[a].go.Recycle();
                }
            }
        }

        // The second loop repeats until a full pass finds no helper outside the exempt names in
        // gc.soundHelperList. It recycles only helpers not marked destroying, so it ends only once
        // every such helper has left the list.
        bool loop = false;
        do
        {
            loop = false;
            for (int a = 0; a < gc.soundHelperList.Count; a++)
            {
                if (gc.soundHelperList[a].clipName != "LevelUp" && gc.soundHelperList[a].clipName != "QuestFail" && gc.soundHelperList[a].clipName != "QuestComplete" && gc.soundHelperList[a].clipName != "BigUnlock" && gc.soundHelperList[a].clipName != "ExplodeGiant")
                {
                    if (gc.soundHelperList[a].destroying == false)
                    {
                        gc.soundHelperList[a].go.Recycle();
                    }
                    loop = true;
                }
            }
        }
        while (loop == true);

    }

    /// <summary>
    /// Stops only those sounds of myObject that Play flagged stopOnDeath, such as the looping
    /// ConveyorBelt or the Flamethrower set. The object's other sounds keep playing.
    /// </summary>
    public void StopSoundsOnDeath(PlayfieldObject myObject)
    {
        List<SoundHelper> soundHelperListLocal = gc.soundHelperList;
        for (int a = 0; a < soundHelperListLocal.Count; a++)
        {
            SoundHelper soundHelper = soundHelperListLocal[a];
            if (soundHelper.playfieldObject == myObject && soundHelper.stopOnDeath == true)
            {
                soundHelper.clipLength = -1;
                soundsPlaying.Remove(soundHelper.clipName);
                soundsPlayingRecently.Remove(soundHelper.clipName);

                if (soundHelper.destroying == false)
                {
                    soundHelper.go.Recycle();
                }

            }
        }
    }

    /// <summary>
    /// Pauses every tracked sound except LevelUp, QuestFail, QuestComplete, BigUnlock, Spawn and
    /// SpawnOnClients; a sound that is already fading goes through Stop instead. The exemptions
    /// differ from StopAllSounds, which spares ExplodeGiant rather than the two Spawn names.
    /// </summary>
    public void PauseAllSounds()
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            // Spawn and SpawnOnClients match here although their clip is Teleport, because helpers
            // store the name that was passed to Play.
            if (gc.soundHelperList[a].clipName != "LevelUp" && gc.soundHelperList[a].clipName != "QuestFail" && gc.soundHelperList[a].clipName != "QuestComplete" && gc.soundHelperList[a].clipName != "BigUnlock" && gc.soundHelperList[a].clipName != "Spawn" && gc.soundHelperList[a].clipName != "SpawnOnClients")
            {
                if (gc.soundHelperList[a].fadeOut >= 0)
                {
                    Stop(gc.soundHelperList[a].playfieldObject, gc.soundHelperList[a].clipName);
                }
                else
                {
                    // A paused AudioSource keeps its position, so UnPauseAllSounds can resume it
                    // from the same point.
                    gc.soundHelperList[a].audioSource.Pause();
                }

            }
        }
    }

    /// <summary>
    /// Resumes the same non-exempt helpers that PauseAllSounds covers. Helpers that were fading
    /// were stopped there rather than paused.
    /// </summary>
    public void UnPauseAllSounds()
    {
        for (int a = 0; a < gc.soundHelperList.Count; a++)
        {
            if (gc.soundHelperList[a].clipName != "LevelUp" && gc.soundHelperList[a].clipName != "QuestFail" && gc.soundHelperList[a].clipName != "QuestComplete" && gc.soundHelperList[a].clipName != "BigUnlock" && gc.soundHelperList[a].clipName != "Spawn" && gc.soundHelperList[a].clipName != "SpawnOnClients")
            {
                gc.soundHelperList[a].audioSource.UnPause();
            }
        }
    }

    /// <summary>
    /// Entry point for ordinary calls. In multiplayer with an Agent, cameFromClient takes the value
    /// of the agent's objectMult.IsFromClient(). Play later compares it with the agent's
    /// objectNetID to decide whether a client forwards the sound; otherwise it stays
    /// NetworkInstanceId.Invalid.
    /// </summary>
    public void Play(PlayfieldObject playfieldObject, string clipName)
    {
        NetworkInstanceId cameFromClient = NetworkInstanceId.Invalid;

        if (gc.multiplayerMode == true && playfieldObject.playfieldObjectType == "Agent")
        {
            // A playfieldObjectType of Agent is taken to mean the object is an Agent; the cast
            // throws InvalidCastException otherwise.
            Agent agent = (Agent)playfieldObject;
            cameFromClient = agent.objectMult.IsFromClient();
        }

        Play(playfieldObject, clipName, cameFromClient);
    }

    /// <summary>
    /// Keeps network forwarding on for global sounds.
    /// </summary>
    public void Play(PlayfieldObject playfieldObject, string clipName, NetworkInstanceId cameFromClient)
    {
        Play(playfieldObject, clipName, cameFromClient, false);
    }

    /// <summary>
    /// Plays a sound even before loading finishes or while a character must be chosen, by raising
    /// playMust for one Play call. On the title screen the flag is not raised, since titleScreen
    /// already passes the load gate, so mustSelectCharacter can still block the sound there.
    /// </summary>
    public void PlayMust(PlayfieldObject playfieldObject, string clipName)
    {
        if (gc.menuGUI.titleScreen == false)
        {
            // playMust is a field, so any Play started inside this call also sees it, for example
            // the tail played by the Stop that LungeSwing triggers.
            playMust = true;
            Play(playfieldObject, clipName, NetworkInstanceId.Invalid, false);
            playMust = false;
        }
        else
        {
            Play(playfieldObject, clipName, NetworkInstanceId.Invalid, false);
        }
    }

    /// <summary>
    /// Plays clipName for playfieldObject after a chain of checks. The switch turns the name into
    /// settings (clip variant, pitch, volume, range, looping and stop rules), volume is scaled by
    /// the SFX setting, global sounds go to the other peers, repeats are filtered, and PlayClipAt
    /// builds the helper. dontPlayOnClients true keeps the call local.
    /// </summary>
    public void Play(PlayfieldObject playfieldObject, string clipName, NetworkInstanceId cameFromClient, bool dontPlayOnClients)
    {
        // A name listed in preventPlaying is refused until AudioHandlerLateUpdate clears the list
        // at the end of the frame.
        bool prevented = false;
        for (int a = 0; a < preventPlaying.Count; a++)
        {
            if (preventPlaying[a] == clipName)
            {
                prevented = true;
                break;
            }
        }

        // Sounds play only with SFX on and before the level ends, and only when loading is fully
        // complete, or loading is done and a menu is open, or on the title screen, or under
        // PlayMust.
        if (gc.SFXOn == true && (gc.loadCompleteReally == true || (gc.loadComplete == true && gc.menuGUI.onMenu == true) || gc.menuGUI.titleScreen == true || playMust == true) && prevented == false && gc.levelEnded == false)
        {
            // While a character must be chosen, only PlayMust sounds get through.
            if (gc.sessionDataBig.mustSelectCharacter == true && playMust == false)
            {
                return;
            }

            // clipNamePlaying is the clip actually looked up and may differ from clipName.
            // clipName stays the name the helper is stored under, which is what Stop, Fade and
            // IsPlaying match.
            string clipNamePlaying = clipName;
            float pitch = 1;
            float volume = 1;

            // Defaults for any name the switch does not list: pitch and volume 1, positional,
            // slowed with game time, range 25, not looping, and not forwarded to other peers.
            bool cancelSameSound = false;
            bool twoDSound = false;
            bool noSlowdown = false;
            bool noOverlap = false;
            bool looping = false;
            bool stopOnDeath = false;
            string playOnEnd = string.Empty;
            string playOnStop = string.Empty;
            float delayBeforeOthersCanPlay = 0;
            // 25 is the default range. Any other value marks the sound as long-range, and the
            // per-frame repeat filter below then lets it through.
            int maxDistance = 25;
            bool global = false;


            // An unlisted name falls through with the defaults and plays the clip of the same
            // name. Some names exist only as aliases here, such as Explode or SellItem, and are
            // mapped to a real clip.
            switch (clipName)
            {
                // global marks a sound for forwarding to the other peers in multiplayer.
                case "ArmedMine":
                    global = true;
                    break;
                // stopOnDeath lets StopSoundsOnDeath end the sound when its object dies. The range
                // of 16 becomes the AudioSource's maxDistance and also exempts the sound from the
                // per-frame repeat filter.
                case "SecurityCamTurn":
                    maxDistance = 16;
                    volume = 0.8f;
                    stopOnDeath = true;
                    global = true;
                    break;
                case "ChestOpen":
                    break;
                case "ClickButton":
                    global = true;
                    break;
                // Looping ambient sounds keep playing until a stop method ends them. Because their
                // range differs from 25, they also bypass the per-frame repeat filter.
                case "ConveyorBelt":
                    looping = true;
                    maxDistance = 18;
                    stopOnDeath = true;
                    break;
                case "DoorClose":
                    break;
                case "DoorCloseAI":
                    break;
                // delayBeforeOthersCanPlay refuses another DoorKnock from the same object while
                // the first helper's stored delay is still above 0.
                case "DoorKnock":
                    delayBeforeOthersCanPlay = 0.35f;
                    global = true;
                    break;
                case "DoorOpen":
                    break;
                case "DoorOpenAI":
                    break;
                case "FireConstant":
                    looping = true;
                    maxDistance = 18;
                    stopOnDeath = true;
                    break;
                case "FireHydrantBreak":
                    global = true;
                    break;
                case "FlamingBarrelCrackle":
                    looping = true;
                    maxDistance = 12;
                    stopOnDeath = true;
                    break;
                case "SawBladeRun":
                    volume = 0.7f;
                    looping = true;
                    maxDistance = 12;
                    stopOnDeath = true;
                    break;
                case "FloorTrap":
                    global = true;
                    break;
                case "GasConstant":
                    looping = true;
                    maxDistance = 18;
                    stopOnDeath = true;
                    break;
                case "GasSpawn":
                    global = true;
                    break;
                case "Hide":
                    break;
                case "UnHide":
                    break;
                case "HighVolume":
                    global = true;
                    break;
                case "JumpIntoWater":
                    // One of three clips is taken from gc.Choose. The helper is still stored under
                    // JumpIntoWater, so stopping JumpIntoWater finds whichever variant played.
                    clipNamePlaying = gc.Choose<string>("JumpIntoWater", "JumpIntoWater2", "JumpIntoWater3");
                    break;
                case "JumpOutWater":
                    break;
                case "Jump":
                    break;
                case "Land":
                    break;
                case "KillerPlantBite":
                    break;
                case "KillerPlantSnap":
                    clipNamePlaying = gc.Choose<string>("KillerPlantSnap", "KillerPlantSnap2");
                    break;
                case "KillerPlantSnapOther":
                    break;
                case "MineCart":
                    volume = 0.6f;
                    looping = true;
                    maxDistance = 24;
                    stopOnDeath = true;
                    break;
                // Train starts at volume 3, which the SFX scaling and squaring below turn into 9
                // at full SFX volume.
                case "Train":
                    volume = 3;
                    looping = true;
                    maxDistance = 28;
                    stopOnDeath = true;
                    break;
                case "OperateTrapDoor":
                    break;
                case "PolluteWater":
                    global = true;
                    break;
                case "PushTrap":
                    maxDistance = 18;
                    break;
                case "PushTrapHit":
                    break;
                case "PushTrapHitWall":
                    maxDistance = 18;
                    break;
                case "PushTrapRetract":
                    maxDistance = 18;
                    break;
                case "TrapDoorClose":
                    break;
                case "RadiationBlast":
                    break;
                case "RobotWalk":
                    looping = true;
                    maxDistance = 18;
                    stopOnDeath = true;
                    break;
                case "SecurityCamSpot":
                    global = true;
                    break;
                case "SecurityShutdown":
                    noSlowdown = true;
                    global = true;
                    break;
                case "TripLaser":
                    noSlowdown = true;
                    global = true;
                    break;
                case "TripLaser2":
                    noSlowdown = true;
                    global = true;
                    break;
                case "RapOnWindow":
                    delayBeforeOthersCanPlay = 0.35f;
                    global = true;
                    break;
                // Boombox and Jukebox are both aliases for one of the two Boombox clips and loop
                // until stopped.
                case "Boombox":
                    clipNamePlaying = gc.Choose<string>("Boombox1", "Boombox2");
                    looping = true;
                    break;
                case "Jukebox":
                    clipNamePlaying = gc.Choose<string>("Boombox1", "Boombox2");
                    looping = true;
                    break;
                // Spawn plays Teleport, as a flat 2D sound when the object is a local player's
                // agent, so its position does not matter. The Agent cast relies on
                // playfieldObjectType.
                case "Spawn":
                    clipNamePlaying = "Teleport";
                    if (playfieldObject.playfieldObjectType == "Agent")
                    {
                        Agent agentScript = (Agent)playfieldObject;
                        if (agentScript.isPlayer > 0 && agentScript.localPlayer == true)
                        {
                            twoDSound = true;
                        }
                    }
                    noSlowdown = true;
                    break;
                case "SpawnOnClients":
                    clipNamePlaying = "Teleport";
                    if (playfieldObject.playfieldObjectType == "Agent")
                    {
                        Agent agentScript = (Agent)playfieldObject;
                        if (agentScript.isPlayer > 0 && agentScript.localPlayer == true)
                        {
                            twoDSound = true;
                        }
                    }
                    // SpawnOnClients differs from Spawn only in also being forwarded to the other
                    // peers.
                    global = true;
                    noSlowdown = true;
                    break;
                // Three-part weapon sounds. The Fire clip stores its Loop as playOnEnd, which
                // PlayClipAt keeps with a due time on the helper. The Loop repeats and stores its
                // End as playOnStop, so Stop or Fade on the Loop plays the End. The noOverlap flag
                // on Fire and End applies the overlap check below.
                case "GhostGibberFire":
                    noOverlap = true;
                    stopOnDeath = true;
                    playOnEnd = "GhostGibberLoop";
                    break;
                case "GhostGibberLoop":
                    stopOnDeath = true;
                    playOnStop = "GhostGibberEnd";
                    looping = true;
                    break;
                case "GhostGibberEnd":
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                case "FireExtinguisherFire":
                    noOverlap = true;
                    stopOnDeath = true;
                    playOnEnd = "FireExtinguisherLoop";
                    break;
                case "FireExtinguisherLoop":
                    stopOnDeath = true;
                    playOnStop = "FireExtinguisherEnd";
                    looping = true;
                    break;
                case "FireExtinguisherEnd":
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                // FirePersist does not loop but is limited to range 18 and stops with its object.
                case "FirePersist":
                    noOverlap = true;
                    stopOnDeath = true;
                    maxDistance = 18;
                    break;
                // FireSpewerFire's volume of 1.2 becomes 1.44 after squaring at full SFX volume.
                case "FireSpewerFire":
                    volume = 1.2f;
                    looping = true;
                    noOverlap = true;
                    stopOnDeath = true;
                    maxDistance = 18;
                    break;
                case "FlamethrowerFire":
                    noOverlap = true;
                    stopOnDeath = true;
                    playOnEnd = "FlamethrowerLoop";
                    break;
                case "FlamethrowerLoop":
                    stopOnDeath = true;
                    playOnStop = "FlamethrowerEnd";
                    looping = true;
                    break;
                case "FlamethrowerEnd":
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                case "FreezeRayFire":
                    cancelSameSound = true;
                    break;
                case "LeafBlowerFire":
                    noOverlap = true;
                    stopOnDeath = true;
                    playOnEnd = "LeafBlowerLoop";
                    break;
                case "LeafBlowerLoop":
                    stopOnDeath = true;
                    playOnStop = "LeafBlowerEnd";
                    looping = true;
                    break;
                case "LeafBlowerEnd":
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                case "MachineGun1":
                    pitch = UnityEngine.Random.Range(0.85f, 1.0f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    cancelSameSound = true;
                    break;
                case "MachineGunFire":
                    // Float Random.Range includes both ends, so pitch and volume each vary between
                    // 0.9 and 1.0 before the SFX scaling, and successive shots differ slightly.
                    pitch = UnityEngine.Random.Range(0.9f, 1.0f);
                    volume = UnityEngine.Random.Range(0.9f, 1.0f);
                    cancelSameSound = true;
                    break;
                case "Pistol1":
                    pitch = UnityEngine.Random.Range(0.85f, 1.0f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    cancelSameSound = true;
                    break;
                case "PistolFire":
                    pitch = UnityEngine.Random.Range(0.9f, 1.0f);
                    volume = UnityEngine.Random.Range(0.9f, 1.0f);
                    cancelSameSound = true;
                    break;
                case "PourOil":
                    clipNamePlaying = gc.Choose<string>("PourOil", "PourOil2", "PourOil3", "PourOil4", "PourOil5");
                    cancelSameSound = true;
                    global = true;
                    break;
                case "RocketLauncher1":
                    cancelSameSound = true;
                    break;
                case "RocketLauncherFire":
                    cancelSameSound = true;
                    break;
                case "Shotgun1":
                    cancelSameSound = true;
                    break;
                case "ShotgunFire":
                    cancelSameSound = true;
                    break;
                case "ShrinkRayFire":
                    cancelSameSound = true;
                    break;
                case "SilencedGun":
                    clipNamePlaying = gc.Choose<string>("SilencedGun", "SilencedGun2", "SilencedGun3");
                    cancelSameSound = true;
                    break;
                case "SpitFireball":
                    pitch = UnityEngine.Random.Range(0.9f, 1.0f);
                    volume = UnityEngine.Random.Range(0.9f, 1.0f);
                    cancelSameSound = true;
                    break;
                case "TaserFire":
                    break;
                case "TaserFireFail":
                    break;
                case "TranquilizerFire":
                    break;
                // WaterFire loops in place, unlike the three-part WaterBlast set below.
                case "WaterFire":
                    looping = true;
                    noOverlap = true;
                    stopOnDeath = true;
                    maxDistance = 18;
                    break;
                case "WaterBlastFire":
                    noOverlap = true;
                    stopOnDeath = true;
                    playOnEnd = "WaterBlastLoop";
                    break;
                case "WaterBlastLoop":
                    stopOnDeath = true;
                    playOnStop = "WaterBlastEnd";
                    looping = true;
                    break;
                case "WaterBlastEnd":
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                case "WaterPistolFire":
                    break;
                case "ZombieSpitFire":
                    cancelSameSound = true;
                    break;
                case "ChainsawSwing":
                    // ChainsawSwing always plays the ChainsawSwing2 clip, with pitch between 0.85
                    // and 1.15.
                    clipNamePlaying = "ChainsawSwing2";
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f); 
                    break;
                case "SwingWeaponFist":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "SwingWeaponLarge":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "SwingWeaponSmall":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "ThrowItem":
                    cancelSameSound = true;
                    break;
                case "Whoosh1":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "Whoosh2":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "AgentGib":
                    cancelSameSound = true;
                    break;
                // The Explode aliases share one clip and differ only in range: 25, 35, 60 or 100.
                // Every size above the base also bypasses the per-frame repeat filter.
                case "Explode":
                    clipNamePlaying = "Explosion";
                    break;
                case "ExplodeBig":
                    clipNamePlaying = "Explosion";
                    maxDistance = 35;
                    break;
                case "ExplodeHuge":
                    clipNamePlaying = "Explosion";
                    maxDistance = 60;
                    break;
                case "ExplodeRidiculous":
                    clipNamePlaying = "Explosion";
                    maxDistance = 100;
                    break;
                // The BreakWall and HitSteel families follow the same size scheme with the
                // WallDestroy and RocketLauncherHitIndestructible clips.
                case "ExplodeBreakWall":
                    clipNamePlaying = "WallDestroy";
                    break;
                case "ExplodeBreakWallBig":
                    clipNamePlaying = "WallDestroy";
                    maxDistance = 35;
                    break;
                case "ExplodeBreakWallHuge":
                    clipNamePlaying = "WallDestroy";
                    maxDistance = 60;
                    break;
                case "ExplodeBreakWallRidiculous":
                    clipNamePlaying = "WallDestroy";
                    maxDistance = 100;
                    break;
                case "ExplodeHitSteel":
                    clipNamePlaying = "RocketLauncherHitIndestructible";
                    break;
                case "ExplodeHitSteelBig":
                    clipNamePlaying = "RocketLauncherHitIndestructible";
                    maxDistance = 35;
                    break;
                case "ExplodeHitSteelHuge":
                    clipNamePlaying = "RocketLauncherHitIndestructible";
                    maxDistance = 60;
                    break;
                case "ExplodeHitSteelRidiculous":
                    clipNamePlaying = "RocketLauncherHitIndestructible";
                    maxDistance = 100;
                    break;
                case "ExplodeDizzy":
                    break;
                case "ExplodeEMP":
                    clipNamePlaying = "ExplosionEMP";
                    break;
                case "ExplodeGiant":
                    noSlowdown = true;
                    break;
                case "ExplodeWater":
                    break;
                case "ExplodeSlime":
                    break;
                case "IceBreak":
                    cancelSameSound = true;
                    break;
                case "MeleeWeaponBreak":
                    break;
                case "ArmorBreak":
                    break;
                case "AmmoOut":
                    clipNamePlaying = gc.Choose<string>("AmmoOut1", "AmmoOut2");
                    global = true;
                    break;
                case "BearTrapSnap":
                    break;
                case "ChargeLand":
                    break;
                case "ChargeLaunch":
                    break;
                case "Depossess":
                    break;
                case "FallInHole":
                    break;
                case "ItemFallInHole":
                    clipNamePlaying = gc.Choose<string>("ItemFallInHole", "ItemFallInHole2");
                    break;
                case "ItemFallInHoleSmall":
                    maxDistance = 18;
                    break;
                case "Hack":
                    global = true;
                    break;
                case "Hack2":
                    global = true;
                    break;
                case "Hoist":
                    break;
                case "Hypnotize":
                    global = true;
                    break;
                case "Paralyzer":
                    break;
                case "Possess":
                    break;
                case "Slip":
                    break;
                case "SlipLand":
                    break;
                case "TakePicture":
                    break;
                case "WerewolfTransform":
                    break;
                case "WerewolfTransformBack":
                    break;
                case "ChargePrepare":
                    // ChargePrepare loops without stopOnDeath, so only Stop, StopObjectSounds or
                    // StopAllSounds end it.
                    looping = true;
                    break;
                case "BulletHitAgent":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "BulletHitIndestructibleObject":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "BulletHitObject":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "Silenced":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "BulletHitWall":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "BushDestroy":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.9f, 1.0f);
                    // BushDestroy combines a varied pitch with a 0.1 second delay that holds off
                    // another from the same object.
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                case "ElectroZap":
                    clipNamePlaying = gc.Choose<string>("ElectroZap", "ElectroZap2");
                    break;
                case "FireballHitAgent":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "FireHit":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "FireHitShort":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "Singe":
                    break;
                case "Freeze":
                    break;
                case "ItemHitItem":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "LungePrepare":
                    global = true;
                    break;
                case "ZombieSpitCharge":
                    global = true;
                    break;
                case "LungeSwing":
                    clipNamePlaying = gc.Choose<string>("LungeSwing", "LungeSwing2");
                    global = true;
                    // Starting a lunge first ends the same object's LungePrepare sound. This Stop
                    // runs before the checks further down, so it happens even if the swing itself
                    // is then filtered out.
                    Stop(playfieldObject, "LungePrepare");
                    break;
                case "WerewolfSlash":
                    clipNamePlaying = gc.Choose<string>("WerewolfSlash1", "WerewolfSlash2");
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitAgentSmall":
                    clipNamePlaying = gc.Choose<string>("MeleeHitAgentSmall", "MeleeHitAgentSmall2", "MeleeHitAgentSmall3");
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitAgentLarge":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitAgentCutSmall":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitAgentCutSmallClients":
                    clipNamePlaying = "MeleeHitAgentCutSmall";
                    global = true;
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "SawBladeHit":
                    clipNamePlaying = gc.Choose<string>("SawBladeHit", "SawBladeHit2");
                    global = true;
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitAgentCutLarge":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitMelee":
                    clipNamePlaying = gc.Choose<string>("MeleeHitMelee", "MeleeHitMelee2", "MeleeHitMelee3", "MeleeHitMelee4", "MeleeHitMelee5");
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "MeleeHitMeleeBlade":
                    clipNamePlaying = gc.Choose<string>("MeleeHitMeleeBlade", "MeleeHitMeleeBlade2", "MeleeHitMeleeBlade3", "MeleeHitMeleeBlade4");
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "LampDestroy":
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                case "ObjectDestroy":
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                case "TreeDestroy":
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                case "ObjectHit":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "Punch":
                    clipNamePlaying = gc.Choose<string>("Punch1", "Punch2", "Punch3");
                    break;
                case "Splat1":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "TranquilizerHitAgent":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "TaserHitAgent":
                    break;
                case "WallDestroy":
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                // WallDestroyOnClients plays WallDestroy like the plain name but is also marked
                // for forwarding.
                case "WallDestroyOnClients":
                    clipNamePlaying = "WallDestroy";
                    global = true;
                    delayBeforeOthersCanPlay = 0.1f;
                    break;
                case "WaterHit":
                    pitch = UnityEngine.Random.Range(0.85f, 1.15f);
                    volume = UnityEngine.Random.Range(0.8f, 1.0f);
                    break;
                case "WindowDamage":
                    global = true;
                    break;
                case "ChargeIntoSolidWall":
                    break;
                case "Bite":
                    clipNamePlaying = "UseFood";
                    break;
                // Each BiteCannibal call that passes the gate at the top adds one to the agent's
                // cannibalizedAmount, and BloodSuck adds 4 to bloodTaken. Both casts require an
                // Agent. The change happens before the repeat and overlap checks, so it counts
                // even when the sound itself is then skipped.
                case "BiteCannibal":
                    clipNamePlaying = gc.Choose<string>("BiteCannibal", "BiteCannibal2", "BiteCannibal3");
                    global = true;
                    Agent agent = (Agent)playfieldObject;
                    agent.cannibalizedAmount++;
                    break;
                case "BloodSuck":
                    global = true;
                    Agent agent2 = (Agent)playfieldObject;
                    agent2.bloodTaken += 4;
                    break;
                case "CannibalFinish":
                    break;
                // Inventory and item-use sounds are noSlowdown, so PlayClipAt leaves their pitch
                // unscaled when game time runs slow.
                case "BeginCombine":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "CombineItem":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "DropItem":
                    global = true;
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "EquipArmor":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "EquipWeapon":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "GoInvisible":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "Heal":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "LoseStatusEffect":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "Recharge":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "SelectItem":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "UseItemTeleporter":
                    clipNamePlaying = gc.Choose<string>("UseItemTeleporter", "UseItemTeleporter2", "UseItemTeleporter3");
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "UseBlindenizer":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseCigarettes":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseCocaine":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseCologne":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseDrink":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseEarwarpWhistle":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseFood":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseSyringe":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "UseCigaretteLighter":
                    global = true;
                    break;
                case "WithdrawalStart":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "WithdrawalDamage":
                    volume = 0.6f;
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "Poisoned":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "PoisonDamage":
                    volume = 0.6f;
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                case "BuyItem":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "BuyUnlock":
                    noSlowdown = true;
                    cancelSameSound = true;
                    break;
                // Operating sounds are forwarded to the other peers and keep their pitch in slow
                // motion.
                case "Operating":
                    noSlowdown = true;
                    global = true;
                    break;
                case "OperatingArrest":
                    noSlowdown = true;
                    global = true;
                    break;
                case "OperatingElectronicsSuccess":
                    noSlowdown = true;
                    global = true;
                    break;
                // SellItem reuses the BuyItem clip.
                case "SellItem":
                    clipNamePlaying = "BuyItem";
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "Win":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                case "Fail":
                    noSlowdown = true;
                    cancelSameSound = true;
                    global = true;
                    break;
                // Chat notices all play DialogueTextCrawl1 as flat 2D sounds.
                case "ChatAnnouncement":
                    clipNamePlaying = "DialogueTextCrawl1";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "ChatMessage":
                    clipNamePlaying = "DialogueTextCrawl1";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "ChatCommand":
                    clipNamePlaying = "DialogueTextCrawl1";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "CantDo":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "CloseMenu":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                // twoDSound sounds go to the twoDSounds mixer group with spatialBlend 0 and are
                // never pitch-scaled by game time. They also still play when gc.stopThreeDSounds
                // blocks positional sounds.
                case "Countdown":
                    volume = 0.7f;
                    twoDSound = true;
                    cancelSameSound = true;
                    break;
                case "CountdownEnd":
                    volume = 0.7f;
                    twoDSound = true;
                    cancelSameSound = true;
                    break;
                // Plain DialogueTextCrawl plays the sixth crawl clip at half volume, which the
                // squaring below turns into a quarter.
                case "DialogueTextCrawl":
                    clipNamePlaying = "DialogueTextCrawl6";
                    volume = 0.5f;
                    twoDSound = true;
                    break;
                case "HideInterface":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                // LevelUp is exempt from StopAllSounds and PauseAllSounds, so it survives those
                // calls.
                case "LevelUp":
                    noSlowdown = true;
                    global = true;
                    break;
                case "LevelWarning":
                    twoDSound = true;
                    break;
                case "AddTrait":
                    twoDSound = true;
                    break;
                case "ChooseDisaster":
                    twoDSound = true;
                    break;
                case "ChooseReward":
                    twoDSound = true;
                    break;
                case "MenuChangeOption":
                    clipNamePlaying = "MenuMove";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "MenuMove":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "ClickButtonMenu":
                    clipNamePlaying = "ClickButton";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "PickUp":
                    clipNamePlaying = gc.Choose<string>("PickUp1", "PickUp2", "PickUp3");
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "ShowInterface":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "OpenMenu":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "SelectCharacter":
                    twoDSound = true;
                    break;
                case "SelectCharacter2":
                    twoDSound = true;
                    break;
                case "SelectCharacter3":
                    twoDSound = true;
                    break;
                case "SelectCharacter4":
                    twoDSound = true;
                    break;
                case "SplitScreenSwitch":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "SwitchCharacter":
                    clipNamePlaying = "MenuMove";
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "QuestComplete":
                    cancelSameSound = true;
                    twoDSound = true;
                    global = true;
                    break;
                case "QuestAccept":
                    cancelSameSound = true;
                    twoDSound = true;
                    global = true;
                    break;
                // QuestFail also sets noOverlap, so the overlap check below applies to it.
                case "QuestFail":
                    cancelSameSound = true;
                    twoDSound = true;
                    noOverlap = true;
                    global = true;
                    break;
                case "BigUnlock":
                    cancelSameSound = true;
                    twoDSound = true;
                    break;
                case "AgentArrest":
                    noSlowdown = true;
                    global = true;
                    break;
                case "AgentEnslave":
                    noSlowdown = true;
                    global = true;
                    break;
                // AgentDie chooses from four death clips, the base AgentDie among them.
                case "AgentDie":
                    clipNamePlaying = gc.Choose<string>("AgentDie", "AgentDie1", "AgentDie2", "AgentDie3");
                    break;
                case "RobotDeath":
                    break;
                case "PlayerDeath":
                    noSlowdown = true;
                    break;
                // Agent voice lines are noSlowdown, and most are stopOnDeath, so such a line ends
                // when its speaker dies.
                case "AgentAlert":
                    noSlowdown = true;
                    stopOnDeath = true;
                    break;
                case "AgentAnnoyed":
                    noSlowdown = true;
                    stopOnDeath = true;
                    global = true;
                    break;
                case "AgentFlee":
                    noSlowdown = true;
                    stopOnDeath = true;
                    break;
                case "AgentGiant":
                    clipNamePlaying = gc.Choose<string>("AgentGiant1", "AgentGiant2", "AgentGiant3");
                    noSlowdown = true;
                    break;
                case "AgentInvestigate":
                    clipNamePlaying = gc.Choose<string>("AgentInvestigate", "AgentInvestigate2", "AgentInvestigate3");
                    noSlowdown = true;
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    stopOnDeath = true;
                    break;
                case "AgentJoin":
                    clipNamePlaying = gc.Choose<string>("AgentJoin", "AgentJoin2", "AgentJoin3");
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    stopOnDeath = true;
                    break;
                case "AgentJoke":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    stopOnDeath = true;
                    global = true;
                    break;
                case "AgentKnockOut":
                    clipNamePlaying = gc.Choose<string>("AgentKnockOut", "AgentKnockOut2", "AgentKnockOut3");
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    break;
                case "AgentLaugh":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    stopOnDeath = true;
                    break;
                case "AgentOK":
                    clipNamePlaying = gc.Choose<string>("AgentOK", "AgentOK2");
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    stopOnDeath = true;
                    global = true;
                    break;
                case "AgentRevive":
                    noSlowdown = true;
                    break;
                case "AgentReviveZombie":
                    noSlowdown = true;
                    break;
                case "AgentRuckus":
                    clipNamePlaying = gc.Choose<string>("AgentRuckus", "AgentRuckus2", "AgentRuckus3");
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    stopOnDeath = true;
                    break;
                case "AgentShrink":
                    noSlowdown = true;
                    break;
                case "AgentTalk":
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    clipNamePlaying = gc.Choose<string>("AgentTalk", "AgentTalk2", "AgentTalk3", "AgentTalk4", "AgentTalk5");
                    noSlowdown = true;
                    noOverlap = true;
                    stopOnDeath = true;
                    break;
                case "ChloroformAgent":
                    clipNamePlaying = gc.Choose<string>("ChloroformAgent", "ChloroformAgent2");
                    pitch = UnityEngine.Random.Range(0.95f, 1.05f);
                    noSlowdown = true;
                    global = true;
                    break;
                case "Dizzy":
                    noSlowdown = true;
                    break;
                case "Intro_Whoosh":
                    noSlowdown = true;
                    break;
                case "Intro_Hit":
                    noSlowdown = true;
                    break;
            }

            // Effect volume is the per-name value times SFXVolume / 100 (times 0.8 in debug mode),
            // then squared. Example: WithdrawalDamage 0.6 at SFXVolume 50 gives 0.3, then 0.09.
            if (gc.debugMode == true)
            {
                volume = volume * 0.8f;
            }
            else
            {
                volume = volume * (gc.SFXVolume / 100f);
            }

            // Squaring makes volumes above 1 larger still: FireSpewerFire's 1.2 at full SFX
            // becomes 1.44.
            volume = Mathf.Pow(volume, 2);

            // Only names marked global are forwarded. A client sends a Cmd only for its own local
            // agent and only when cameFromClient equals that agent's objectNetID; the server sends
            // an Rpc for every agent. Non-agent objects are forwarded only by the server, through
            // gc.playerAgent's objectMultPlayfield. The message carries the chosen variant's index
            // and goes out before the local checks, even if local play is refused.
            if (gc.multiplayerMode == true)
            {
                if (global == true && dontPlayOnClients == false)
                {
                    if (playfieldObject.playfieldObjectType == "Agent")
                    {
                        Agent agentScript = (Agent)playfieldObject;
                        if (gc.serverPlayer == false)
                        {
                            if (agentScript.localPlayer == true)
                            {
                                if (cameFromClient == agentScript.objectNetID)
                                {
                                    agentScript.objectMultPlayfield.CallCmdPlayAudioPlayer(FindClipNum(clipNamePlaying), cameFromClient);
                                }
                            }
                        }
                        else if (gc.serverPlayer == true)
                        {
                            if (agentScript.localPlayer == true)
                            {
                                agentScript.objectMultPlayfield.CallRpcPlayAudioPlayer(FindClipNum(clipNamePlaying), cameFromClient);
                            }
                            else
                            {
                                agentScript.objectMultPlayfield.CallRpcPlayAudioPlayer(FindClipNum(clipNamePlaying), cameFromClient);
                            }
                        }
                    }
                    else if (gc.serverPlayer == true)
                    {
                        gc.playerAgent.objectMultPlayfield.CallRpcPlayAudioObject(playfieldObject.objectNetID, FindClipNum(clipNamePlaying), cameFromClient);
                    }
                }
            }

            // anyBig is true for any range other than the default 25. It lets ranged and looping
            // sounds through even when the same clip already played this frame.
            bool anyBig = false;

            if (maxDistance != 25 && playfieldObject != null)
            {
                anyBig = true;
            }

            // passPlayCheck records whether clipNamePlaying is already in soundList this frame.
            bool passPlayCheck = false;
            int a;
            for (a = 0; a < soundList.Count; a++)
            {
                if (soundList[a] == clipNamePlaying)
                {
                    passPlayCheck = true;
                    break;
                }
            }

            // && binds tighter than ||, so this reads as (not yet played this frame) or anyBig;
            // the true == true term changes nothing.
            if (passPlayCheck == false && true == true || anyBig == true)
            {
                // Each check below can only clear okToPlay, so the sound plays only when none of
                // them objects.
                bool okToPlay = true;

                bool soundPlaying = false;
                for (int b = 0; b < soundsPlaying.Count; b++)
                {
                    if (soundsPlaying[b] == clipNamePlaying)
                    {
                        soundPlaying = true;
                        break;
                    }
                }

                // noOverlap refuses the sound when clipNamePlaying is in soundsPlaying and the
                // same object has an unfaded helper stored under clipName. With variants the first
                // test uses the newly chosen clip. Example: with AgentTalk3 playing and AgentTalk5
                // chosen, and no AgentTalk5 anywhere in soundsPlaying, the new line is allowed.
                if (noOverlap == true)
                {
                    if (soundPlaying == true)
                    {
                        for (int b = 0; b < gc.soundHelperList.Count; b++)
                        {
                            if (gc.soundHelperList[b].playfieldObject == playfieldObject && gc.soundHelperList[b].clipName == clipName && gc.soundHelperList[b].fadeOut == -1)
                            {
                                okToPlay = false;
                            }
                        }
                    }
                }

                // A positive delay refuses the sound while the same object has an unfaded helper
                // of the same name whose own delayBeforeOthersCanPlay is still above 0.
                if (delayBeforeOthersCanPlay > 0)
                {
                    for (int b = 0; b < gc.soundHelperList.Count; b++)
                    {
                        if (gc.soundHelperList[b].playfieldObject == playfieldObject && gc.soundHelperList[b].clipName == clipName && gc.soundHelperList[b].fadeOut == -1 && gc.soundHelperList[b].delayBeforeOthersCanPlay > 0)
                        {
                            okToPlay = false;
                        }
                    }
                }

                // gc.stopThreeDSounds silences every positional sound, while 2D sounds still play.
                if (twoDSound == false && gc.stopThreeDSounds == true)
                {
                    okToPlay = false;
                }

                // A null object is refused here. The Spawn, SpawnOnClients, BiteCannibal and
                // BloodSuck cases and the multiplayer branch read the object earlier, so calls
                // that reach them need a non-null object.
                if (playfieldObject == null)
                {
                    okToPlay = false;
                }

                if (okToPlay == true)
                {
                    // All three lists record the final clip name; the soundList entry blocks
                    // repeats for the rest of the frame.
                    soundList.Add(clipNamePlaying);
                    soundsPlaying.Add(clipNamePlaying);
                    soundsPlayingRecently.Add(clipNamePlaying);

                    // audioClipDic must hold clipNamePlaying, or the indexer throws
                    // KeyNotFoundException. The helper is stored under clipName and placed at the
                    // object's transform position.
                    PlayClipAt(audioClipDic[clipNamePlaying], clipName, playfieldObject.tr.position, pitch, volume, cancelSameSound, twoDSound, noSlowdown, delayBeforeOthersCanPlay, looping, stopOnDeath, playOnEnd, playOnStop, maxDistance, playfieldObject);
                }
            }
        }
    }

    /// <summary>
    /// Linear search for clipName's index in audioClipList. A name that is not in the list returns
    /// 0, so the receiver gets whatever name sits first. Both peers must hold the same list for an
    /// index to mean the same clip.
    /// </summary>
    public int FindClipNum(string clipName)
    {
        for (int a = 0; a < audioClipList.Count; a++)
        {
            if (clipName == audioClipList[a])
            {
                return a;
            }
        }

        return 0;
    }

    /// <summary>
    /// Inverse of FindClipNum. An index outside audioClipList throws ArgumentOutOfRangeException.
    /// </summary>
    public string FindClipName(int clipNum)
    {
        return audioClipList[clipNum];
    }

    //Loads a file on the hard drive into memory for play
    private IEnumerator LoadMusicFile(string clipName)
    {
        var w3 = new WWW("file://" + Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/")) + "/" + clipName + ".wav");
        // Yielding the WWW suspends the coroutine until the download finishes, whether or not it
        // succeeds.
        yield return w3;

        // A failed load is skipped silently, leaving the track absent from both musicTrackDic and
        // musicTracks.
        if (w3.error == null || w3.error == string.Empty)
        {
            // Music is loaded as a streamed clip with threeD false. Adding a name that is already
            // in musicTrackDic throws ArgumentException.
            AudioClip audioClipLocal = w3.GetAudioClip(false, true, AudioType.WAV);
            gc.sessionDataBig.musicTrackDic.Add(clipName, audioClipLocal);


            // The Contains check keeps musicTracks free of duplicates when a track is loaded
            // again.
            if (this.musicTracks.Contains(clipName) == false)
            {
                this.musicTracks.Add(clipName);
            }
        }
    }

    private IEnumerator LoadFile(string clipName)
    {
        // Loads one effect from the same folder as the music, as a non-streamed clip with threeD
        // true.
        var w3 = new WWW("file://" + Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/")) + "/" + clipName + ".wav");
        yield return w3;

        if (w3.error == null || w3.error == string.Empty)
        {
            AudioClip audioClipLocal = w3.GetAudioClip(true, false, AudioType.WAV);
            // Dictionary.Add throws ArgumentException for a name that is already loaded, so
            // SetupDics must not queue the same name twice.
            audioClipDic.Add(clipName, audioClipLocal);
            audioClipList.Add(clipName);
            audioClipList.Sort(System.StringComparer.Ordinal);
        }
    }

    //Plays a file
    private IEnumerator PlayFile(string clipName, Vector3 pos, float pitch, float vol, bool cancelSameSound, bool twoDSound, bool noSlowdown, float delayBeforeOthersCanPlay, bool looping, bool stopOnDeath, string playOnEnd, string playOnStop, int maxDistance, PlayfieldObject playfieldObject)
    {
        // Reads the clip fresh from disk on every call, plays it once on a new helper routed to
        // threeDSounds, waits the clip's length and then recycles the helper unless it is already
        // being destroyed. A failed load plays nothing.
        var w3 = new WWW("file://" + Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/")) + "/" + clipName + ".wav");
        yield return w3;

        if (w3.error == null || w3.error == string.Empty)
        {
            SoundHelper soundHelper = soundHelperPrefab.Spawn(pos);
            AudioClip audioClipLocal = w3.GetAudioClip(true, false, AudioType.WAV);
            soundHelper.audioSource.outputAudioMixerGroup = this.threeDSounds;
            soundHelper.audioSource.clip = audioClipLocal;
            soundHelper.audioSource.Play();


            // WaitForSeconds counts scaled time, so with Time.timeScale at 0.5 a 2-second clip
            // holds its helper for 4 real seconds.
            yield return new WaitForSeconds(audioClipLocal.length);

            if (soundHelper.destroying == false)
            {
                soundHelper.go.Recycle();
            }
        }
    }

    //Plays an audioClip at a certain point with an ugly amount of additional data
    public void PlayClipAt(AudioClip clip, string clipName, Vector3 pos, float pitch, float vol, bool cancelSameSound, bool twoDSound, bool noSlowdown, float delayBeforeOthersCanPlay, bool looping, bool stopOnDeath, string playOnEnd, string playOnStop, int maxDistance, PlayfieldObject playfieldObject)
    {
        // In split-screen co-op, when playerAgent2 is nearer, the sound is moved so it sits at the
        // same offset from playerAgent as it had from playerAgent2. Example: playerAgent at (0,0),
        // playerAgent2 at (10,0) and the sound at (12,1) give a new position of (2,1,0).
        if (gc.splitScreen == true)
        {
            if (gc.coopMode == true)
            {
                float dist1 = Vector3.Distance(gc.playerAgent.tr.position, pos);
                float dist2 = Vector3.Distance(gc.playerAgent2.tr.position, pos);
                if (dist2 < dist1)
                {
                    float leaningX = pos.x - gc.playerAgent2.tr.position.x;
                    float leaningY = pos.y - gc.playerAgent2.tr.position.y;
                    pos = new Vector3(gc.playerAgent.tr.position.x + leaningX, gc.playerAgent.tr.position.y + leaningY, 0);
                }
            }
            else if (gc.fourPlayerMode == true)
            {
                // Four-player mode does the same with whichever of the four players is nearest.
                // Only a strictly closer player moves the sound, so ties keep the earlier player,
                // and playerAgent wins when no other is closer.
                Agent closestAgent = gc.playerAgent;
                float dist1 = Vector3.Distance(gc.playerAgent.tr.position, pos);
                float closestDist = dist1;
                float tempDist = Vector3.Distance(gc.playerAgent2.tr.position, pos);
                if (tempDist < closestDist)
                {
                    closestDist = tempDist;
                    closestAgent = gc.playerAgent2;
                }
                tempDist = Vector3.Distance(gc.playerAgent3.tr.position, pos);
                if (tempDist < closestDist)
                {
                    closestDist = tempDist;
                    closestAgent = gc.playerAgent3;
                }
                tempDist = Vector3.Distance(gc.playerAgent4.tr.position, pos);
                if (tempDist < closestDist)
                {
                    closestDist = tempDist;
                    closestAgent = gc.playerAgent4;
                }

                if (closestDist < dist1)
                {
                    float leaningX = pos.x - closestAgent.tr.position.x;
                    float leaningY = pos.y - closestAgent.tr.position.y;
                    pos = new Vector3(gc.playerAgent.tr.position.x + leaningX, gc.playerAgent.tr.position.y + leaningY, 0);
                }
            }
        }

        // Spawn takes a helper at the chosen position, and the fields below are overwritten on
        // each use. clipLength is overwritten only when clip is not null, and playOnEndTime only
        // when playOnEnd is set.
        SoundHelper soundHelper = soundHelperPrefab.Spawn(pos);
        soundHelper.audioSource.clip = clip;
        // originalPitch and originalVol keep the unscaled values, while the AudioSource gets the
        // pitch after time scaling.
        soundHelper.originalPitch = pitch;
        soundHelper.twoDSound = twoDSound;
        soundHelper.noSlowdown = noSlowdown;
        soundHelper.clipName = clipName;
        soundHelper.playfieldObject = playfieldObject;
        soundHelper.looping = looping;
        soundHelper.stopOnDeath = stopOnDeath;
        soundHelper.playOnEnd = playOnEnd;
        soundHelper.playOnStop = playOnStop;
        soundHelper.delayBeforeOthersCanPlay = delayBeforeOthersCanPlay;
        // maxDistance is the AudioSource's range: 25 unless the name set another value in Play.
        soundHelper.audioSource.maxDistance = maxDistance;

        if (clip != null)
        {
            soundHelper.clipLength = clip.length;
        }

        if (twoDSound == true)
        {
            soundHelper.audioSource.outputAudioMixerGroup = this.twoDSounds;
        }
        else
        {
            soundHelper.audioSource.outputAudioMixerGroup = this.threeDSounds;
        }

        // Positional sounds slow down with the game: at timeScale 0.5 a pitch of 1.0 becomes 0.5.
        // A timeScale of 0 or above 1 leaves the pitch unchanged, as do 2D and noSlowdown sounds.
        if (twoDSound == false && noSlowdown == false)
        {
            if (Time.timeScale > 0 && Time.timeScale <= 1)
            {
                pitch *= Time.timeScale;
            }
        }

        soundHelper.audioSource.pitch = pitch;
        soundHelper.audioSource.volume = vol;
        soundHelper.originalVol = vol;

        // spatialBlend 0 makes the source fully 2D and 1 makes it fully positional.
        if (twoDSound == true)
        {
            soundHelper.audioSource.spatialBlend = 0;
        }
        else
        {
            soundHelper.audioSource.spatialBlend = 1;
        }

        soundHelper.audioSource.Play();

        // playOnEndTime is set one frame before the clip ends. Example: a 1.5 second clip at
        // deltaTime 0.02 gets 1.48, and AccountForFreezeFrames later shortens it after frozen
        // frames.
        if (playOnEnd != string.Empty)
        {
            soundHelper.playOnEndTime = (soundHelper.clipLength - Time.deltaTime);
        }


        if (looping == true)
        {
            soundHelper.audioSource.loop = true;
        }
        else
        {
            soundHelper.audioSource.loop = false;
        }

        // At timeScale 0 a coroutine takes over recycling and waits on isPlaying instead of on
        // time.
        if (Time.timeScale == 0)
        {
            StartCoroutine(PlayClipAt2(soundHelper));
        }
    }

    //Used for recycling a sound when Time.timeScale is 0
    private IEnumerator PlayClipAt2(SoundHelper soundHelper)
    {
        // Checks isPlaying once per frame; yield return null still advances when Time.timeScale is
        // 0, so the helper is recycled once its source stops. A looping source keeps isPlaying
        // true until something stops it.
        while (soundHelper.audioSource.isPlaying == true)
        {
            yield return null;
        }

        // The destroying check keeps a helper that is already being removed from being recycled a
        // second time.
        if (soundHelper.destroying == false)
        {
            soundHelper.gameObject.Recycle();
        }
    }

    //Removes the list of sounds that were played this frame
    public void AudioHandlerLateUpdate()
    {
        // Must run once per frame, after that frame's Play calls. It resets the per-frame repeat
        // filter and the preventPlaying block list, so a name played or blocked this frame can
        // play again next frame.
        soundList.Clear();
        preventPlaying.Clear();
    }
}
