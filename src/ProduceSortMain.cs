/*
 * Runs a sorting game: the spawner brings one produce item to the centre, the boxes slide in, and
 * the player must click the box whose position in boxes equals the item's current child index. A
 * right click sends the item along that box's path points and locks all boxes. When the item
 * arrives, stars play at the box; once they finish, the answer is counted and the game either ends
 * as GOOD after toAsk answers or spawns the next item. A wrong click costs a life and disables
 * that box's collider.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using UnityEngine;
using DG.Tweening;
using MouseEvent = EduUtils.Events.MouseEventType;

public class ProduceSortMain : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip clickFXClip;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFXParticleSystem;

    public ProduceSpawner spawner;
    public ProduceBox[] boxes;

    [Space(10)]
    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;
    /// <summary>
    /// Remembers the box of the last right answer, so the star effect can be placed at it.
    /// </summary>
    ProduceBox currentClickedBox;

    SoundManager sManager;
    SoundClip clickFXSoundclip;
    SoundClip badFXSoundclip;
    SoundClip goodFXSoundclip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        foreach(ProduceBox box in boxes)
            box.gameObject.AddComponent<ProduceBoxMouseEvent>().MouseEvent += OnBoxClick;

        spawner.OnProduceReachedPoint += ProccessPathDone;
    }

    void ProccessPathDone(bool isBoxPath)
    {
        if (!isBoxPath)
        {
            foreach (ProduceBox b in boxes)
            {
                // Re-enables colliders that wrong clicks switched off while sorting the previous
                // item.
                b.GetComponent<Collider2D>().enabled = true;
                b.Move();
            }
        }
        else
        {
            //Spawn star fx
            sManager.CleanUp();
            goodFXSoundclip.Play();
            ParticleSystemCleaner ps = Instantiate(starsFXParticleSystem,currentClickedBox.transform.position,Quaternion.identity);
            ps.ParticleSystemDone += ProduceSortMain_ParticleSystemDone;
            // Stops every running DOTween tween, including the wait timer the item started just
            // before raising this event, so that timer cannot later disable the item.
            DOTween.KillAll(false);
        }
    }

    private void ProduceSortMain_ParticleSystemDone(EduUtils.Events.ParticleSystemEvent target)
    {
        asked++;
        if (asked >= toAsk)
        {
            // Skips the ending when the game is already over.
            if (gameIsDead)
                return;
            Debug.Log("END GAME GOOD!");
            die(Result.GOOD);
        }
        else
        {
            Debug.Log("Spawn new produce!");
            sManager.CleanUp();
            spawner.Spawn();
            
        }
    }

    void OnBoxClick(ProduceBox target, MouseEvent type)
    {
        if (type == MouseEvent.CLICK && !gameIsDead)
        {
            sManager.CleanUp();

            if (!target.interactable)
                return;

            if (spawner.SpawnedProduce == null)
                return;

            // Ignores clicks while the item is dropping after a timeout or is already on its way
            // to a box.
            if (spawner.SpawnedProduce.isDisabled || spawner.SpawnedProduce.isSelected)
                return;

            // For example, an item showing child 1 belongs in boxes[1]; a box missing from the
            // array gives -1 and never matches.
            if (spawner.SpawnedProduce.CurrentChildIndex == Array.IndexOf(boxes, target))
            {
                //Right box
                clickFXSoundclip.Play();

                Transform[] pathTransformPoints = target.atachedPathPoints;
                Vector3[] pathPoints = toVector3(pathTransformPoints);

                // Direction 1 selects the box duration, and isBoxPath true makes the arrival reach
                // ProccessPathDone with true.
                spawner.SpawnedProduce.DoPath(pathPoints, 1, true);
                spawner.SpawnedProduce.KillTimer();
                spawner.SpawnedProduce.isSelected = true;
                currentClickedBox = target;
                foreach (ProduceBox b in boxes)
                    b.interactable = false;
            }
            else
            {
                // Wrong box
                if (lifeHud != null)
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        if (gameIsDead)
                            return;
                        Debug.Log("END GAME BAD!");
                        die(Result.BAD);
                        return;
                    }

                badFXSoundclip.Play();
                
                // Disabling the collider stops further clicks on this wrong box until the next
                // item reaches the centre.
                target.GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    Vector3[] toVector3(Transform[] transformPoints)
    {
        Vector3[] vPositions = new Vector3[transformPoints.Length];
        for (int i = 0; i < vPositions.Length; i++)
            vPositions[i] = transformPoints[i].position;

        return vPositions;
    }
}
