/*
 * Runs a counting round: some cars drive onto the track and stop, and the player picks the panel
 * whose child index equals requiredCars - 1, a value derived from how many cars were placed. After
 * a correct pick, the cars that were left off take colours from that panel and every car races
 * off. Init sets up a round, OnPanelClick judges clicks, DoProccess launches the race, and
 * waitEndRaceCoroutine polls the cars' raceFinished flags before counting the round and calling
 * Init again. The cars' colorIsSet flags, clickedCarSequence and requiredCars carry state from
 * Init through the click to DoProccess.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Detail;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car that tweens along X: Move brings it to startX and, when advance is set, on to endX,
/// raising raceFinished only at the end of that second leg.
/// </summary>
public class ElectricCar : ObjectSequence
{
    public Ease enterType = Ease.OutExpo;
    public Ease leaveType = Ease.InOutExpo;

    public float moveToStartDuration;
    public float moveToEndDuration;

    public float startX;
    public float endX;

    /// <summary>
    /// Cleared by every Move call and set only when an advancing move reaches endX, so a car moved
    /// without advance stays unfinished.
    /// </summary>
    public bool raceFinished { get; private set; }

    /// <summary>
    /// Marks that this car already shows a colour for the round; DoProccess colours only cars where
    /// it is false.
    /// </summary>
    public bool colorIsSet = false;

    private Vector3 startPosition;

    public void Awake()
    {
        // Captured once so ResetCar can return the car here every round.
        startPosition = transform.position;
    }

    public void Move(float delay = 0, bool advance = false)
    {
        // Rolled per call, so each car's leg to endX lasts between 2.5 and 3.5 seconds and the
        // cars finish at different times.
        moveToEndDuration = UnityEngine.Random.Range(2.5f,3.5f);
        raceFinished = false;
        transform.DOMoveX(startX, moveToStartDuration).SetEase(enterType).SetDelay(delay).OnComplete(() =>
        {
            if (advance)
            {
                // The same delay is applied again to this second leg, counted from the end of the
                // first tween.
                transform.DOMoveX(endX, moveToEndDuration).SetEase(leaveType).SetDelay(delay).OnComplete(() =>
                {
                    raceFinished = true;
                });
            }
        });
    }

    public void ResetCar()
    {
        transform.position = startPosition;
        // Cars stay hidden until Init or DoProccess activates them.
        gameObject.SetActive(false);
    }
}

public class ElectricCarRace : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFX;
    public ElectricCar[] electricCars;
    public ObjectSequence[] carPanels;

    private Randomizer carsOnTrackRandomnes;
    private Randomizer carColorRandomnes;

    [Header("Settings")]
    public int toAsk;

    [ReadOnly]
    public int asked = 0;

    [Space(10)]
    public bool UseRandomCars = false;

    private const int maxInactiveCars = 4;

    [ReadOnly]
    public int carsReady = -1;

    [ReadOnly]
    public int requiredCars = -1;

    public float moveDelayThreeshold = .05f;
    public float panelEnterDelayThreeshold = .05f;

    private List<GameObject> clickedPanels;
    private ObjectSequence goodClickedTarget;

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip goodFXSoundClip;
    private EduUtils.Sound.SoundClip badFXSoundClip;

    /// <summary>
    /// Colour indices read from the correct panel's car pictures, consumed in order by DoProccess.
    /// </summary>
    public List<int> clickedCarSequence;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        carsOnTrackRandomnes = new Randomizer(1, electricCars.Length - 1, true);
        // Built from the first car's children, so every car is expected to have the same colour
        // children in the same order.
        carColorRandomnes = new Randomizer(electricCars[0].children, enableBlock: true);

        Init();
    }

    private void Init()
    {
        // Number of cars that drive in at the start of the round.
        carsReady = carsOnTrackRandomnes.getRandom();

        // Shuffled so different cars take the first carsReady slots each round.
        ArrayUtils.randomize(ref electricCars);

        if (!UseRandomCars)
        {
            // One draw per round; the coloured cars and panel pictures below read getLastBlock
            // with no further draw in between.
            carColorRandomnes.getRandom();
        }

        foreach (var car in electricCars)
        {
            // Every car is hidden and returned to its start before the chosen ones are shown.
            car.ResetCar();
        }

        for (int i = 0; i < carsReady; i++)
        {
            if (!UseRandomCars)
            {
                electricCars[i].setCurrentChildIndex(carColorRandomnes.randomRule.getLastBlock());
            }
            else
            {
                electricCars[i].setRandomCurrentChildIndex();
            }

           
            electricCars[i].colorIsSet = true;
            electricCars[i].gameObject.SetActive(true);
            // No advance: these cars stop at startX, staggered by i times moveDelayThreeshold.
            electricCars[i].Move(i * moveDelayThreeshold);
        }

        // With carsReady 2, requiredCars is (4 - 2) + 1 = 3, so the answer panel shows child index
        // 2.
        requiredCars = (maxInactiveCars - carsReady) + 1;

        // The int Random.Range excludes its upper bound, so any panel, the last too, can hold the answer.
        int indexOfFilled = UnityEngine.Random.Range(0, carPanels.Length);
        carPanels[indexOfFilled].setCurrentChildIndex(requiredCars - 1);

        Randomizer carRandomnes = new Randomizer(carPanels[0].children);
        // The answer index is registered as a block on this fresh randomizer before the other
        // panels draw from it.
        carRandomnes.randomRule.addBlock(requiredCars - 1);

        for (int i = 0; i < carPanels.Length; i++)
        {
            if (i != indexOfFilled)
            {
                carPanels[i].setCurrentChildIndex(carRandomnes.getRandom());
            }

            // The car pictures inside each panel take the round's colour, and the clicked panel
            // later hands these indices to the cars.
            foreach (var seq in carPanels[i].CurrentChild.GetComponentsInChildren<ObjectSequence>())
            {
                if (!UseRandomCars)
                {
                    seq.setCurrentChildIndex(carColorRandomnes.randomRule.getLastBlock());
                }
                else
                {
                    seq.setRandomCurrentChildIndex();
                }
            }

            // GetOrAddComponent keeps the component from being duplicated on repeat rounds, and
            // the handler is taken off first so it is subscribed once however many rounds run.
            carPanels[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= OnPanelClick;
            carPanels[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += OnPanelClick;

            foreach (var rend in carPanels[i].CurrentChild.GetComponentsInChildren<SpriteRenderer>())
            {
                // Alpha is set to 0 first so each panel fades in from invisible over half a
                // second.
                var col = rend.color;
                col.a = 0;
                rend.color = col;

                rend.DOFade(1f, 0.5f);
            }
        }

        // Fresh per round, so wrong clicks and collected colours from the previous round do not
        // carry over.
        clickedPanels = new List<GameObject>();
        clickedCarSequence = new List<int>();
        goodClickedTarget = null;
    }

    private void OnPanelClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // Once the right panel is found, further clicks are ignored until Init clears this.
            if (goodClickedTarget != null)
            {
                return;
            }

            if (target.CurrentChildIndex == requiredCars - 1)
            {
                goodFXSoundClip.Play();
                Instantiate(starsFX, target.transform.position, Quaternion.identity);

               
                // The child sequences are read in hierarchy order, and DoProccess hands these
                // values to uncoloured cars in that same order.
                foreach (var sequence in target.CurrentChild.GetComponentsInChildren<ObjectSequence>())
                {
                    clickedCarSequence.Add(sequence.CurrentChildIndex);
                }

                foreach(int nextSeq in clickedCarSequence)
                {
                    Debug.Log(nextSeq);
                }

                goodClickedTarget = target;

                foreach (var rend in target.CurrentChild.GetComponentsInChildren<SpriteRenderer>())
                {
                    rend.DOFade(0f, 0.5f);
                }

                DoProccess();
            }
            else
            {
                // A repeat click on the same wrong panel costs no second life.
                if (clickedPanels.Contains(target.gameObject))
                {
                    return;
                }

                if (lifeHud != null)
                {
                    // On the last life the game ends before the bad sound plays or the panel is
                    // recorded.
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(Result.BAD);
                        return;
                    }
                }
                badFXSoundClip.Play();
                clickedPanels.Add(target.gameObject);
            }
        }
    }

    private void DoProccess()
    {
        int sequenceCounter = 0;
        for (int i = 0; i < electricCars.Length; i++)
        {
            // Only cars left off the track this round take a colour, each consuming the next
            // clickedCarSequence entry, so the list needs at least as many entries as there are
            // such cars.
            if (!electricCars[i].colorIsSet)
            {
                electricCars[i].colorIsSet = true;
                electricCars[i].setCurrentChildIndex(clickedCarSequence[sequenceCounter]);
                sequenceCounter++;
            }

            electricCars[i].gameObject.SetActive(true);
            // Cars already at startX tween to the same X and then leave, so every car runs both
            // legs and has raceFinished reset by this call.
            electricCars[i].Move(0, true);
        }

        foreach (ObjectSequence panel in carPanels)
        {
            foreach (var rend in panel.CurrentChild.GetComponentsInChildren<SpriteRenderer>())
            {
                rend.DOFade(0f, 0.5f);
            }
        }

        StartCoroutine(waitEndRaceCoroutine());
    }

    private IEnumerator waitEndRaceCoroutine()
    {
        // Checked once per frame until every car has set raceFinished.
        while (!CarsReady())
        {
            yield return new WaitForEndOfFrame();
        }

        asked += 1;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(Result.GOOD);
            yield break;
        }

        // Cleared so the next round's DoProccess only recolours the cars Init leaves off the
        // track.
        for (int i = 0; i < electricCars.Length; i++)
        {
            electricCars[i].colorIsSet = false;
        }

        Init();
    }

    /// <summary>
    /// True only when every car's raceFinished is set; an empty array gives true.
    /// </summary>
    private bool CarsReady()
    {
        foreach (var car in electricCars)
        {
            if (!car.raceFinished)
            {
                return false;
            }
        }
        return true;
    }
}
