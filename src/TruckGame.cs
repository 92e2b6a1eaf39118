/*
 * Drives a truck along a route built from linked TruckPath nodes and pauses it at each stop to ask
 * a TruckQuestion. Start walks the path graph once, joins the points into one linear DOTween path,
 * and listens for the truck's trigger contacts. Touching an object whose name starts with "Stop"
 * pauses the tween and asks the question, and only a correct answer resumes it. Finishing the
 * route reports GOOD through the question object.
 */
using EduUtils.Events;
using EduUtils.Interface;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class TruckPath : MonoBehaviour
{
    public TruckPath[] connectedPaths = new TruckPath[0];
    public Transform[] points;

    void Update()
    {

    }
}

public class TruckGame : MonoBehaviour
{
    public TruckQuestion tQuestion;
    /// <summary>
    /// Seconds for the whole assembled route, not for each TruckPath.
    /// </summary>
    public float pathDuration = 100;
    public TruckPath startingPath;
    public Transform truck;
    public Tween pathTween;

    private List<Vector3> actualPath = new List<Vector3>();
    private GameObject lastStop = null;

    // Start is called before the first frame update
    public void Start()
    {
        TruckPath currentPath = this.startingPath;

        for (int i = 0; i < currentPath.points.Length; i++)
        {
            this.actualPath.Add(currentPath.points[i].position);
        }

        // Each step follows one connection chosen by SelectPath and appends its points, until a
        // path with no connections returns null.
        while (currentPath != null)
        {
            currentPath = this.SelectPath(currentPath);

            if (currentPath != null)
            {
                for (int i = 0; i < currentPath.points.Length; i++)
                {
                    this.actualPath.Add(currentPath.points[i].position);
                }
            }
        }

        this.pathTween = this.truck.DOPath(this.actualPath.ToArray(), this.pathDuration, PathType.Linear, PathMode.TopDown2D).SetLookAt(0).SetEase(Ease.Linear).OnComplete(GameDone);
        this.truck.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += TruckGame_ColliderEntered;


        tQuestion.Initalize();
        tQuestion.QuestionAnswered += TQuestion_QuestionAnswered;
    }

    private void GameDone()
    {
        tQuestion.die(MainGameScript.Result.GOOD);
    }

    private void TQuestion_QuestionAnswered(bool good)
    {
        if (good)
        {
            pathTween.Play();
            // A wrong answer leaves the truck paused; a correct one also hides the stop the truck
            // hit.
            lastStop.SetActive(false);
        }
    }


    private void TruckGame_ColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.StartsWith("Stop"))
        {
            // Trigger messages reach disabled scripts too, as in Unity, so later stops are still detected.
            eventTarget.enabled = false;
            this.pathTween.Pause();
            tQuestion.AskQuestion();
            this.lastStop = other.gameObject;
        }
    }

    void Update()
    {
    }

    TruckPath SelectPath(TruckPath currentPath)
    {
        // A null or empty connection list ends the route; a single connection is taken without a
        // random draw.
        if (currentPath.connectedPaths == null)
        {
            return null;
        }

        if (currentPath.connectedPaths.Length == 0)
        {
            return null;
        }
        else if (currentPath.connectedPaths.Length == 1)
        {
            return currentPath.connectedPaths[0];
        }
        else
        {
            // Any of the connections may be chosen; the int Random.Range excludes its upper bound.
            int index = UnityEngine.Random.Range(0, currentPath.connectedPaths.Length);

            // Only the branch choice made at the starting path is logged.
            if (currentPath == this.startingPath)
            {
                Debug.Log(index);
            }

            return currentPath.connectedPaths[index];
        }
    }
}
