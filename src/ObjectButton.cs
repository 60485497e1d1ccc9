/*
 * Serializable record pairing a button's name with its integer price.
 */
using UnityEngine;

[System.Serializable]
public class ObjectButton
{
    public string buttonName;
    public int buttonPrice;
}
