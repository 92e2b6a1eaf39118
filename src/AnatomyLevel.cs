/*
 * Asks toAsk spoken questions, each naming one button chosen by the randomizer, and waits for the
 * player to click that button. A correct click shrinks the button, grows the matching anatomyPart
 * and then asks the next question. Wrong clicks are reported through LevelClick once per button.
 * buttons, anatomyPart and sounds are read with the same index, so they must line up entry for
 * entry.
 */
using System;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class AnatomyLevel : MonoBehaviour
{

    public GameObject[] buttons;
    public GameObject[] anatomyPart;
    public AudioClip[] sounds;
    public int toAsk = 5;
    /// <summary>
    /// -1 means no question is open, which makes DoPlaySound do nothing.
    /// </summary>
    int currentQuestionIndex = -1;
    [ReadOnly]
    public int asked;
    bool canClick;
    Randomizer partRandom;
    List<SoundClip> soundClips;
    public event UnityAction LevelDone;
    public event UnityAction<bool> LevelClick;
    List<GameObject> badClicks;
    AudibleSound playingSound;

    // Start is called before the first frame update
    public void Start()
    {
        partRandom = new Randomizer(buttons, false);
        soundClips = SoundManager.getInstance().addSounds(sounds, "VOICE");

        foreach (GameObject go in buttons)
        {
            go.GetOrAddComponent<MouseEventSystem>().MouseEvent += doSkeletonClick;
        }

        putQ();
    }

    public void DoPlaySound()
    {
        if(playingSound != null)
        {
            playingSound.Stop();
        }

        if(currentQuestionIndex == -1)
        {
            return;
        }

        playingSound = soundClips[currentQuestionIndex].Play();
        // QuestionDone clears playingSound once the clip ends, so a later Stop call is skipped.
        playingSound.SoundComplete += QuestionDone;
    }

    void putQ()
    {
        playingSound?.Stop();
        if (asked >= toAsk)
        {
            Debug.Log("Level done!");
            if (LevelDone != null)
            {
                LevelDone();
            }
            return;
        }

        badClicks = new List<GameObject>();
        currentQuestionIndex = partRandom.getRandom(false);
        canClick = true;
        DoPlaySound();
        // asked counts questions posed, so with toAsk 5 the sixth putQ call raises LevelDone
        // instead of asking.
        asked++;
        Debug.Log(buttons[currentQuestionIndex].name);
    }

    void doSkeletonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_BUTTON_0 && canClick && !badClicks.Contains(target))
        {
            bool good = Array.IndexOf(buttons, target) == currentQuestionIndex;
            if (good)
            {
                Debug.Log("Good click");

                // Clicks stay blocked until the 0.5 second grow tween finishes and putQ opens the
                // next question.
                canClick = false;
                buttons[currentQuestionIndex].transform.DOScale(Vector3.zero, 0.5f);
                anatomyPart[currentQuestionIndex].transform.localScale = Vector3.zero;
                anatomyPart[currentQuestionIndex].SetActive(true);
                anatomyPart[currentQuestionIndex].transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { putQ(); });
                currentQuestionIndex = -1;
            }
            else
            {
                badClicks.Add(target);
                Debug.Log("Bad click");
            }
            // Raised for both good and bad clicks, but never for a repeat click on a button
            // already marked bad.
            if (LevelClick != null)
            {
                LevelClick(good);
            }
        }
    }

    void QuestionDone(AudibleSound sound)
    {
        playingSound = null;
    }
}
