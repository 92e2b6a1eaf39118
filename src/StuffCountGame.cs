/*
 * Runs a counting round: identical items appear on the table, and the player must click the group
 * holding one more of them. Ask draws the count and item type, fills the table, and activates and
 * subscribes one good and one wrong ClickableStuffGroup. A good click starts DoSpawnRoutine, which
 * rewinds and unsubscribes the groups and then either ends GOOD after toAsk hits or resets and
 * asks again. Wrong clicks cost lives until lifeHud reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

public class StuffCountGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ClickableStuffGroup[] groups;
    public ObjectSequence[] stuffOnTableSequences;

    [Header("Settings")]
    public int toAsk;
    [ReadOnly] public int asked;

    private Randomizer stuffOnTableRandomnes;
    private Randomizer stuffElementRandomnes;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private GameObject lastTarget;
    private bool canClick = true;

    public void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        // Counts are drawn from 1 to the number of table sequences; item types are drawn from the
        // children of the first table sequence.
        this.stuffOnTableRandomnes = new Randomizer(1, stuffOnTableSequences.Length, false);
        this.stuffElementRandomnes = new Randomizer(this.stuffOnTableSequences[0].children, false);

        DoReset();
        Ask();
    }

    void Ask()
    {
        // Both randomizers are refilled when exhausted, so rounds can go on past their ranges.
        if (!this.stuffOnTableRandomnes.randomRule.hasNumbersLeft())
        {
            this.stuffOnTableRandomnes.randomRule.Reset();
        }

        if (!this.stuffElementRandomnes.randomRule.hasNumbersLeft())
        {
            this.stuffElementRandomnes.randomRule.Reset();
        }

        this.stuffOnTableRandomnes.getRandom(false);
        this.stuffElementRandomnes.getRandom(false);

        ArrayUtils.randomize(ref this.stuffOnTableSequences); //Amestecam vectorul de sequence-uri stuff. Vrem sa afisam un array amestecat.

        // The loop only activates getLastBlock() items, so the table sequences must first be
        // hidden by DoReset.
        for (int i = 0; i < this.stuffOnTableRandomnes.randomRule.getLastBlock(); i++)
        {
            this.stuffOnTableSequences[i].gameObject.SetActive(true);
            this.stuffOnTableSequences[i].setCurrentChildIndex(this.stuffElementRandomnes.randomRule.getLastBlock());
        }

        int goodGroupIndex = UnityEngine.Random.Range(0, this.groups.Length);

        foreach (ClickableStuffGroup group in this.groups)
        {
            group.DoReset();
        }

        ClickableStuffGroup goodStuff = this.groups[goodGroupIndex];
        // Only the first other group is used as the wrong answer; any further groups stay reset
        // from the loop above.
        ClickableStuffGroup wrongStuff = this.groups.Where(x => x.gameObject != this.groups[goodGroupIndex].gameObject).FirstOrDefault();

        // Example: 3 items on the table gives the good group 4 items with state 1, and the wrong
        // group receives 4 as blockedIndex.
        goodStuff.Activate(this.stuffOnTableRandomnes.randomRule.getLastBlock() + 1, -1, this.stuffElementRandomnes.randomRule.getLastBlock());
        wrongStuff.Activate(-1, this.stuffOnTableRandomnes.randomRule.getLastBlock() + 1, this.stuffElementRandomnes.randomRule.getLastBlock());

        // Ask subscribes again every round, so the unsubscribe in DoSpawnRoutine keeps a single
        // click from reaching this handler several times.
        goodStuff.OnClickableStuffClickEvent += GoodStuffGroup_OnClickableStuffClickEvent;
        wrongStuff.OnClickableStuffClickEvent += GoodStuffGroup_OnClickableStuffClickEvent;

        canClick = true;
        lastTarget = null;
    }

    private void GoodStuffGroup_OnClickableStuffClickEvent(ClickableStuffGroup stuffGroup)
    {
        if (!canClick)
        {
            return;
        }

        if (stuffGroup.state == 1)
        {
            // canClick stays false until the next Ask, so extra clicks during the rewind are
            // ignored.
            canClick = false;
            asked++;
            Debug.Log("Good!");
            goodFXSoundclip.Play();
            StartCoroutine(DoSpawnRoutine());
        }
        else
        {
            // Clicking the same wrong group twice in a row costs only one life; lastTarget is
            // cleared on each Ask.
            if (lastTarget != null)
            {
                if (lastTarget == stuffGroup.gameObject)
                {
                    return;
                }
            }

            lastTarget = stuffGroup.gameObject;

            if (this.lifeHud != null)
            {
                if (this.lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("End game bad!");
                    base.die(Result.BAD);
                    return;
                }
            }
            badFXSoundclip.Play();
        }
    }

    IEnumerator DoSpawnRoutine()
    {
        foreach (ClickableStuffGroup stuffGroup in this.groups)
        {
            stuffGroup.DoBack();
            stuffGroup.OnClickableStuffClickEvent -= GoodStuffGroup_OnClickableStuffClickEvent;

            // Groups rewind one after another, because the next DoBack waits until this group's
            // tween stops.
            while (!stuffGroup.Ready)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();

        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            base.die(Result.GOOD);
            yield break;
        }

        DoReset();
        Ask();
    }

    void DoReset()
    {
        foreach (ObjectSequence seq in this.stuffOnTableSequences)
        {
            seq.gameObject.SetActive(false);
        }
    }
}
