/*
 * Asset wrapping one Unity KeyCode so a binding can be shared.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu]
public class KeyCodeSO : ScriptableObject
{
    public KeyCode keyCodeInput;
}
