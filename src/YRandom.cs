/*
 * Wraps System.Random with helpers for coin flips, uniform doubles and ints in a range, and random
 * scale changes.
 */
using System;
using System.Linq;

public class YRandom
{
    public Random r = new Random();
    public void Set_Seed(Int64 s)
    {
        // The cast keeps only the low 32 bits of the seed.
        r = new Random((int)s);
    }

    public bool TrueOrFalse()
    {
        if ((r.Next(1000000) % 2) == 0)
            return true;

        return false;
    }

    public double Linear_Amplitude_D(double value)
    {
        // return symmetrical as from negative to positive
        return Linear_Range_D(-value, +value);
    }

    public double Linear_Range_D(double from_value, double to_value)
    {
        // Next gives 0..9999999, so dividing by 9999999.0 yields 0..1 with both ends reachable;
        // for -2..2 a draw of 0.25 gives -1.
        double rand_01 = (r.Next(10000000) / 9999999.0);
        return (from_value + (to_value - from_value) * rand_01);
    }

    public int Linear_Range_I(int from_value, int to_value)
    {
        if (from_value == to_value)
        {
            return from_value;
        }

        // Both ends are inclusive: 3..5 gives range 3 and Next returns 0..2, so the result is 3, 4
        // or 5.
        int range = to_value - from_value + 1;
        return (from_value + r.Next(range));
    }

    public double Linear_Scale_Variation(double scale, double variation_factor)
    {
        // no meaning: just return:
        if (variation_factor <= 1)
        {
            return scale;
        }

        double result = scale;

        double rand_factor = Linear_Range_D(1.0, (double)variation_factor);

        // 50-50 increase-decrease:
        if (TrueOrFalse())
        {
            result *= rand_factor;
        }
        else
        {
            result /= rand_factor;
        }

        return result;
    }

}
