/*
 * Runs one round of a counting puzzle: a box slides to the centre carrying a random number of
 * visible apples, and the player adds or removes apples until the visible count matches the number
 * on the box. That number is the name of countNumberSequence's current child, parsed as an int.
 * Start wires the apple click handlers and calls Ask, and Ask lays out the round and calls
 * MoveBox. When the tween completes it either enables clicks and raises OnBoxCentered, or, after a
 * reset move off screen, hides every apple and calls Ask again.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using MouseEvent = EduUtils.Events.MouseEventType;

public class AppleBoxController : MonoBehaviour
{
    [Header("References")] 
    public GameObject[] apples;
    public ObjectSequence countNumberSequence;

    [Space(10)]
    [Header("Settings")]
    public float moveDuration;
    public Ease easeType = Ease.Linear;
    public bool canClick;

    Randomizer appleCountRandomizer;
    Randomizer numberRandom;

    Vector3 defaultPosition;

    public event UnityAction OnBoxCentered;
    public event UnityAction OnAppleClickEvent;

    /// <summary>
    /// Every child of countNumberSequence must be named with digits, or int.Parse throws; the
    /// setter ignores assignments.
    /// </summary>
    public int appleCount { get { return int.Parse(countNumberSequence.CurrentChild.name);   } private set { }  }

    public int currentCount
    {
        // Counts the apples whose own active flag is set, which is the player's current answer.
        get { return apples.Count(x=>x.activeSelf); }
    }

    public void Start()
    {
        
        defaultPosition = transform.position;

        appleCountRandomizer = new Randomizer(1, apples.Length - 1);

        foreach (GameObject apple in apples)
            apple.AddComponent<MouseEventSystem>().MouseEvent += OnAppleClick;

        numberRandom = new Randomizer(0, 2);
        Ask();

    }

    public void AppendApple()
    {
        // Shows the first hidden apple in the current shuffled array order; when every apple is
        // already shown, nothing changes.
        GameObject hiddenApple = apples.Where(x => !x.activeSelf).FirstOrDefault();
        if (hiddenApple != null)
            hiddenApple.gameObject.SetActive(true);
    }

    public bool isGoodMatch()
    {
        return currentCount == int.Parse(countNumberSequence.CurrentChild.name);
    }

    public void MoveBox(Vector3 position,bool reset = false)
    {
        // A reset move ignores the given position and goes to x = 14 at the current height; its
        // completion starts the next round instead of enabling clicks.
        if(reset)
            position = new Vector3(14, transform.position.y, 0);
 
        transform.DOMove(position, moveDuration, false).SetEase(easeType).OnComplete(() =>
        {
            ProccessTweenDone(reset);
        });

    }

    void OnAppleClick(GameObject target, MouseEvent type)
    {
        if (type == MouseEvent.CLICK)
            if (canClick)
            {
                // Clicking a shown apple hides it, which lowers currentCount by one; clicks are
                // ignored until the box has been centred and canClick is set.
                target.SetActive(false);
                OnAppleClickEvent?.Invoke();
            }
    }

    void Ask()
    {
        //Get Random number
        if (!numberRandom.randomRule.hasNumbersLeft())
            numberRandom.randomRule.Reset();

        // The number randomizer is refilled above once it runs out, so a new box number can always
        // be drawn here.
        countNumberSequence.setCurrentChildIndex(numberRandom.getRandom(false));
        int askedNumber = int.Parse(countNumberSequence.CurrentChild.name);
        int applesOnTable;

        // Draws a starting count until it differs from the asked number, so a round never opens
        // already solved; the int overload of Random.Range excludes its maximum, so with 10 apples
        // the count lies between 1 and 8.
        do
        {
            applesOnTable = UnityEngine.Random.Range(1, apples.Length - 1);
        } while (applesOnTable == askedNumber);

        Debug.Log(applesOnTable);
        Debug.Log("Numar pe cutie:" + askedNumber);

        // Shuffling means the first applesOnTable entries, the ones shown, are a random subset of
        // the apples.
        ArrayUtils.randomize<GameObject>(ref apples);

        for (int i = 0; i < applesOnTable; i++)
            apples[i].SetActive(true);

        // Snaps back to the recorded start position before sliding to x = 0, so each round enters
        // from the same place.
        transform.position = defaultPosition;

        MoveBox(new Vector3(0, transform.position.y));
    }

    void SetAppleBoxCount()
    {

        // Alternative round setup: it shows a drawn number of apples, then draws a child index for
        // the box, using every child when fewer than three apples are shown and skipping index 0
        // otherwise, and keeps drawing while the drawn index equals the number named by that
        // child.
        ArrayUtils.randomize<GameObject>(ref apples);

        appleCountRandomizer.getRandom(false);
        for (int i = 0; i < appleCountRandomizer.randomRule.getLastBlock(); i++)
            apples[i].SetActive(true);

        Randomizer numberRandom;
        if (appleCountRandomizer.randomRule.getLastBlock() < 3)
        {
             numberRandom = new Randomizer(countNumberSequence.children);
        }
        else
        {
             numberRandom = new Randomizer(1,countNumberSequence.children.Length -1);
        }


        do
        {
            numberRandom.getRandom();
            countNumberSequence.setCurrentChildIndex(numberRandom.randomRule.getLastBlock());
        } while (numberRandom.randomRule.getLastBlock() == int.Parse(countNumberSequence.CurrentChild.name));

         countNumberSequence.setCurrentChildIndex(numberRandom.randomRule.getLastBlock());

        transform.position = defaultPosition;

        MoveBox(new Vector3(0, transform.position.y));
    }

    void ProccessTweenDone(bool reset)
    {

        if (reset)
        {

            // Hiding all apples first is needed because Ask only activates apples and never hides
            // any.
            foreach(GameObject obj in apples)
                obj.SetActive(false);

            Ask();
        }
        else
        {
            canClick = true;
            OnBoxCentered?.Invoke();
        }
    }

    public int getActivedAppleCount()
    {
        return apples.Where(x => x.gameObject.activeSelf).Count();
    }
}
