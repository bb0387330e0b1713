/*
 * Pairs a horizontal and a vertical sprite in a class Unity can serialize.
 */
using UnityEngine;

[System.Serializable]
public class StripedItem
{
    public Sprite horizontal;
    public Sprite vertical;
}
