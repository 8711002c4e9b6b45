/*
 * Each frame, places the object Z units from its start point, along the flat x–z direction running
 * from the camera toward the start point pushed to depth Z.
 */
using UnityEngine;

public class BackgroundOriginController : MonoBehaviour
{
    Vector2 StartPos;
    GameObject MainCamera;
    [SerializeField] float Z;
    void Start()
    {
        MainCamera = GameObject.Find("Main Camera");
        StartPos = transform.position;
    }

    void Update()
    {
        Vector3 a = new Vector3(StartPos.x,0,Z);
        Vector3 b = new Vector3(MainCamera.transform.position.x, 0, MainCamera.transform.position.z);
        Vector3 Vector = (a - b).normalized;
 
        transform.position = (Vector3)StartPos + Vector * Z;
    }
}
