/*
 * Runs a listen-and-pick game over several ClickableStuffSequence slots. Each round picks an item
 * index and makes every slot show that item. One random slot gets the correct variant, the rest
 * get wrong variants, and the voice clip named after the item plays. A wrong pick grays out that
 * slot and costs a life. A right pick blocks all slots and shows confetti; when the particles
 * finish, ResetStuff shuffles the slots and moves them out, and the first slot's ready event
 * starts the next Ask. Items come in pairs from one group, and the game ends after toAsk rounds or
 * when lives run out.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Linq;
using UnityEngine;

public class StuffManager : EduUtils.Interface.MainGameScript {
  [Header("General references")] public LifeHUD lifeHud;
  public ParticleSystemCleaner confettiFX;
  public ClickableStuffSequence[] clickableStuffs;
  public GameObject listenButton;

  [Header("Audio references")] public AudioClip[] stuffClips;
  public AudioClip goodClickFXClip;
  public AudioClip badClickFXClip;

  [Header("Settings")] public int toAsk;
  [ReadOnly] public int asked;

  Randomizer stuffSequenceRandomizer;

  SoundManager sManager;
  SoundClip goodFXSoundclip;
  SoundClip badFXSoundclip;

  [SerializeField] int[] currentGroupsIndexes;
  int groupIndex;

  bool canClick = true;

  public void Start() {
    SoundManager.reset();
    sManager = SoundManager.getInstance();
    goodFXSoundclip = sManager.addSound(goodClickFXClip, "SFX");
    badFXSoundclip = sManager.addSound(badClickFXClip, "SFX");
    sManager.addSounds(stuffClips, "VOICE");

    // The first slot's children define the item list, and the other slots are indexed the same
    // way.
    stuffSequenceRandomizer = new Randomizer(clickableStuffs[0].children, false);

    listenButton.AddComponent<MouseEventSystem>().MouseEvent += OnListenButtonClick;

    foreach (var c in clickableStuffs) {
      c.OnStuffClickEvent += HandleStuffClickResult;
    }

    // Only the first slot's ready event starts a round, so a round is not asked once per slot.
    clickableStuffs[0].StuffSequenceReadyEvent += Ask;

    currentGroupsIndexes = getGroups();

    Ask();
  }

  void OnListenButtonClick(GameObject target, MouseEventType type) {
    if (type == MouseEventType.MouseDown) {
      if (canClick) {
        // Replays the current item's voice clip, found by the name of the first slot's current
        // child, unless it is already playing.
        if (!sManager.IsPlaying(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(clickableStuffs[0].CurrentChild.name))) {
          sManager.Play(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(clickableStuffs[0].CurrentChild.name));
        }
      }
    }
  }

  void HandleStuffClickResult(bool goodStuff, ClickableStuffSequence stuff) {
    if (!goodStuff) {
      stuff.AddGrayScale();
    }
    else {
      BlockStuffEvents();
    }

    canClick = !goodStuff;

    sManager.Play(goodStuff ? goodFXSoundclip : badFXSoundclip);

    if (goodStuff) {
      canClick = false;
      Instantiate(confettiFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += ResetStuff;
    }
    else {
      if (lifeHud != null) {
        if (lifeHud.decreaseLifes() <= 0) {
          Debug.Log("END GAME BAD!");
          die(Result.BAD);
        }
      }
    }
  }

  /// <summary>
  /// Draws an item and pairs it with a neighbour from the same group: the partner is value - 1 if
  /// the previous item's groupIndex matches, else value + 1. With groups 0,0,1,1, drawing 3 gives
  /// {3, 2} and drawing 2 gives {2, 3}. Both items are then blocked in the randomizer.
  /// </summary>
  int[] getGroups() {
    var groups = clickableStuffs[0].GetComponentsInChildren<ElementsGroup>(true);
    int value = stuffSequenceRandomizer.getRandom(false);
    int[] result = new int[2];
    result[0] = value;
    if (value > 0) {
      if (groups[value - 1].groupIndex == groups[value].groupIndex) {
        result[1] = value - 1;
      }
      else {
        result[1] = value + 1;
      }
    }
    else {
      result[1] = value + 1;
    }
    stuffSequenceRandomizer.randomRule.addBlock(result[0]);
    stuffSequenceRandomizer.randomRule.addBlock(result[1]);
    return result;
  }

  void BlockStuffEvents() {
    foreach (var s in clickableStuffs) {
      s.canClick = false;
    }
  }

  public void ResetStuff(ParticleSystemEvent target) {
    asked++;
    groupIndex++;
    // Shuffling changes which slot sits at each array position, and that order sets the MoveIn
    // order in AskRoutine.
    ArrayUtils.randomize(ref clickableStuffs);
    foreach (var s in clickableStuffs) {
      // Each slot leaves after its own random delay of 0.1 to 0.25 seconds.
      s.MoveOut(UnityEngine.Random.Range(0.1f, 0.25f));
    }
  }

  void Ask() {
    StartCoroutine(AskRoutine());
  }

  System.Collections.IEnumerator AskRoutine() {
    if (asked >= toAsk) {
      Debug.Log("END GAME GOOD!");
      die(Result.GOOD);
      yield break;
    }

    // Once both items of the current pair have been asked, a new pair is drawn.
    if (groupIndex >= currentGroupsIndexes.Length) {
      currentGroupsIndexes = getGroups();
      groupIndex = 0;
    }

    int index = currentGroupsIndexes[groupIndex];

    // The integer Range excludes its upper bound, so with 4 sequences the correct item lands in
    // any of the slots 0 to 3.
    int randomPlace = UnityEngine.Random.Range(0, clickableStuffs.Length);
    var cCounter = 0;
    var askedString = "";
    Randomizer randomizer = null;

    foreach (var c in clickableStuffs) {
      c.setCurrentChildIndex(index);
      var element = c.CurrentChild.GetComponent<ObjectSequence>();

      if (cCounter == randomPlace) {
        element.setCurrentChildIndex(0);
        element.CurrentChild.GetComponent<ObjectSequence>().setRandomCurrentChildIndex();
        askedString = element.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
      }
      else {
        element.setCurrentChildIndex(1);
        // One randomizer, built from the first wrong slot's variants, serves every wrong slot in
        // the round.
        if (randomizer == null) {
          randomizer = new Randomizer(element.CurrentChild.GetComponent<ObjectSequence>().children, false);
        }
        element.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(randomizer.getRandom(false));
      }
      cCounter++;
      // Slots enter one after another, 0.01 seconds apart.
      c.MoveIn(cCounter * 0.01f);
    }
    Debug.Log("Asking for: " + GetCorrectAskedString(askedString));


    // Every slot now shows the same item, so the first slot's child name selects the voice clip.
    sManager.Play(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(clickableStuffs[0].CurrentChild.name));

    canClick = true;
  }

  /// <summary>
  /// Returns the first slot whose current sequence is not on child 0, or null when every slot is.
  /// </summary>
  ClickableStuffSequence getBadStuff() {
    return clickableStuffs.Where(stuff => stuff.CurrentStuffSequence.CurrentChildIndex != 0).FirstOrDefault();
  }

  /// <summary>
  /// Each loop pass replaces names, so the result is the text before '(' in the last underscore
  /// piece; for example, 'Apple_red(1)' gives 'red'.
  /// </summary>
  string GetCorrectAskedString(string askedName) {
    var askedSplit = askedName.Split('_');
    string[] names = new string[askedSplit.Length];
    foreach (var name in askedSplit) {
      names = name.Split('(');
    }
    return names[0];
  }
}
