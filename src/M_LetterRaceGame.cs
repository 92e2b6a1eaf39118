/*
 * Spawns letter cars on free tracks at a fixed rate, and the player must click cars carrying the
 * letter M. A right click drains the car's bar, then the car speeds up to endX and destroys
 * itself; a wrong click costs a life and removes the car. M_LetterRaceGame keeps at least one M
 * car on the scene, counts good clicks and ends the game once enough are made and no M car
 * remains. Track.assignedCar links a track to its car until that car is destroyed.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Detail;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class RaceCar : ObjectSequence
{
    [Header("Settings")]
    public Ease moveType = Ease.OutExpo;
    public float endX;
    public float speed;
    public float maxSpeed;
    public float growthRate;
    public float fillSpeed;

    /// <summary>
    /// While true, Update leaves the car in place.
    /// </summary>
    public bool stopCar;

    public ScalingBar forceBar
    {
        get
        {
            return CurrentChild.GetComponentInChildren<ScalingBar>();
        }
    }

    private bool onceClicked = false;

    /// <summary>
    /// Until Accelerate runs, the car moves at its inspector speed with no growth.
    /// </summary>
    private bool accelerate;

    public event UnityAction<bool, RaceCar> OnCarClickEvent;

    private const string askedLetter = "M";

    private string letter;
    public string Letter
    {
        get
        {
            return letter;
        }
        set
        {
            letter = value;
        }
    }

    public ObjectSequence LetterSequence
    {
        get
        {
            return CurrentChild.GetComponentInChildren<ObjectSequence>();
        }
    }

    /// <summary>
    /// Attaches to the current child, so the child index must be chosen first, as SpawnCars does.
    /// </summary>
    public void AddEvents()
    {
        CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnCarClick;
    }

    public void SetBatteryLevel()
    {
        forceBar.precentage = Random.Range(10f, 90f);
    }

    public void FillBattery()
    {
        stopCar = true;
        // The car halts while the bar tweens to 0 over fillSpeed seconds, then Accelerate restarts
        // it from speed 0.
        DOTween.To(() => forceBar.precentage, x => forceBar.precentage = x, 0, fillSpeed).OnComplete(Accelerate);
    }

    public void Accelerate()
    {
        accelerate = true;
        stopCar = false;
        speed = 0f;
    }

    public void Update()
    {
        if (Application.isPlaying)
        {
            if (stopCar) return;

            if (accelerate && speed < maxSpeed)
            {
                // Growth stops once speed reaches maxSpeed, so it can pass maxSpeed by at most one
                // frame's growth.
                speed += growthRate * Time.deltaTime;
            }
            float distanceOfFrame = speed * Time.deltaTime;
            // MoveTowards does not overshoot endX, so the car lands exactly on it and the check
            // below is met.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(endX, transform.position.y), distanceOfFrame);
            if (transform.position.x >= endX)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnCarClick(GameObject target, MouseEventType type)
    {
        // Only the first press on a car counts, right or wrong.
        if (type == MouseEventType.MouseDown && !onceClicked)
        {
            onceClicked = true;
            if (Letter == askedLetter)
            {
                if (OnCarClickEvent != null)
                {
                    OnCarClickEvent(true, this);
                }
                FillBattery();
            }
            else
            {
                if (OnCarClickEvent != null)
                {
                    OnCarClickEvent(false, this);
                }
            }
        }
    }
}

public class Track : MonoBehaviour
{
    /// <summary>
    /// Set by SpawnCars; once the car is destroyed, Unity's null comparison makes it read as null
    /// and the track counts as free again.
    /// </summary>
    public RaceCar assignedCar;

    private Vector3 trackPosition;
    public Vector3 TrackPosition
    {
        get
        {
            return trackPosition;
        }
    }

    public void Awake()
    {
        trackPosition = transform.position;
    }
}

public class M_LetterRaceGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner goodFX;
    public ParticleSystemCleaner badFX;
    public RaceCar carPrefab;
    public Track[] tracks;

    private Randomizer letterRandomnes;

    [Header("Settings")]
    public int toAsk;

    public float spawnX;
    public float spawnRate;
    public float time;
    [ReadOnly]
    public int goodClicks = 0;

    /// <summary>
    /// Child index paired with the M letter text when a car is forced to carry it.
    /// </summary>
    private const int goodLetterIndex = 5;

    private bool HasValidCar
    {
        get
        {
            // Scans every RaceCar on the scene, the car just spawned included.
            RaceCar[] cars = FindObjectsOfType<RaceCar>();
            foreach (var car in cars)
            {
                if (car.Letter == "M")
                    return true;
            }
            return false;
        }
    }

    private Track FreeTrack
    {
        get
        {
            // Shuffled on each access, so the free track returned is picked at random; null when
            // every track has a car.
            ArrayUtils.randomize(ref tracks);
            foreach (var track in tracks)
            {
                if (track.assignedCar == null)
                {
                    return track;
                }
            }
            return null;
        }
    }

    private SoundManager sManager;

    private SoundClip goodFXSoundClip;

    private SoundClip badFXSoundClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        letterRandomnes = new Randomizer(carPrefab.children[0].GetComponentInChildren<ObjectSequence>().children);

        // First spawn after time seconds, then one every spawnRate seconds.
        InvokeRepeating("SpawnCars", time, spawnRate);
    }

    public void Update()
    {
        if (gameIsDead) return;

        // The game waits for the last M car to leave or be removed before ending.
        if (goodClicks >= toAsk && HasValidCar == false)
        {
            CancelInvoke("SpawnCars");
            Debug.Log("END GAME GOOD!");
            die(Result.GOOD);
        }
    }

    public void SpawnCars()
    {
        Vector3 spawnPoint = Vector3.zero;

        Track track = null;

        // Both accesses shuffle, but no track changes between them, so the second also returns a
        // free track.
        if (FreeTrack == null)
        {
            return;
        }

        track = FreeTrack;

        spawnPoint = track.TrackPosition;

        RaceCar car = Instantiate(carPrefab, spawnPoint, transform.rotation);
        car.setRandomCurrentChildIndex();
        car.AddEvents();
        car.OnCarClickEvent += Car_OnCarClickEvent;
        car.LetterSequence.setCurrentChildIndex(letterRandomnes.getRandom(resetRequired: true));
        car.Letter = car.LetterSequence.CurrentChild.name;
        // The new car is already counted, so this only forces M when neither it nor any other car
        // carries it.
        if (!HasValidCar)
        {
            car.LetterSequence.setCurrentChildIndex(goodLetterIndex);
            car.Letter = "M";
        }
        car.SetBatteryLevel();
        track.assignedCar = car;
    }

    private void Car_OnCarClickEvent(bool good, RaceCar car)
    {
        if (!good)
        {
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
            Instantiate(badFX, car.transform.position, transform.rotation);
            // Destroying the car frees its track for a later spawn.
            Destroy(car.gameObject);
        }
        else
        {
            goodFXSoundClip.Play();
            // The car stays; RaceCar drains its bar and drives it off.
            goodClicks++;
            Instantiate(goodFX, car.transform.position, transform.rotation);
        }
    }
}
