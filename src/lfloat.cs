/*
 * Level-scaled parameters: a qfloat evaluates a quadratic in (level - 1) and adds each Curve's
 * contribution. Each Curve is a linear ramp over an inclusive level range, optionally limited to
 * one difficulty. The abstract lfloat adds static accessors that treat null as 0 and rounding to
 * int, and ApplyKoef scales a parameter by its level-1 value. Coefficients are stored only in
 * encoded form and decoded on every evaluation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curve
{

    public int from;
    public int to;
    public float add;
    public float addPerLevel;
    public DifficultyLevel? difficultyLevel;

    public Curve(int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = null;
    }

    public Curve(DifficultyLevel difficultyLevel, int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = difficultyLevel;
    }

    public float GetValue(int level, DifficultyLevel difficulty)
    {
        // For example, from 5, to 10, add 2 and addPerLevel 0.5 give 3 at level 7, but 0 at level
        // 11 or on a different difficulty.
        if (from <= level && level <= to && (!difficultyLevel.HasValue || difficultyLevel.Value == difficulty))
            return add + (level - from) * addPerLevel;

        return 0;
    }

    public int? GetNullableValue(int level, DifficultyLevel difficulty)
    {
        if (from <= level && level <= to && (!difficultyLevel.HasValue || difficultyLevel.Value == difficulty))
            return (int)(add + (level - from) * addPerLevel);
        else
            return null;
    }
}

public abstract class lfloat
{

    public abstract float GetValue(int level, DifficultyLevel? df = null);

    public static float GetValue(lfloat a, int level)
    {
        if (a == null)
            return 0;

        return a.GetValue(level);
    }

    public static int GetIntValue(lfloat a, int level)
    {
        if (a == null)
            return 0;

        return a.GetIntValue(level);
    }

    public int GetIntValue(int level, DifficultyLevel? df = null)
    {
        // Mathf.RoundToInt sends halves to the nearest even integer, so 2.5 gives 2.
        return Mathf.RoundToInt(GetValue(level, df));
    }
}

public class qfloat : lfloat {

    public qfloat(qfloat lf) {
        a = lf.a;
        b = lf.b;
        c = lf.c;
        // The list is new but holds the same Curve objects, so editing a Curve affects both
        // copies.
        curves = new List<Curve>(lf.curves);
    }

    public qfloat(float _a, float _b, float _c = 0) {
        a = EncodeA(_a);
        b = EncodeB(_b);
        c = EncodeC(_c);
    }

    public qfloat(float _a, float _b, List<Curve> curves)
    {
        a = EncodeA(_a);
        b = EncodeB(_b);
        c = EncodeC(0);
        this.curves = curves;
    }
    /// <summary>
    /// Each coefficient is held only after its Encode transform, and every read goes through the
    /// matching Decode.
    /// </summary>
    private float a,
        b,
        c;

    private List<Curve> curves = new List<Curve>();

    public qfloat()
    {
        a = EncodeA(0f);
        b = EncodeB(0f);
        c = EncodeC(0f);
    }

    public static float lfloatA1 = -2.345f;
    public static float lfloatA2 = 16.865f;
    public static float lfloatB1 = 1.6976f;
    public static float lfloatB2 = -4.35f;
    public static float lfloatC1 = 0.3112f;
    public static float lfloatC2 = 234.9898f;

    private static float EncodeC(float x) {
        return x * lfloatC1 + lfloatC2;
    }

    private static float DecodeC(float x) {
        return (x - lfloatC2) / lfloatC1;
    }

    private static float EncodeB(float x) {
        return x * lfloatB1 + lfloatB2;
    }

    private static float DecodeB(float x) {
        return (x - lfloatB2) / lfloatB1;
    }

    private static float EncodeA(float x) {
        return x * lfloatA1 + lfloatA2;
    }

    private static float DecodeA(float x) {
        return (x - lfloatA2) / lfloatA1;
    }

    public override float GetValue(int level, DifficultyLevel? df = null)
    {
        float curveVal = 0;
        foreach (Curve curve in curves)
        {
            if (df.HasValue)
                curveVal += curve.GetValue(level, df.Value);
            else
                curveVal += curve.GetValue(level, DifficultyLevel.None);
        }

        // With a = 1, b = 2, c = 0 and no curves, level 3 gives 1 + 2·2 = 5. Level 1 reduces to a
        // plus the curve values.
        return DecodeA(a) + DecodeB(b) * (level-1) + DecodeC(c) * (level-1) * (level-1) + curveVal;
    }

    /// <summary>
    /// level = current level
    /// </summary>
    public static float ApplyKoef(lfloat param, float koef, int level, int maxLevel)
    {
        // With koef 0.1 at level 3 below maxLevel, delta is 0.2, giving value(3) + 0.2·value(1).
        // At or above maxLevel the factor is koef·level, and at levels of 0 or below it is half of
        // koef·(level - 1).
        float delta;
        if (level >= maxLevel)
        {
            delta = koef * level;
        }
        else if (level <= 0)
        {
            delta = koef / 2f * (level - 1);
        }
        else
        {
            delta = koef * (level - 1);
        }

        return lfloat.GetValue(param, level) + lfloat.GetValue(param, 1) * delta;
    }

    public static implicit operator qfloat(float x)
    {
        // The result is the same x at every level, with the empty curve list from the field
        // initializer.
        return new qfloat() { a = EncodeA(x), b = EncodeB(0), c = EncodeC(0) };
    }
}
