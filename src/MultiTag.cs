/*
 * Lets a game object carry several tags; ContainsTag matches exactly, case included.
 */
using System.Linq;
using UnityEngine;

public class MultiTag : MonoBehaviour
{
    [SerializeField] private string[] tags;

    public bool ContainsTag(string tagName)
    {
        return tags.Contains(tagName);
    }
}
