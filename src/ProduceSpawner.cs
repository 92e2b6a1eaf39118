/*
 * Creates one produce item at a time from producePrefab at spawnPoint and relays its arrivals.
 * Spawn picks the item's type with one randomizer, then picks a child from the vegetable
 * randomizer for type 0 and from the fruit randomizer otherwise. Arrivals are forwarded as
 * OnProduceReachedPoint; an item that reaches a box is destroyed, and one that times out triggers
 * Spawn again.
 */
using EduUtils.GameUtil;
using EduUtils.Visual; 
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ProduceSpawner : MonoBehaviour
{
    public Produce producePrefab;
    public Transform spawnPoint;

    Randomizer produceTypeRandomizer;
    Randomizer produceVegetableRandomizer;
    Randomizer produceFruitsRandomizer;
    Produce spawnedProduce;

    public Produce SpawnedProduce { get; private set; }

    private void Start()
    {
        // The type randomizer covers the prefab's top-level children, and children 0 and 1 must
        // carry ObjectSequences, which are read as vegetables and fruits.
        produceTypeRandomizer = new Randomizer(producePrefab.children);
        produceVegetableRandomizer = new Randomizer(producePrefab.transform.GetChild(0).GetComponent<ObjectSequence>().children);
        produceFruitsRandomizer = new Randomizer(producePrefab.transform.GetChild(1).GetComponent<ObjectSequence>().children);

        Spawn();
    }

    public void Spawn()
    {
        // Removes an item that is still present, such as one that timed out; an item already
        // destroyed compares equal to null in Unity and is skipped.
        if (SpawnedProduce != null)
            GameObject.Destroy(SpawnedProduce.gameObject);

        SpawnedProduce = Instantiate(producePrefab, spawnPoint.position, Quaternion.identity);

        SpawnedProduce.setCurrentChildIndex(produceTypeRandomizer.getRandom());

        SpawnedProduce.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(
            produceTypeRandomizer.randomRule.getLastBlock() == 0 ?
            produceVegetableRandomizer.getRandom() : produceFruitsRandomizer.getRandom());

        SpawnedProduce.Init();

        SpawnedProduce.DestinationReached += ProductCentered;

        SpawnedProduce.OnWaitTimeEnd += Spawn;
    }


    public event UnityAction<bool> OnProduceReachedPoint;

    void ProductCentered(bool isBoxPath, Produce produce)
    {
        OnProduceReachedPoint?.Invoke(isBoxPath);
        if (isBoxPath &&  produce != null)
        {
            // Items sent to a box are destroyed after the listeners have run, while items arriving
            // at the centre stay to be sorted.
            Destroy(produce.gameObject);
        }
    }
}
