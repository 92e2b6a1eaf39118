/*
 * Steps through the AnatomyLevel children one at a time, keeping only the current one visible, and
 * turns each level's click results into sounds and lost lives. When a level reports that it is
 * done, the next index is shown. Passing the last level ends the game GOOD, and running out of
 * lives ends it BAD.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Events;

public class AnatomyGame : MainGameScript
{
    public LifeHUD lifeHud;
    public AnatomyLevel[] levels;
    public GameObject replayButton;

    public AudioClip badSound;
    public AudioClip goodSound;

    SoundClip badClip;
    SoundClip goodClip;
    AnatomyLevel currentLevel;

    [ReadOnly]
    public int currentLevelIndex;

    void Start()
    {
        ShowLevel();

        badClip = SoundManager.getInstance().addSound(badSound, "SFX");
        goodClip = SoundManager.getInstance().addSound(goodSound, "SFX");

        this.replayButton.AddComponent<MouseEventSystem>().MouseEvent += doReplay;
    }

    void doReplay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_BUTTON_0)
        {
            // Replays the current level's question; AnatomyLevel ignores this between questions.
            currentLevel.DoPlaySound();
        }
    }

    void ShowLevel()
    {
        if (currentLevelIndex >= this.levels.Length)
        {
            Debug.Log("end game good!");
            this.die(Result.GOOD);
            return;
        }
        // Every level is hidden first, so only the one at currentLevelIndex stays active.
        foreach (AnatomyLevel level in this.levels)
        {
            level.gameObject.SetActive(false);
        }
        currentLevel = this.levels[currentLevelIndex];
        currentLevel.gameObject.SetActive(true);
        this.currentLevel.LevelDone += DoneLevel;
        this.currentLevel.LevelClick += LevelBadClick;
    }

    void LevelBadClick(bool good)
    {
        if (!good)
        {
            // lifeHud is optional; without it, a wrong click only plays the bad sound.
            if (this.lifeHud)
            {
                if (this.lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("end game bad!");
                    this.die(Result.BAD);
                    return;
                }
            }
            badClip.Play();
        }
        else
        {
            goodClip.Play();
        }
    }

    void DoneLevel()
    {
        currentLevelIndex++;
        ShowLevel();
    }

}
