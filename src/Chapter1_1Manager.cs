/*
 * Spawns enemy waves one after another and marks the chapter cleared after the last wave. Each
 * Spawn is one wave, listing prefabs and the transforms they are parented to. SpawnStep counts
 * waves spawned and ClearSpawnStep waves cleared; while the two are equal, the next wave is
 * instantiated.
 */
using UnityEngine;

[System.Serializable]
public class Spawn
{
    public SpawnEnemy[] Step;
}
[System.Serializable]
public class SpawnEnemy
{
    public GameObject Enemy;
    public Transform Point;
}
public class Chapter1_1Manager : MonoBehaviour
{
    [SerializeField] private int SpawnStep;
    private int ClearSpawnStep;
    [SerializeField] private Spawn[] SpawnList;
    [SerializeField, ReadOnly] private GameObject[] Enemy_List;

    void Start()
    {
        // The coroutine waits one frame before calling GameManager.StartChapter, by which time
        // GameManager's Start has assigned its static instance.
        StartCoroutine(StageStart());
        SpawnStep = 0;
        ClearSpawnStep = 0;
    }
    System.Collections.IEnumerator StageStart()
    {
        yield return null;
        GameManager.instance.StartChapter();
    }

    void Update()
    {
        if (SpawnStep == ClearSpawnStep && ClearSpawnStep != SpawnList.Length)
        {
            // The previous wave's array is replaced by the new wave's instances.
            Enemy_List = new GameObject[SpawnList[SpawnStep].Step.Length];

            for (int i = 0; i < SpawnList[SpawnStep].Step.Length; i++)
            {
                Enemy_List[i] = Instantiate(SpawnList[SpawnStep].Step[i].Enemy, SpawnList[SpawnStep].Step[i].Point);
            }
            SpawnStep++;
        }

        int emplty = 0;
        for(int i = 0; i < Enemy_List.Length; i++)
        {
            if(Enemy_List[i] == null)
            {
                emplty++;
            }
            
        }

        // Destroyed enemies compare equal to null under Unity's == operator. Wave one counts as
        // cleared with one enemy still alive: with 3 enemies and 2 destroyed, 3 == 2 + 1.
        if (Enemy_List.Length == emplty + 1 && SpawnStep == 1)
        {
            Debug.Log("A");
            ClearSpawnStep++;
        }
        else if (Enemy_List.Length == emplty)
        {
            Debug.Log("b");
            ClearSpawnStep++;
        }

        // Once every wave is cleared, GameManager.IsClear is raised on each frame, which opens the
        // exit.
        if(ClearSpawnStep == SpawnList.Length)
        {
            GameManager.instance.IsClear = true;
        }
    }
}
