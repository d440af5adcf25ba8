/*
 * Asset holding a capacity table where each row corresponds to a radius and each column to a boom
 * length. A lookup rounds each query up to the nearest listed value and returns that cell, or 0
 * when no entry fits.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Load Limits Table", menuName = "ScriptableObject/LoadLimitsTableScriptableObject", order = 1)]
public class LoadLimitsTableScriptableObject : ScriptableObject
{
    public List<float> radiusValues = new List<float>();
    public List<float> lengthValues = new List<float>();

    public List<Row> rows = new List<Row>();

    /// <summary>
    /// If either query is larger than every listed value, GetClosestOrEqual returns 0 and so does
    /// this method. The rows list must line up with radiusValues, and each maxWeights list with
    /// lengthValues.
    /// </summary>
    public float GetWeight(float radius, float length)
    {
        float closestRadius = GetClosestOrEqual(radiusValues, radius);
        float closestLength = GetClosestOrEqual(lengthValues, length);

        if (closestRadius != 0 && closestLength != 0)
        {
            int rowIndex = radiusValues.FindIndex(r => r == closestRadius);
            int columnIndex = lengthValues.FindIndex(l => l == closestLength);
            return rows[rowIndex].maxWeights[columnIndex];
        }
        return 0;
    }
    /// <summary>
    /// Smallest entry not below the target; e.g. {5, 10, 15} with 7 gives 10. It returns 0 for an
    /// empty list or when every entry is smaller.
    /// </summary>
    public float GetClosestOrEqual(List<float> targetList, float targetValue)
    {
        float closest = 0;
        float minDifference = float.MaxValue;

        foreach (var value in targetList)
        {
            if (value >= targetValue)
            {
                float difference = value - targetValue;
                if (difference < minDifference)
                {
                    minDifference = difference;
                    closest = value;
                }
            }
        }
        return closest;
    }
}
[System.Serializable]
public class Row
{
    public List<float> maxWeights = new List<float>();

}
