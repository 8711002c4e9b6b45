/*
 * A ScriptableObject asset holding one float, creatable from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TestObj", menuName = "Scriptable Objects/TestObj")]
public class TestObj : ScriptableObject
{
    public float i;
}
