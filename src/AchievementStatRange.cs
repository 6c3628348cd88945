/*
 * Immutable pair of integer bounds for an achievement statistic.
 */
using UnityEngine;

public readonly struct AchievementStatRange
{
    public readonly int Min;
    public readonly int Max;

    public AchievementStatRange(int min, int max)
    {
        Min = min;
        Max = max;
    }
}
