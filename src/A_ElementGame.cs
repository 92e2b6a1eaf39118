/*
 * Runs a falling-capsule round where the player clicks capsules showing letter index 5. Start
 * spawns one sequence at once and then more on a timer. Each Spawn fills the capsules' letters and
 * subscribes to that sequence's clicks, and the click handler either counts a hit or takes a life.
 * The round ends GOOD in Spawn once asked reaches toAsk, or BAD when lifeHud reaches zero.
 */
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class A_ElementGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public A_ElementSequence elementSequencePrefab;
    public ParticleSystemCleaner[] splashEffects;

    [Header("Game settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;

    [Header("Spawn settings")]
    public float SPAWN_Y;
    public float X_LIMITS;
    public float _time;
    public float repeatTime;
    public int limitCount = 3;

    private Randomizer letterRandomnes;
    private A_ElementSequence spawnedSequence;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private List<GameObject> clickedShapes;

    private const int goodLetterIndex = 5;
    private int spawnedCapsuleCount = 0;

    public void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(this.goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(this.badFXClip, "SFX");

        // Draws from the children of the second ObjectSequence under the prefab's first capsule,
        // the same [1] lookup that A_ElementSequence.Activate uses for letterSequenceArray.
        this.letterRandomnes = new Randomizer(elementSequencePrefab.capsuleElements[0].GetComponentsInChildren<ObjectSequence>()[1].children, false);
        Spawn();

        InvokeRepeating("Spawn", _time, repeatTime);
    }

    public void Spawn()
    {
        // The finish check runs before spawning, so the round ends on the first Spawn call after
        // asked reaches toAsk.
        if (asked >= toAsk)
        {
            Debug.Log("GAME DONE!");
            DG.Tweening.DOTween.KillAll();
            this.die(Result.GOOD);
            return;
        }

        Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(X_LIMITS * -1, X_LIMITS), SPAWN_Y);
        this.spawnedSequence = Instantiate<A_ElementSequence>(elementSequencePrefab, spawnPos, this.transform.rotation);
        this.spawnedSequence.Activate();

        int goodLettersPerCapsule = 0;
        // letterSequenceArray exists only after Activate. The loop gives the forced good letters
        // to the first entries, so shuffling first puts them on random capsules.
        ArrayUtils.randomize<ObjectSequence>(ref spawnedSequence.letterSequenceArray);

        // With <= in the loop, choose 1 forces two good letters and choose 2 forces three. For
        // choose 1, goodLettersPerCapsule goes 0, then 1, and the test fails at 2.
        int choose = UnityEngine.Random.value >= 0.5f ? 1 : 2;

        // The counter starts at 0, so with limitCount 3 forced good letters begin on the fifth
        // spawn; earlier capsules get only randomizer letters.
        if (this.spawnedCapsuleCount > this.limitCount)
        {
            letterRandomnes.randomRule.addBlock(goodLetterIndex);
        }

        foreach (ObjectSequence objSeq in this.spawnedSequence.letterSequenceArray)
        {
            if (!this.letterRandomnes.randomRule.hasNumbersLeft())
            {
                this.letterRandomnes.randomRule.Reset();
            }

            if (this.spawnedCapsuleCount > this.limitCount && goodLettersPerCapsule <= choose)
            {
                objSeq.setCurrentChildIndex(goodLetterIndex);
                goodLettersPerCapsule++;
            }
            else
            {
                objSeq.setCurrentChildIndex(this.letterRandomnes.getRandom(false));
            }
        }

        this.spawnedSequence.OnCapsuleClickEvent += SpawnedSequence_OnCapsuleClickEvent;
        
        clickedShapes = new List<GameObject>();
        spawnedCapsuleCount++;
    }

    private void SpawnedSequence_OnCapsuleClickEvent(ObjectSequence target)
    {
        if (target.CurrentChildIndex == spawnedSequence.correctIndex)
        {
            this.goodFXSoundclip.Play();
            // The effect is indexed by the first ObjectSequence of the latest spawned sequence, so
            // splashEffects needs an entry for each of that sequence's child indices.
            Instantiate<ParticleSystemCleaner>(this.splashEffects[spawnedSequence.GetComponentsInChildren<ObjectSequence>()[0].CurrentChildIndex], target.transform.position, this.transform.rotation);
            // Hiding the capsule keeps A_ElementSequence.CheckElements from counting it as missed.
            target.transform.parent.gameObject.SetActive(false);
            this.asked++;
        }
        else
        {
            // Each wrong shape costs at most one life; clickedShapes is renewed on every Spawn.
            if (clickedShapes.Contains(target.gameObject))
            {
                return;
            }

            clickedShapes.Add(target.gameObject);

            if (this.lifeHud != null)
            {
                if (this.lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    this.die(Result.BAD);
                    return;
                }
            }
            badFXSoundclip.Play();
        }
    }
}
