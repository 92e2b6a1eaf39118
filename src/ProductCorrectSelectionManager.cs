/*
 * Runs a round game in which a falling product must land over the bowl whose position in
 * clickableBowls matches the product's current child index. Start registers the sounds, hooks a
 * listener onto each bowl and spawns the first product. A press on any bowl makes the product
 * jump, and the product's jump-complete or not-valid event calls Spawn again. An x inside the good
 * bowl's limits scores; anything else costs a life, and running out of lives ends the game.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProductCorrectSelectionManager : MainGameScript {
  [Header("General References")] public LifeHUD lifeHud;

  public AudioClip badFXClip;
  public AudioClip goodFXClip;
  public Bowl[] clickableBowls;
  public SequenceProductController sequenceProductPrefab;
  public float SPAWN_Y = 8.61f;

  [Header("Settings")] public int toAsk;
  [ReadOnly] public int asked;

  Randomizer sequenceProductRandomizer;
  SequenceProductController currentProduct;
  bool canClick = true;

  SoundManager sManager;
  SoundClip badFXSoundclip;
  SoundClip goodFXSoundclip;

  List<GameObject> clickedBowls;
  GameObject lastTarget;

  void Start() {
    SoundManager.reset();
    sManager = SoundManager.getInstance();
    goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
    badFXSoundclip = sManager.addSound(badFXClip, "SFX");

    sequenceProductRandomizer = new Randomizer(sequenceProductPrefab.children, false);
    
    foreach (var c in clickableBowls) {
      c.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ProductCorrectSelectionManager_MouseEvent;
    }

    Spawn();
  }

  private void ProductCorrectSelectionManager_MouseEvent(GameObject target, MouseEventType type) {
    if (type == MouseEventType.MouseDown) {
      if (canClick) {
        if (currentProduct == null) {
          return;
        }

        // A bowl recorded after a miss is ignored on later presses.
        if (lastTarget == target) {
          return;
        }

        var bowl = getGoodBowl();
        // Disabling the product stops its barrier trigger from firing while it jumps away.
        currentProduct.CurrentChild.GetComponent<SimpleProduct>().active = false;
        var newPos = new Vector3(currentProduct.transform.position.x, currentProduct.transform.position.y - 10f);
        currentProduct.Jump(newPos);
        // The product's x is compared against the good bowl's limits. With limits -2.5 and 2.5, an
        // x of 1.2 scores and 3.0 costs a life.
        if (currentProduct.transform.position.x >= bowl.limits[0] && currentProduct.transform.position.x <= bowl.limits[1]) {
          canClick = false;
          Debug.Log("Good!");
          sManager.Play(goodFXSoundclip);
          clickedBowls = new List<GameObject>();
          lastTarget = null;
        }
        else {
          // The product is already jumping away, so no further tap may relaunch it.
          canClick = false;
          lastTarget = target;
          Debug.Log("Good target but bad position!");
          TakeLife(target, true);
        }
      }
    }
  }

  /// <summary>
  /// Matches a bowl's index in clickableBowls to the product's current child index, so bowl 0 pairs
  /// with child 0; returns null when no index matches.
  /// </summary>
  Bowl getGoodBowl() {
    foreach (var bowl in clickableBowls) {
      if (System.Array.IndexOf(clickableBowls, bowl) == currentProduct.CurrentChildIndex) {
        return bowl;
      }
    }
    return null;
  }

  /// <summary>
  /// Only wrong targets are recorded in clickedBowls, and a recorded target never costs a second
  /// life. When lives reach zero, every Bowl in the scene is destroyed before die reports a bad
  /// result.
  /// </summary>
  void TakeLife(GameObject target, bool isGoodTarget) {
    if (clickedBowls.Contains(target)) {
      return;
    }

    if (!isGoodTarget) {
      clickedBowls.Add(target);
    }

    if (lifeHud != null) {
      if (lifeHud.decreaseLifes() <= 0) {
        Debug.Log("END GAME BAD!");
        var bowls = FindObjectsOfType<Bowl>();
        if (bowls.Length != 0) {
          foreach (var bowl in bowls) {
            Destroy(bowl.gameObject);
          }
        }
        die(Result.BAD);
      }
    }
    sManager.Play(badFXSoundclip);
    Debug.Log("Bad!");
  }

  void Spawn() {
    if (gameIsDead) {
      return;
    }

    // Spawn is also the handler for the old product's events, so the finished product is destroyed
    // here before the next one appears.
    if (currentProduct != null) {
      Destroy(currentProduct.gameObject);
    }

    // asked counts spawned products. With toAsk 3, products are spawned at asked 0, 1 and 2, and
    // the fourth call ends the game as won.
    if (asked >= toAsk) {
      Debug.Log("END GAME GOOD!");
      var bowls = FindObjectsOfType<Bowl>();
      if (bowls.Length != 0) {
        foreach (var bowl in bowls) {
          Destroy(bowl.gameObject);
        }
      }
      die(Result.GOOD);
      return;
    }

    var spawnPlace = new Vector3(0, SPAWN_Y, 0);
    currentProduct = Instantiate(sequenceProductPrefab, spawnPlace, Quaternion.identity);
    // The random child index picked here also decides which bowl is the good one.
    currentProduct.setCurrentChildIndex(sequenceProductRandomizer.getRandom(true));
    currentProduct.OnJumpComplete += Spawn;
    currentProduct.OnProductNotValid += Spawn;
    canClick = true;
    asked++;
    // Clearing the miss records gives each new product a fresh set of bowls that can cost a life.
    clickedBowls = new List<GameObject>();
    lastTarget = null;
  }
}
