/*
 * Asset holding dialogue lines; IsNPC selects how GameManager.Talk treats them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TalkDate", menuName = "Scriptable Objects/TalkDate")]
public class TalkDate : ScriptableObject
{
    [SerializeField] public bool IsNPC;
    [SerializeField] public string[] talk;
}
