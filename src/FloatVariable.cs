/*
 * Asset holding a single float value that components can share.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu]
public class FloatVariable : ScriptableObject
{
    public float Value;
}
