/*
 * Runs a colour quiz. A clothing item is shown on the left in a random colour, and the player
 * clicks the shape of the complementary colour, which the matching right-hand item then takes on.
 * Start registers sounds and shape handlers, builds the randomizers and calls DisplayClothes.
 * DisplayClothes either ends the game after toAsk rounds or sets up a new round and replays the
 * "CLOTHE" tweens, whose completion enables clicking. A correct click spawns stars, and when they
 * finish OnEffectDone reverses the tweens and schedules the next DisplayClothes. A wrong click
 * costs a life and greys that shape.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Interface;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ComplementaryClothesColorGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFX;
    public ObjectSequence[] clothes;
    public ClickableColorShape[] clickableColorShapes;

    [Header("Settings")]
    public int toAsk;

    [ReadOnly]
    public int asked = 0;

    /// <summary>
    /// Picks which clothing item (child of clothes[0]) is shown; its last block also selects the
    /// item under clothes[1].
    /// </summary>
    Randomizer clothesRandomnes;
    Randomizer typeRandomnes;

    /// <summary>
    /// Colour sequence of the current left item; the name of its current child decides which shape
    /// is correct.
    /// </summary>
    ObjectSequence leftClothesSequence;
    ObjectSequence rightClothesSequence;
    SoundManager sManager;
    SoundClip goodFXSoundClip;
    SoundClip badFXSoundClip;
    /// <summary>
    /// Shapes already penalized this round; it is rebuilt in DisplayClothes, so each shape costs at
    /// most one life per round.
    /// </summary>
    List<GameObject> clickedShapes;
    /// <summary>
    /// Set true when a CLOTHE tween completes and false after a correct answer, so clicks are
    /// ignored while the clothes animate.
    /// </summary>
    bool canClick;
 
    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        foreach (ClickableColorShape t in clickableColorShapes)
        {
            t.gameObject.AddComponent<ClickableColorShapeEvent>().MouseEvent += OnClickableShapeClick;
        }

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        clothesRandomnes = new Randomizer(clothes[0].children);
        // The bounds come only from the first item's colour sequence, so every item needs the same
        // child count. The lower bound of 1 keeps index 0, which the right item shows until
        // answered, out of the draw.
        typeRandomnes = new Randomizer(1, clothes[0].CurrentChild.GetComponent<ObjectSequence>().children.Length - 1);

        DisplayClothes();
    }

    void DisplayClothes()
    {
        // This check runs before asked++, so with toAsk = 3 the rounds with asked 0, 1 and 2 play,
        // and the fourth call ends with Result.GOOD.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(Result.GOOD);
            return;
        }

        clothes[0].setCurrentChildIndex(clothesRandomnes.getRandom());
        leftClothesSequence = clothes[0].CurrentChild.GetComponent<ObjectSequence>();

        leftClothesSequence.setCurrentChildIndex(typeRandomnes.getRandom());

        clothes[1].setCurrentChildIndex(clothesRandomnes.randomRule.getLastBlock());
        rightClothesSequence = clothes[1].CurrentChild.GetComponent<ObjectSequence>();
        // Child 0 is the state the right item shows before the player answers.
        rightClothesSequence.setCurrentChildIndex(0);

        clickedShapes = new List<GameObject>();

        // Every tween with id CLOTHE is rewound and replayed. Each gets an OnComplete that enables
        // clicking, so clicks open as soon as the first of them finishes.
        foreach (Tween t in DOTween.TweensById("CLOTHE"))
        {
            t.Rewind(true);
            t.PlayForward();
            t.OnComplete(delegate ()
            {
                canClick = true;
            });
        } 

        asked++;

        // Clears the greyscale left on shapes that were penalized in the previous round.
        foreach(ClickableColorShape t in clickableColorShapes)
        {
            if(t.gameObject.GetComponent<_2dxFX_GrayScale>())
            {
                Destroy(t.gameObject.GetComponent<_2dxFX_GrayScale>());
            }
        }
    }

    private void OnClickableShapeClick(ClickableColorShape target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if(gameIsDead)
            {
                return;
            }

            // The +1 lines shapes up with colour children from index 1, because index 0 is never a
            // colour choice. For example, the third shape (array index 2) maps to child 2 + 1 = 3.
            // A target that is not in the array gives -1 + 1 = 0, which matches nothing.
            int clickedShapeIndex = System.Array.IndexOf(clickableColorShapes, target)+1;
            int correctIndex = -1;

            // Pairs red with green, orange with blue and yellow with violet, both ways, and takes
            // the complement's sibling index in the left sequence. Any other name leaves
            // correctIndex at -1, so no click can match. The shapes array must therefore follow
            // the same order as these colour children.
            switch (leftClothesSequence.CurrentChild.name)
            {
                case "red":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "green").FirstOrDefault().transform.GetSiblingIndex();
                    break;
                case "orange":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "blue").FirstOrDefault().transform.GetSiblingIndex();
                    break;
                case "yellow":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "violet").FirstOrDefault().transform.GetSiblingIndex();
                    break;
                case "green":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "red").FirstOrDefault().transform.GetSiblingIndex();
                    break;
                case "blue":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "orange").FirstOrDefault().transform.GetSiblingIndex();
                    break;
                case "violet":
                    correctIndex = leftClothesSequence.children.Where(temp => temp.name == "yellow").FirstOrDefault().transform.GetSiblingIndex();
                    break;
            }

            if (clickedShapeIndex == correctIndex)
            {
                canClick = false;

                // Gives the right item the same child index, which relies on both items ordering
                // their colour children alike.
                rightClothesSequence.setCurrentChildIndex(correctIndex);
                goodFXSoundClip.Play();

                // The stars' ParticleSystemDone drives the next round through OnEffectDone.
                Instantiate(starsFX, rightClothesSequence.transform.position, transform.rotation).ParticleSystemDone += OnEffectDone;
            }
            else
            {
                // Repeated clicks on a shape that was already wrong are ignored, costing neither a
                // life nor a sound.
                if (clickedShapes.Contains(target.gameObject))
                {
                    return;
                }
              
                if (lifeHud != null)
                {
                    // The game ends once the remaining lives drop to zero or below. Without a
                    // LifeHUD, mistakes are unlimited.
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(Result.BAD);
                        return;
                    }
                }

                badFXSoundClip.Play();
                clickedShapes.Add(target.gameObject);
                target.gameObject.AddComponent<_2dxFX_GrayScale>();
                // A greyed shape is dropped instantly to rest and its hover sorting order undone;
                // ENTER and EXIT then ignore it, so it stays down.
                target.transform.DOKill();
                target.transform.DOMoveY(target.def_Y, 0);
                target.GetComponent<SpriteRenderer>().sortingOrder++;
            }
        }

        // Hover handling runs regardless of canClick and gameIsDead. ENTER lowers sortingOrder by
        // one and EXIT raises it back, so the two must stay paired.
        if (type == MouseEventType.ENTER)
        {
            if(target.GetComponent<_2dxFX_GrayScale>())
            {
                return;
            }
            target.transform.DOKill();
            target.transform.DOMoveY(target.y, 0.25f);
            target.GetComponent<SpriteRenderer>().sortingOrder--;
        }

        if (type == MouseEventType.EXIT)
        {
            if (target.GetComponent<_2dxFX_GrayScale>())
            {
                return;
            }
            target.transform.DOKill();
            target.transform.DOMoveY(target.def_Y, 0.25f);
            target.GetComponent<SpriteRenderer>().sortingOrder++;
        }
    }

    /// <summary>
    /// Reverses the CLOTHE tweens and starts the next round 1.5 s later. Because Invoke calls the
    /// method by its string name, renaming DisplayClothes would silently stop the game.
    /// </summary>
    private void OnEffectDone(ParticleSystemEvent target)
    {
        foreach (Tween t in DOTween.TweensById("CLOTHE"))
        {
            t.PlayBackwards();
        }

        Invoke("DisplayClothes", 1.5f);
    }

  
}
