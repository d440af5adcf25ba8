/*
 * GetWeight looks up the chart cell at the nearest radius and length not below the query, and
 * returns 0 beyond either axis.
 */
using System.Collections.Generic;
using Xunit;

public class LoadChartTests
{
    [Fact]
    public void WeightComesFromNearestChartValuesNotBelowAndIsZeroBeyondTheChart()
    {
        LoadLimitsTableScriptableObject chart = new LoadLimitsTableScriptableObject
        {
            radiusValues = new List<float> { 5, 10 },
            lengthValues = new List<float> { 10, 20 },
            rows = new List<Row>
            {
                new Row { maxWeights = new List<float> { 20, 16 } },
                new Row { maxWeights = new List<float> { 14, 12 } }
            }
        };

        Assert.Equal(20, chart.GetWeight(5, 10));
        // Radius 6 rounds up to 10 and length 10.5 rounds up to 20, which selects the second row's
        // second weight, 12.
        Assert.Equal(12, chart.GetWeight(6, 10.5f));
        Assert.Equal(0, chart.GetWeight(11, 10));
        Assert.Equal(0, chart.GetWeight(5, 21));
    }
}
