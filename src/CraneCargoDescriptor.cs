/*
 * Holds a cargo's serialized id and weight, read-only to others, plus a Height that
 * CargoCraneController's Update keeps writing.
 */
using UnityEngine;

[System.Serializable]
public class CraneCargoDescriptor
{
    [SerializeField] private int id;
    [SerializeField] private float weight;

    public int ID => id;
    public float Weight => weight;
    public float Height { get; set; }
}
