/*
 * Runs a listening game. An object from stuffPrefab appears, its three word forms are shuffled and
 * spoken one by one while the matching button light blinks, and then the player picks a button.
 * The correct word shrinks and fades the object and spawns stars, and their completion spawns the
 * next object or ends with Result.GOOD after toAsk rounds. The plural word costs a life and shows
 * the object doubled, either as a sliding clone or through a plural sprite. The normal word costs
 * a life and blinks its light. Relisten buttons replay their slot's word.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Common;
using System.Linq;

/// <summary>
/// One object's three word forms. Each word is the name of a clip in the VOICE layer, and goodStuff
/// is the expected answer.
/// </summary>
[Serializable]
public class SpoiltWordsDefinitions
{
    public string goodStuff = "";
    public string pluralStuff = "";
    public string normalStuff = "";
    public string[] stuff;

    /// <summary>
    /// Must run before stuff is read. It orders the array as good, plural, normal, and SpawnStuff
    /// later shuffles it.
    /// </summary>
    public void Init()
    {
        stuff = new string[] { goodStuff, pluralStuff, normalStuff };
    }
}

public class SpoiltStuffGame : MainGameScript
{
    [Header("REFERENCES")]
    public LifeHUD lifeHud;

    public Sprite shoesPluralSprite;
    public Sprite socksPluralSprite;

    public Sprite shoesNormalSprite;
    public Sprite socksNormalSprite;

    public ParticleSystemCleaner starsFX;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip[] clips;

    public ObjectSequence stuffPrefab;

    public GameObject[] relistenButtons;
    public GameObject[] buttons;
    public GameObject[] buttonsLights;
    /// <summary>
    /// Number of on/off toggles per blink, each 0.5 s long, after which the light is forced off.
    /// </summary>
    public int blinkCount = 3;

    [Header("SETTINGS")]
    public List<SpoiltWordsDefinitions> spoiltStuffDefinition;
    public int toAsk;
    [ReadOnly]
    public int asked; //Number of ask already 
    public float blinkDelay;

    /// <summary>
    /// When test is set, testIndex replaces the random pick for both the spawned child and its
    /// definition.
    /// </summary>
    public int testIndex;
    public bool test;

    ObjectSequence spawnedStuff;
    /// <summary>
    /// Copy created after a plural mistake. Once it is destroyed, Unity's null comparison treats it
    /// as null at the next correct answer.
    /// </summary>
    ObjectSequence clonedStuff;
    
    Randomizer stufRandomnes;
    bool canClick;
    /// <summary>
    /// Keeps non-forced blinks from starting while another blink is running.
    /// </summary>
    bool isBlinking;

    SoundManager sManager;
    SoundClip goodFXSoundClip;
    SoundClip badFXSoundClip;

    /// <summary>
    /// The current object's words after shuffling; slot i belongs to buttons[i], relistenButtons[i]
    /// and buttonsLights[i].
    /// </summary>
    string[] selectedStuff;

    List<GameObject> clickedButtons;

    /// <summary>
    /// Voice clips and definitions must be set up before SpawnStuff, because it reads stuff and
    /// plays the words right away.
    /// </summary>
    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        sManager.addSounds(clips, "VOICE");
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        stufRandomnes = new Randomizer(stuffPrefab.children);
        spoiltStuffDefinition.ForEach(d => d.Init());

        foreach (GameObject t in buttons)
        {
            t.AddComponent<MouseEventSystem>().MouseEvent += OnButtonClick;
        }

        foreach(GameObject t in relistenButtons)
        {
            t.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenButtonClick;
        }

        SpawnStuff();
    }

    private void OnRelistenButtonClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if (!canClick)
            {
                return;
            }
            // Stopping all sounds first means only the requested word is heard.
            sManager.CleanUp();
            sManager.StopAll();
           
            string relistedClip = selectedStuff[System.Array.IndexOf(relistenButtons, target)];
            if (!sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(relistedClip)))
            {
                sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(relistedClip));
            }
        }
    }

    private void OnButtonClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if (!canClick)
            {
                return;
            }

            sManager.CleanUp();
            string selected = selectedStuff[System.Array.IndexOf(buttons, target)];
            // The choice is judged by comparing the slot's word with the current definition's
            // goodStuff string.
            if (selected == spoiltStuffDefinition[test ? testIndex : stufRandomnes.randomRule.getLastBlock()].goodStuff)
            {
                canClick = false;
                goodFXSoundClip.Play();

                Debug.Log("Selected correct stuff!");

                // Restores the single sprite in case a plural mistake swapped it earlier.
                if(spawnedStuff.CurrentChildIndex == 12) // sock index
                {
                    spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = socksNormalSprite;
                }

                if (spawnedStuff.CurrentChildIndex == 6) // shoe index
                {
                    spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = shoesNormalSprite;
                }

                // A clone exists only after a plural mistake; it is removed and the original
                // slides back to x = 0.
                if (clonedStuff != null)
                {
                    target.AddComponent<_2dxFX_GrayScale>();
                    Destroy(clonedStuff.gameObject);
                    spawnedStuff.transform.DOMoveX(0, 0.5f).SetEase(Ease.OutExpo);
                }

                spawnedStuff.transform.DOScale(0.5f, 0.5f);
                // The object stays visible for 2.5 s, fades over 0.75 s and is then destroyed.
                spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.75f).SetDelay(2.5f).OnComplete(delegate ()
                {
                    Destroy(spawnedStuff.gameObject);
                });

                // When the stars finish, SpoiltStuffGame_ParticleSystemDone advances the game.
                Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += SpoiltStuffGame_ParticleSystemDone;

                return;
            }

            if (selected == spoiltStuffDefinition[test ? testIndex : stufRandomnes.randomRule.getLastBlock()].pluralStuff)
            {
                Debug.Log("Selected plural stuff!");

                // A second click on an already penalized button is ignored.
                if (clickedButtons.Contains(target))
                {
                    return;
                }

                target.AddComponent<_2dxFX_GrayScale>();
                clickedButtons.Add(target);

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

                // Indices 6 and 12 show the plural by swapping sprites; every other index shows it
                // by cloning the object.
                if (spawnedStuff.CurrentChildIndex != 6 && spawnedStuff.CurrentChildIndex != 12)
                {
                    clonedStuff = Instantiate(spawnedStuff, spawnedStuff.transform.position, Quaternion.identity);
                }

                // For indices 5 and 14 the clone is mirrored and the pair spreads to x = ±2.5
                // instead of ±4.5.
                if (spawnedStuff.CurrentChildIndex == 5 || spawnedStuff.CurrentChildIndex == 14)
                {
                    clonedStuff.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;
                }

                if (spawnedStuff.CurrentChildIndex == 12) // sock index
                {
                    spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = socksPluralSprite;
                }

                if (spawnedStuff.CurrentChildIndex == 6) // shoe index
                {
                    spawnedStuff.CurrentChild.GetComponent<SpriteRenderer>().sprite = shoesPluralSprite;
                }

                if (spawnedStuff.CurrentChildIndex != 6 && spawnedStuff.CurrentChildIndex != 12)
                {
                    // The clone's copied DOTweenAnimation component is removed before the two
                    // copies slide apart.
                    Destroy(clonedStuff.GetComponent<DOTweenAnimation>());

                    if (spawnedStuff.CurrentChildIndex == 14 || spawnedStuff.CurrentChildIndex == 5)
                    {
                        clonedStuff.transform.DOMoveX(-2.5f, 0.5f).SetEase(Ease.OutExpo);
                        spawnedStuff.transform.DOMoveX(2.5f, 0.5f).SetEase(Ease.OutExpo);
                        return;
                    }

                    clonedStuff.transform.DOMoveX(-4.5f, 0.5f).SetEase(Ease.OutExpo);
                    spawnedStuff.transform.DOMoveX(4.5f, 0.5f).SetEase(Ease.OutExpo);
                }
                
            }
            else
            {
                if (clickedButtons.Contains(target))
                {
                    return;
                }

                clickedButtons.Add(target);

                target.AddComponent<_2dxFX_GrayScale>();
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
                Debug.Log("Selected normal stuff");
                // A non-forced blink of the clicked button's light, skipped if another blink is
                // still running.
                StartCoroutine(doBlink(buttonsLights[System.Array.IndexOf(buttons, target)],false));
            }
        }
    }

    /// <summary>
    /// asked is incremented before the check, so toAsk = 3 plays three objects before die(Result.GOOD).
    /// </summary>
    private void SpoiltStuffGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        asked++;

        if(asked >= toAsk)
        {
            Debug.Log("END");
            die(Result.GOOD);
            return;
        }

        SpawnStuff();
    }

    /// <summary>
    /// Replaces the previous object, picks a new child and its words, shuffles and plays them, and
    /// resets the per-round penalty state. canClick turns true only after the spoken sequence ends.
    /// </summary>
    void SpawnStuff()
    {
        if (spawnedStuff != null)
        {
            Destroy(spawnedStuff.gameObject);
        }

        spawnedStuff = Instantiate(stuffPrefab);

        if (!test)
        {
            spawnedStuff.setCurrentChildIndex(stufRandomnes.getRandom());
        }
        else
        {
            spawnedStuff.setCurrentChildIndex(testIndex);
        }

        // Uses randomRule.getLastBlock(), or testIndex in test mode, as the definition index.
        selectedStuff = spoiltStuffDefinition[test ? testIndex : stufRandomnes.randomRule.getLastBlock()].stuff;
        ArrayUtils.randomize(ref selectedStuff);

        StartCoroutine(doBlink(selectedStuff));

        clickedButtons = new List<GameObject>();

        foreach (GameObject t in buttons)
        {
            if (t.GetComponent<_2dxFX_GrayScale>())
            {
                Destroy(t.GetComponent<_2dxFX_GrayScale>());
            }
        }

       
    }

    /// <summary>
    /// Plays each word in turn and force-blinks light i for slot i. It waits for the clip length
    /// plus blinkDelay; for example, a 1.2 s clip with blinkDelay 0.3 waits 1.5 s. Clicking is
    /// enabled after the last word.
    /// </summary>
    IEnumerator doBlink(params string[] stuff)
    {
        sManager.CleanUp();
        for (int i = 0; i < stuff.Length;i++)
        {
            string fname = stuff[i];
            sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(fname));
            StartCoroutine(doBlink(buttonsLights[i],true));
            yield return new WaitForSeconds(sManager.getLayerByName("VOICE").getSoundByName(fname).Clip.length+blinkDelay);
        }
        canClick = true;
    }

    /// <summary>
    /// Toggles the light blinkCount times at 0.5 s steps, then turns it off. Starting from off with
    /// blinkCount 3, the light goes on, off, on, then is forced off after 1.5 s. forceStart
    /// bypasses the isBlinking guard.
    /// </summary>
    IEnumerator doBlink(GameObject target, bool forceStart)
    {

        if (isBlinking && !forceStart)
        {
            yield break;
        }

        isBlinking = true;

        for(int i = 0; i < blinkCount; i++)
        {
            target.SetActive(!target.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
        target.SetActive(false);
        isBlinking = false;
    }
}
