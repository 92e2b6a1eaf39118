/*
 * Shows a row of pictures where one slot holds a friendly item and the rest do not, and the player
 * must click the friendly one. A correct click punches and fades that picture, then sends every
 * other picture into the trash, and after the third trash arrival DoStuffDisplay deals the next
 * round; wrong clicks cost a life and grey the picture. canClick shuts clicks from a good click
 * until the last slot's entry tween ends, and count and badClickedStuffs are reset on each deal.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Detail;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnvironmentallyFriendlyImagesGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFX;
    public ParticleSystemCleaner trashFX;
    public Transform trash;
    public GameObject[] masks;

    public ObjectSequence[] stuffSequences;

    [Header("Settings")]
    [ReadOnly]
    public int asked = 0;

    public int toAsk = 0;

    /// <summary>
    /// Highest child index of a friendly picture; children whose names end in good must come first,
    /// so indices 0..maxFriendlyIndex are friendly.
    /// </summary>
    private int maxFriendlyIndex = -1;

    private Randomizer friendlyStuffRandomnes;

    private Randomizer unfriendlyStuffRandomnes;

    private int count;

    /// <summary>
    /// False until the last slot's MOVE tween completes, and set false again by a good click.
    /// </summary>
    private bool canClick;

    /// <summary>
    /// Kept so each round can put pictures back after DoTrashCollect moved and shrank them.
    /// </summary>
    private Vector3[] stuffSequenceStartPositions;

    private List<GameObject> badClickedStuffs;

    private SoundManager sManager;

    private SoundClip goodFXSoundClip;

    private SoundClip badFXSoundClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        stuffSequenceStartPositions = new Vector3[stuffSequences.Length];
        for (int i = 0; i < stuffSequences.Length; i++)
        {
            stuffSequenceStartPositions[i] = stuffSequences[i].transform.position;
            // Handlers are attached once here; later rounds only change the shown child.
            stuffSequences[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnStuffClick;
        }

        // With 3 children ending in good out of 8, this is 2: friendly draws use 0..2 and
        // unfriendly ones 3..7.
        maxFriendlyIndex = stuffSequences[0].children.Count((temp) => temp.name.EndsWith("good")) - 1;

        friendlyStuffRandomnes = new Randomizer(0, maxFriendlyIndex);
        unfriendlyStuffRandomnes = new Randomizer(maxFriendlyIndex + 1, stuffSequences[0].children.Length - 1);

        DoStuffDisplay();
    }

    private void OnStuffClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (!canClick)
            {
                return;
            }

            // This test relies on the friendly children being first in order.
            if (target.CurrentChildIndex <= maxFriendlyIndex)
            {
                goodFXSoundClip.Play();
                canClick = false;
                Debug.Log("Clicked good stuff!");
                Instantiate(starsFX, target.transform.position, transform.rotation);
                // FirstOrDefault gives null if no animation has the id "PUNCH", so each sequence
                // needs one. It is rewound first: a punch already played in this slot would not play again.
                var punch = target.GetComponents<DOTweenAnimation>().Where(t => t.id == "PUNCH").FirstOrDefault();
                punch.tween.Rewind();
                punch.DOPlay();

                // Fades over 1 second after a 1 second delay, and only then are the other pictures
                // cleared.
                var tweener = target.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 1f).SetDelay(1f);
                tweener.OnComplete(() =>
                {
                    DoTrashCollect(target);
                });
            }
            else
            {
                if (badClickedStuffs.Contains(target.gameObject))
                {
                    return;
                }

                if (lifeHud != null)
                {
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(Result.BAD);
                        return;
                    }
                }
                badFXSoundClip.Play();
                Debug.Log("Clicked bad stuff! Take Life!");
                
                // The greyscale effect marks the wrong pick; DoTrashCollect removes it when the
                // picture reaches the trash.
                target.CurrentChild.AddComponent<_2dxFX_GrayScale>();

                badClickedStuffs.Add(target.gameObject);
            }
        }
    }

    private void DoTrashCollect(ObjectSequence target)
    {
        for (int i = 0; i < stuffSequences.Length; i++)
        {
            ObjectSequence stuffTarget = stuffSequences[i];
            if (stuffTarget != target)
            {
                // Switched so the picture stays visible while it leaves its slot's mask on the way
                // to the trash.
                stuffTarget.CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                stuffTarget.transform.DOMove(trash.position, .5f).OnComplete(() =>
                {
                    Destroy(stuffTarget.CurrentChild.GetComponent<_2dxFX_GrayScale>());
                    DoTrashEffect();
                });
                stuffTarget.transform.DOScale(.35f, .5f);
            }
            // Every slot's mask, the chosen one included, is turned off; DoStuffDisplay turns them
            // back on.
            masks[i].SetActive(false);
        }
    }

    private void DoTrashEffect()
    {
        count += 1;

        Instantiate(trashFX, trash.position, trash.rotation);

        // Three arrivals match the non-chosen pictures when there are four slots; the round is
        // counted and the next deal waits half a second.
        if (count >= 3)
        {
            asked += 1;
            Invoke("DoStuffDisplay", .5f);
        }
    }

    private void DoStuffDisplay()
    {
        // Checked before dealing, so the game ends on the deal after the last counted round.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(Result.GOOD);
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so any sequence, the last
        // included, may hold the friendly picture. With 4 sequences the result is 0..3.
        int indexOfGood = UnityEngine.Random.Range(0, stuffSequences.Length);
        stuffSequences[indexOfGood].setCurrentChildIndex(friendlyStuffRandomnes.getRandom());

        var movementTweeners = DOTween.TweensById("MOVE");

        for (int i = 0; i < stuffSequences.Length; i++)
        {
            if (i != indexOfGood)
            {
                // Reset when exhausted so unfriendly draws keep coming however many rounds run.
                if (!unfriendlyStuffRandomnes.randomRule.hasNumbersLeft())
                {
                    unfriendlyStuffRandomnes.randomRule.Reset();
                }
                stuffSequences[i].setCurrentChildIndex(unfriendlyStuffRandomnes.getRandom());
            }

            // reset
            stuffSequences[i].transform.position = stuffSequenceStartPositions[i];
            stuffSequences[i].transform.localScale = Vector3.one;
            // Tweens with id MOVE are indexed by slot, so their order must match stuffSequences.
            var tw = movementTweeners[i];
            tw.Rewind();
            tw.ForceInit();

            // Copy of i for the closure, so each callback sees its own slot.
            var slotIndex = i;

            movementTweeners[i].Play().SetDelay(i * .05f).OnComplete(() =>
            {
                // Only the last slot's tween opens clicks; with delays of i * 0.05 it is the last
                // to start.
                if (slotIndex >= stuffSequences.Length - 1)
                {
                    canClick = true;
                }
            });

            stuffSequences[i].CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            masks[i].SetActive(true);
        }

        badClickedStuffs = new List<GameObject>();

        count = 0;
    }
}
