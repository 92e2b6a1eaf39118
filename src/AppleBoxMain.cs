/*
 * Applies the counting game's rules around an AppleBoxController: it registers three sound
 * effects, attaches mouse handlers to an add-apple button and a check button, and listens to the
 * box's events. Clicks are accepted only between the box's OnBoxCentered and a correct answer. A
 * correct check counts the question and either ends the game as GOOD after toAsk answers or sends
 * the box off with a reset move, which triggers the next round. A wrong check costs a life and may
 * end the game as BAD.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using MouseEvent = EduUtils.Events.MouseEventType;

public class AppleBoxMain : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip clickFXClip;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFXParticles;

    public AppleBoxController appleBox;
    public GameObject appleButton;
    public GameObject nextButton;



    [Space(10)]
    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;
    [ReadOnly]
    public bool canClick;

    /// <summary>
    /// -1 means the apples have not changed since the last check, and 1 means the player added or
    /// removed one; wrong checks are only penalised while it is 1.
    /// </summary>
    int lastAction = -1;

    SoundManager sManager;
    SoundClip clickFXSoundclip;
    SoundClip goodFXSoundclip;
    SoundClip badFXSoundclip;

    public int LastAction
    {
        get => lastAction;
        set { lastAction = value; }
    }

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXSoundclip  = sManager.addSound(clickFXClip,"SFX");
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        appleButton.AddComponent<MouseEventSystem>().MouseEvent += OnAppleButtonClick;
        nextButton.AddComponent<MouseEventSystem>().MouseEvent += OnNextButtonClick;
        appleBox.OnBoxCentered += BoxCentered;
        appleBox.OnAppleClickEvent += AppleBox_OnAppleClickEvent;
    }

    private void AppleBox_OnAppleClickEvent()
    {
        lastAction = 1;
        clickFXSoundclip.Play();
    }

    void BoxCentered()
    {
        sManager.CleanUp();
        canClick = true;
    }

    void OnNextButtonClick(GameObject target, MouseEvent type)
    {
        if (type == MouseEvent.CLICK)
            if (canClick)
            { 
                if (appleBox.isGoodMatch())
                {
                    Debug.Log("Good!");
                
                    goodFXSoundclip.Play();
                    appleBox.canClick = false;
                    canClick = false;
                    // Clearing LastAction means a check on the next box is ignored until the
                    // player adds or removes an apple there.
                    LastAction = -1;
                    asked++;

                    if (asked >= toAsk)
                    {
                        Debug.Log("END GAME GOOD!");
                        die(Result.GOOD);
                    }
                    else
                    {

                        // With reset set, MoveBox discards Vector3.right and slides to x = 14; its
                        // completion hides the apples and starts a new round through Ask.
                        appleBox.MoveBox(Vector3.right, true);
                    }
                }    
                else
                {
                    // Pressing check again without touching any apple does nothing, so one wrong
                    // answer costs at most one life.
                    if (LastAction == -1)
                        return;

                    //error
                    if (lifeHud != null)
                        if (lifeHud.decreaseLifes() <= 0)
                        {
                            Debug.Log("END GAME BAD!");
                            die(Result.BAD);
                            return;
                        }

                    // Without a LifeHUD no life is lost, and a wrong answer only resets LastAction
                    // and plays the bad sound.
                    LastAction = -1;
                    badFXSoundclip.Play();
                    Debug.Log("Bad!");
                }

            }    
    }

    void OnAppleButtonClick(GameObject target, MouseEvent type)
    {
        if (type == MouseEvent.CLICK)
            if (canClick)
            {
                // Refuses to add once every apple is shown, so the click sound and LastAction only
                // change when an apple actually appears.
                if (appleBox.getActivedAppleCount() >= appleBox.apples.Length)
                    return;

                clickFXSoundclip.Play();
                LastAction = 1;
                appleBox.AppendApple();
            }

    }
}
