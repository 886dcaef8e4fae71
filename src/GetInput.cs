/*
 * Asset grouping ten key-binding assets, one per player action, so controls can be remapped by
 * swapping KeyCodeSO references.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu]
public class GetInput : ScriptableObject
{
    public KeyCodeSO moveLeft;
    public KeyCodeSO moveRight;
    public KeyCodeSO jump;
    public KeyCodeSO fall;
    public KeyCodeSO attack;
    public KeyCodeSO powerAttack;
    public KeyCodeSO counterAttack;
    public KeyCodeSO useTrap;
    public KeyCodeSO usePowerUp;
    public KeyCodeSO useUlti;
}
