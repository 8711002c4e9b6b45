/*
 * Debug keys: Right Shift spawns a copy of SpownObject at the prefab's own position, and R reloads
 * SampleScene once no object named Player exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpownPoint : MonoBehaviour
{
    [SerializeField] GameObject SpownObject;
    [SerializeField] GameObject Player;
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            Instantiate(SpownObject);
        }
        if (Input.GetKeyDown(KeyCode.R) && GameObject.Find("Player") == false)
        { 
            SceneManager.LoadScene("SampleScene");
        }
    }
}
