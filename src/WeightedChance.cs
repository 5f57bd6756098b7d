/*
 * Weighted random pick: Init lays each entry's weight end to end as a [from, to) range, and
 * GetValue draws a float between 0 and sum and returns the entry whose range holds it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightedChance {

    public System.Collections.Generic.List<WeightedChanceParam> chances = new System.Collections.Generic.List<WeightedChanceParam>();

    float sum;
    /// <summary>
    /// Entries added with init false get no range until this runs again. With weights 1 and 3, the
    /// ranges are [0,1) and [1,4), so the first entry wins a quarter of the draws.
    /// </summary>
    public void Init() {
        sum = 0;
        foreach (WeightedChanceParam p in chances)
        {
            float to = sum + p.weight;
            p.@from = sum;
            p.to = to;
            sum = to;
        }
    }

    public void Add(object value, float weight, bool init = false) {
        chances.Add(new WeightedChanceParam(value, weight));
        if (init)
            Init();
    }

    internal object GetValue()
    {
        float ran = UnityEngine.Random.Range(0, sum);
        foreach (WeightedChanceParam p in chances)
        {
            if (ran >= p.from && ran < p.to)
                return p.value;
        }
        // Reached when the list is empty or when the draw lands exactly on sum.
        return null;
    }
}

public class WeightedChanceParam
{
    public WeightedChanceParam(object value, float weight)
    {
        this.value = value;
        this.weight = weight;
    }

    public object value;
    public float from;
    public float to;

    public float weight;
}
