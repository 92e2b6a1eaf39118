/*
 * Runs a climbing choice game. Each round instantiates the two-option prefab one stepY higher, on
 * a random side, and moves the camera to it. One element shows the good branch and the other the
 * bad branch, each filled from its own randomizer. Clicks stay off until the camera's move-done
 * event. A correct press slides the wrong option aside and spawns the next round, while a wrong
 * press costs a life. The game is won after toAsk correct answers and lost when lives run out.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Linq;
using UnityEngine;

public class SequenceSpawner : MainGameScript {
  [Header("References")] public LifeHUD lifeHud;
  public AudioClip goodFXClip;
  public AudioClip badFXClip;
  public GameObject sequencePrefab;
  public float xOffset;
  [Header("Settings")]
  public float stepY = 12f;

  public int toAsk;
  public int asked;

  float currentY;

  Randomizer goodSequenceRandomizer;
  Randomizer badSequenceRandomizer;

  ObjectSequence goodSequence;
  ObjectSequence badSequence;

  ObjectSequence currentGood;
  ObjectSequence currentBad;

  GameObject spawnedSequence;
  GameObject oldSequence;

  bool canClick = false;

  SoundManager sManager;
  SoundClip goodFXSoundclip;
  SoundClip badFXSoundclip;

  GameObject lastTarget; 

  void Start() {
    SoundManager.reset();
    sManager = SoundManager.getInstance();
    goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
    badFXSoundclip = sManager.addSound(badFXClip, "SFX");

    // The prefab's children named good and bad, inactive ones included, supply the variant lists
    // for the two randomizers.
    goodSequence = sequencePrefab.GetComponentsInChildren<ObjectSequence>(true).Where(x => x.name == "good").FirstOrDefault();
    badSequence = sequencePrefab.GetComponentsInChildren<ObjectSequence>(true).Where(x => x.name == "bad").FirstOrDefault();

    goodSequenceRandomizer = new Randomizer(goodSequence.children, false);
    badSequenceRandomizer = new Randomizer(badSequence.children, false);

    SpawnForwardSequence();
  }

  void SpawnForwardSequence() {
    if (asked >= toAsk) {
      Debug.Log("END GAME!");
      die(Result.GOOD);
      return;
    }

    // This is either -xOffset or xOffset, so each new sequence appears on a random side.
    var directionModifier = Random.value < 0.5f ? xOffset * -1 : xOffset;

    spawnedSequence = Instantiate(sequencePrefab, new Vector3(directionModifier, currentY + stepY, 0),
                                  Quaternion.identity);
    CameraController.Instance.Move(spawnedSequence.transform.position);
    // The handler removes itself when the camera arrives, so each subscription is used once.
    CameraController.Instance.MoveDoneEvent += Instance_MoveDoneEvent;
    var elementSequences = spawnedSequence.GetComponentsInChildren<ElementSequence>();
    foreach (var element in elementSequences) {
      element.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += SequenceSpawner_MouseEvent;
    }

    // Integer Range excludes its upper bound, so this is 0 or 1.
    int goodTargetIndex = Random.Range(0, 2);

    // Child 0 of an element is its good branch and child 1 its bad branch; the click handler
    // treats CurrentChildIndex 0 as the correct answer.
    elementSequences[goodTargetIndex].setCurrentChildIndex(0);
    elementSequences.Where(x => x.gameObject != elementSequences[goodTargetIndex].gameObject).FirstOrDefault().setCurrentChildIndex(1);

    // Refilling an exhausted randomizer lets rounds continue past the number of variants.
    if (!goodSequenceRandomizer.randomRule.hasNumbersLeft()) {
      goodSequenceRandomizer.randomRule.Reset();
    }

    if (!badSequenceRandomizer.randomRule.hasNumbersLeft()) {
      badSequenceRandomizer.randomRule.Reset();
    }

    currentGood = elementSequences[goodTargetIndex].CurrentChild.GetComponent<ObjectSequence>();
    currentGood.setCurrentChildIndex(goodSequenceRandomizer.getRandom(false));

    currentBad = elementSequences.Where(x => x.gameObject != elementSequences[goodTargetIndex].gameObject)
                                  .FirstOrDefault().CurrentChild.GetComponent<ObjectSequence>();
    currentBad.setCurrentChildIndex(badSequenceRandomizer.getRandom(false));

    // Storing this y makes the next sequence spawn stepY above it. With stepY 12 and a start of 0,
    // rounds appear at 12, 24 and 36.
    currentY = spawnedSequence.transform.position.y;

    lastTarget = null;
  }

  private void SequenceSpawner_MouseEvent(ObjectSequence target, MouseEventType type) {
    if (type == MouseEventType.MouseDown) {
      if (canClick) {
        if (target.CurrentChildIndex == 0) {
          canClick = false;
          goodFXSoundclip.Play();
          Debug.Log("Good!");
          asked++;

          // The answered sequence is destroyed only after the camera reaches the next one, in
          // Instance_MoveDoneEvent.
          oldSequence = spawnedSequence;

          // The wrong option's parent slides 12 units away from the clicked option: to the right
          // if the clicked option is on its left, otherwise to the left.
          currentBad.transform.parent.transform
                    .DOMoveX(target.transform.position.x < currentBad.transform.parent.position.x ? currentBad.transform.parent.position.x + 12f : currentBad.transform.parent.position.x - 12f, .5f)
                    .SetDelay(0.1f)
                    .SetEase(Ease.OutExpo);
          // Spawning waits until the good option has centred itself; canClick then stays false
          // until the camera has moved.
          target.transform.DOLocalMoveX(0, .5f)
                .SetEase(Ease.OutExpo)
                .OnComplete(() => {
                  SpawnForwardSequence();
                });
        }
        else {
          // Pressing the same wrong option again costs nothing. lastTarget is set only after a
          // miss the player survives.
          if (lastTarget == target.gameObject) {
            return;
          }

          if (lifeHud != null) {
            if (lifeHud.decreaseLifes() <= 0) {
              Debug.Log("END GAME BAD!");
              die(Result.BAD);
              return;
            }
          }
          lastTarget = target.gameObject;
          badFXSoundclip.Play();
          Debug.Log("Bad!");
        }
      }
    }
  }

  /// <summary>
  /// Unsubscribing first keeps later camera moves from calling this again. The first round has no
  /// old sequence to destroy.
  /// </summary>
  private void Instance_MoveDoneEvent() {
    CameraController.Instance.MoveDoneEvent -= Instance_MoveDoneEvent;
    if (oldSequence != null) {
      Destroy(oldSequence.gameObject);
    }
    canClick = true; 
  }
}
