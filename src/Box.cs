using UnityEngine;

/// <summary>
/// Supply box: opened once by the player, it gives its ammo or health.
/// </summary>
public class Box : MonoBehaviour
{
    public enum TypeBox
    {
        Ammo,
        Health,
    }

    public TypeBox TypeBoxDrop;
    public int CountValue;
    public bool open;

    public void Open()
    {
        open = true;
    }

    public int GetValueCount()
    {
        return CountValue;
    }
}
