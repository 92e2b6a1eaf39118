/*
 * Shows a two-card listening question: one card holds a wrong item and one a correct item, each
 * announced by its voice clip, and the player must pick the card whose group is named good.
 * Initalize must run first to build the randomizers, register the sounds and hook the cards and
 * replay buttons. AskQuestion fills the cards, DoAskQuestion shuffles and announces them before
 * enabling clicks, and CardClick reports each answer through QuestionAnswered or ends the game
 * when lives run out.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class TruckQuestion : MainGameScript {
    public LifeHUD lifeHud;
    public AudioClip[] flowerSounds;
    public AudioClip badSound, goodSound;

    public event UnityAction<bool> QuestionAnswered;
    public ObjectSequence[] cards;
    public GameObject[] soundButtons;
    private Randomizer goodRandom, badRandom;
    List<SoundClip> clips;
    bool canClick;
    AudibleSound currentSound;
    private SoundClip badClip, goodClip;

    public void Initalize() {
        // Outer child 0 of a card is the wrong group and child 1 the correct group; each
        // randomizer draws from the inner children of that group on the first card.
        badRandom =
            new Randomizer(cards[0].GetSavedComponentAt<ObjectSequence>(0).children);
        goodRandom =
            new Randomizer(cards[0].GetSavedComponentAt<ObjectSequence>(1).children);

        clips = SoundManager.getInstance().addSounds(flowerSounds, "VOICE");
        goodClip = SoundManager.getInstance().addSound(goodSound, "SFX");
        badClip = SoundManager.getInstance().addSound(badSound, "SFX");

        foreach (var btn in soundButtons) {
            btn.AddComponent<MouseEventSystem>().MouseEvent += playSound;
        }

        foreach (var card in cards) {
            card.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += CardClick;
        }
    }

    /// <summary>
    /// Remembers the last wrongly clicked card so repeated clicks on it cost only one life.
    /// </summary>
    private GameObject lastTarget;

    void CardClick(ObjectSequence target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            // The answer is judged by the outer child's name, so the correct group object must be
            // named good.
            if (target.CurrentChild.name == "good") {
                goodClip.Play();
                canClick = false;
                // Hiding this object ends the question; AskQuestion shows it again.
                gameObject.SetActive(false);
                lastTarget = null;
            }
            else {
                if (lastTarget == target.gameObject) {
                    return;
                }

                lastTarget = target.gameObject;
                if (lifeHud != null && lifeHud.decreaseLifes() <= 0) {
                    Debug.Log("END GAME BAD!");
                    // On game over the method returns before QuestionAnswered, so no answer is
                    // reported.
                    die(Result.BAD);
                    return;
                }

                badClip.Play();
            }

            Debug.Log("Asked:" + (target.CurrentChild.name == "good"));
            QuestionAnswered?.Invoke(target.CurrentChild.name == "good");
        }
    }

    void playSound(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            if (currentSound != null) {
                currentSound.Stop();
            }

            // Button i replays the clip of card i, so soundButtons and cards must share their
            // order.
            int index = System.Array.IndexOf(soundButtons, target);

            SoundClip sound = GetClipByName(cards[index].CurrentChild.GetComponent<ObjectSequence>()
                .CurrentChild.name);
            currentSound = sound.Play();
        }
    }

    public void AskQuestion() {
        Debug.Log("Ask question!");
        gameObject.SetActive(true);
        // Clicks stay off until DoAskQuestion has announced every card.
        canClick = false;
        if (Random.Range(0f, 1f) < 0.5f) {
            //first bad second good
            cards[0].setCurrentChildIndex(0);
            cards[0].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(badRandom.getRandom());
            cards[1].setCurrentChildIndex(1);
            cards[1].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(goodRandom.getRandom());
        }
        else {
            cards[0].setCurrentChildIndex(0);
            cards[0].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(badRandom.getRandom());
            cards[1].setCurrentChildIndex(1);
            cards[1].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(goodRandom.getRandom());
        }

        StartCoroutine(DoAskQuestion());
    }

    IEnumerator DoAskQuestion() {
        // Cards start at zero scale so RenderCard can grow each one in as it is announced.
        cards[0].transform.localScale = Vector3.zero;
        cards[1].transform.localScale = Vector3.zero;
        Vector3[] positions = new Vector3[cards.Length];
        for (int i = 0; i < cards.Length; i++) {
            positions[i] = cards[i].transform.position;
            cards[i].transform.position = positions[i];
        }

        // Shuffling the stored positions and writing them back changes where each card stands.
        ArrayUtils.randomize(ref positions);

        for (int i = 0; i < positions.Length; i++) {
            cards[i].transform.position = positions[i];
        }

        // Each card waits for the previous card's announcement, so the clips play back to back.
        for (int i = 0; i < cards.Length; i++) {
            float cardWait = RenderCard(cards[i]);
            yield return new WaitForSeconds(cardWait);
        }

        yield return new WaitForEndOfFrame();
        canClick = true;
    }

    float RenderCard(ObjectSequence card) {
        if (currentSound != null) currentSound.Stop();
        card.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear);
        SoundClip clip = GetClipByName(card.GetCurrentSavedComponent<ObjectSequence>().CurrentChild.name);
        currentSound = clip.Play();
        // Waits at least as long as the 0.3 s scale tween: a 1.2 s clip gives 1.2, a 0.1 s clip
        // gives 0.3.
        return clip.Length < 0.3f ? 0.3f : clip.Length;
    }


    /// <summary>
    /// Linear search that matches the given child name against the names of the registered voice
    /// clips; returns null when nothing matches.
    /// </summary>
    SoundClip GetClipByName(string name) {
        foreach (var clip in clips) {
            if (clip.Name == name)
                return clip;
        }

        return null;
    }
}
