/*
 * Measures elapsed wall-clock seconds from DateTime.Now, either since construction or since the
 * previous Time_From_Last call that reset the lap mark.
 */
using UnityEngine;
using System;

public class YSimpleProfiler
{

    DateTime start_time = DateTime.Now;
    DateTime last_time = DateTime.Now;


    public double Time_From_Start()
    {
        DateTime n = DateTime.Now;

        return (n - start_time).TotalSeconds;

    }
    /// <summary>
    /// Passing false reads the lap time without starting a new lap.
    /// </summary>
    public double Time_From_Last(bool is_update_last_time = true)
    {
        DateTime n = DateTime.Now;

        double result = (n - last_time).TotalSeconds;


        if (is_update_last_time)
        {
            last_time = n;
        }

        return result;

    }

}
