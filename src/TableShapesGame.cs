/*
 * Runs a listen-and-pick round game: each round a spoken color and form are chosen, shapes are
 * spread over the table points, and the player must click every shape that matches both. Start
 * registers sounds and spawns the first round. SpawnShapes builds and places the pieces,
 * playSequence speaks the question, and Shape_OnShapeClickEvent scores clicks. Update watches for
 * the last good shape to go, then CheckForRemainingShapes clears the table and either spawns the
 * next round or ends the game. roundLocked and isPlaying gate clicks and replays across these
 * steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class TableShapesGame : MainGameScript {
    [Header("REFERENCES")]
    public LifeHUD lifeHud;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip[] clips;
    public ParticleSystemCleaner destroyFX;
    public ShapeSequence shapeSequencePrefab;
    public ShapesSoundComposition soundComposition;

    [Header("SETTINGS")]
    public int minGood = 5;
    public int maxGood = 10;
    public int rounds = 1;

    /// <summary>
    /// Highest index that gets the asked color with a different form; pieces from goodCount up to
    /// and including this index are these near misses.
    /// </summary>
    [Range(5, 10)]
    public int similarShapesCount = 5;

    public Transform[] tablePoints;

    public GameObject relistenButton;

    [ReadOnly]
    public int shapesOnTable;

    [ReadOnly]
    public int roundsDone;

    List<ShapeSequence> spawnedShapes;
    bool roundLocked, isPlaying;

    SoundManager sManager;
    SoundClip goodFXSoundClip, badFXSoundClip;
    string[] askedSequence;

    public void Start() {
        // Resets the shared SoundManager before registering, so playSequence finds this game's
        // clips on the VOICE layer by name.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        sManager.addSounds(clips, "VOICE");
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");
        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        SpawnShapes();
    }

    void DoRelisten(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click) {
            // A replay is refused while the round is being cleared or the question is still
            // playing, so two voice sequences never overlap.
            if (roundLocked || isPlaying) {
                return;
            }

            StartCoroutine(playSequence(askedSequence));
        }
    }

    List<GameObject> clickedShapes;

    void SpawnShapes() {
        // One piece per table point; the placement loop below indexes spawnedShapes by table
        // point, so the counts must match.
        shapesOnTable = tablePoints.Length;

        Randomizer r = new Randomizer(shapeSequencePrefab.children);

        askedSequence = soundComposition.MakeSequence();
        var questionSequence = askedSequence[0] + " " + askedSequence[1];

        // Integer Random.Range excludes the max, so the defaults give 5 to 9 correct pieces.
        var goodCount = Random.Range(minGood, maxGood);

        // Blocks the asked color so distractors drawn from r never use it.
        r.randomRule.addBlock(int.Parse(askedSequence[2]));

        spawnedShapes = new List<ShapeSequence>();

        Randomizer similarShapes = null;
        int lastRandomSimilarShape = -1;

        for (int i = 0; i < shapesOnTable; i++) {
            ShapeSequence shape = Instantiate(shapeSequencePrefab);
            if (similarShapes == null) {
                // Pool of form indices within one color variant, sized once from the first
                // instance's child count.
                similarShapes = new Randomizer(0, shape.CurrentChild.transform.childCount - 1);
            }

            // Example: with goodCount 7 and similarShapesCount 5, pieces 0 to 6 are correct and
            // the near-miss branch never runs; with goodCount 5, only piece 5 is a near miss.
            if (i < goodCount) {
                //Get Answer
                //Set color
                shape.setCurrentChildIndex(int.Parse(askedSequence[2]));
                shape.SetShape(int.Parse(askedSequence[3]), true);
                if (lastRandomSimilarShape == -1) {
                    lastRandomSimilarShape = int.Parse(askedSequence[3]);
                }

                // Keeps the asked form blocked in the near-miss pool so a near miss never shows
                // the correct form.
                similarShapes.randomRule.addBlock(lastRandomSimilarShape);
            }
            else if (i >= goodCount && i <= similarShapesCount) {
                // After a refill the asked form is blocked again; otherwise a near miss could
                // match the answer exactly.
                if (!similarShapes.randomRule.hasNumbersLeft()){
                    //Same sequence but ONLY the passed shape as block
                    similarShapes.randomRule.Reset();
                    similarShapes.randomRule.addBlock(lastRandomSimilarShape);
                }

                shape.setCurrentChildIndex(int.Parse(askedSequence[2])); //color the same so children are the same
                shape.SetShape(similarShapes.getRandom() /*pass the sequence again for shape children*/);
            }
            else {
                // Same refill pattern for distractors, blocking the asked color again.
                if (!r.randomRule.hasNumbersLeft()) {
                    r.randomRule.Reset();
                    r.randomRule.addBlock(int.Parse(askedSequence[2]));
                }

                shape.setCurrentChildIndex(r.getRandom());
                shape.SetShape();
            }

            spawnedShapes.Add(shape);

            shape.OnShapeClickEvent += Shape_OnShapeClickEvent;
        }

        // Shuffling both the points and the piece list scatters the correct pieces over random
        // slots.
        ArrayUtils.randomize(ref tablePoints);
        ArrayUtils.randomizeList(ref spawnedShapes);

        for (int i = 0; i < tablePoints.Length; i++) {
            // Each piece starts at y -8 below its slot, and storing that point as startPosition
            // makes MoveBack send it back there. A 0.05 s delay per index staggers the arrivals.
            spawnedShapes[i].startPosition = new Vector3(tablePoints[i].position.x, -8);
            spawnedShapes[i].transform.position = new Vector3(tablePoints[i].position.x, -8);
            spawnedShapes[i].transform
                .DOMove(tablePoints[i].position, 0.5f).SetEase(Ease.OutExpo).SetDelay(i * 0.05f);
        }

        // Reopens clicks and lets Update watch for the end of this round again.
        roundLocked = false;

        Debug.Log("Asking: " + questionSequence);
        clickedShapes = new List<GameObject>();
        StartCoroutine(playSequence(askedSequence));
    }

    IEnumerator playSequence(string[] sequence) {
        isPlaying = true;
        // Both phrases are looked up by name on the VOICE layer, so each must match a registered
        // clip name.
        float firstSequenceLenght = sManager.getLayerByName("VOICE").getSoundByName(sequence[0]).Clip.length;
        float secondSequenceLenght = sManager.getLayerByName("VOICE").getSoundByName(sequence[1]).Clip.length;

        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(sequence[0]));
        // Waiting each clip's length makes the form play only after the color ends; isPlaying is
        // cleared after both.
        yield return new WaitForSeconds(firstSequenceLenght);
        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(sequence[1]));
        yield return new WaitForSeconds(secondSequenceLenght);
        isPlaying = false;
    }

    void Update() {
        // Fires once per round: roundLocked is set before the coroutine starts, so later frames
        // skip this until SpawnShapes unlocks it. Destroyed pieces compare equal to null and are
        // skipped.
        if (!roundLocked && !hasGoodShapes()) {
            roundLocked = true;
            StartCoroutine(CheckForRemainingShapes());
        }
    }

    IEnumerator CheckForRemainingShapes() {
        yield return new WaitForSeconds(0.5f);
        foreach (var shape in spawnedShapes) {
            if (shape != null) {
                shape.MoveBack();
            }
        }

        bool hasActivedShapes = true;
        while (hasActivedShapes) {
            // Polls every frame until no ShapeSequence is left in the scene, which includes
            // correct pieces waiting out their destroy delay and pieces still running MoveBack.
            hasActivedShapes = FindObjectsOfType<ShapeSequence>().Length != 0;
            yield return new WaitForEndOfFrame();
        }

        // The count goes up before the check, so rounds = 1 plays one round.
        roundsDone++;
        if (roundsDone >= rounds) {
            Debug.Log("Game done!");
            die(Result.GOOD);
            yield break;
        }

        yield return new WaitForSeconds(0.5f);
        SpawnShapes();
    }

    private void Shape_OnShapeClickEvent(ShapeSequence target) {
        // Clicks are ignored while a round is being cleared or after the game has ended.
        if (roundLocked || gameIsDead) {
            return;
        }

        if (target.isGoodShape) {
            goodFXSoundClip.Play();
            Instantiate(destroyFX, target.transform.position, Quaternion.identity);
            target.OnGood();
            // Taking it out of the list stops hasGoodShapes from counting it before it is
            // destroyed.
            spawnedShapes.Remove(target);
        }
        else {
            // clickedShapes is rebuilt each round, so a wrong piece costs at most one life per
            // round.
            if (clickedShapes.Contains(target.gameObject)) {
                return;
            }

            clickedShapes.Add(target.gameObject);
            // Without a LifeHUD, wrong clicks cost nothing and only give feedback. At zero lives
            // the coroutines are stopped, so no replay or round clearing goes on after die.
            if (lifeHud != null && lifeHud.decreaseLifes() <= 0) {
                Debug.Log("END GAME BAD!");
                StopAllCoroutines();
                die(Result.BAD);
                return;
            }

            badFXSoundClip.Play();
            target.OnBad();
        }
    }

    bool hasGoodShapes() {
        foreach (var shape in spawnedShapes) {
            if (shape != null && shape.isGoodShape) {
                return true;
            }
        }


        return false;
    }
}
