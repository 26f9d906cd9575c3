/*
 * Component holding an item's name, price, and speed, brake and acceleration values.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPrice : MonoBehaviour
{
    public string Name;
    public int Price;
    public int Speed;
    public int Brake;
    public int Acceleration;
}
