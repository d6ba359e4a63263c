/*
 * Keeps a list of timestamped four-component vectors that several threads can share, and reduces
 * it to averages. Every read and write of the list happens inside a lock on one shared monitor
 * object. Callers add samples with Add and can trim them by age with Remove_Old_Items. They then
 * take either a plain per-component mean (optionally unwrapping angles around 360) or a mean
 * weighted by closeness in time to a given moment. Each public method that can fail rethrows with
 * the class and method name prefixed, and keeps only the inner message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class YVectorD_Timecode_List
{
    /// <summary>
    /// Samples are stored in insertion order, and no method sorts them by timecode.
    /// </summary>
    protected List<YVectorD_Timecode> list = new List<YVectorD_Timecode>();

    /// <summary>
    /// Used only as the lock monitor, never as data. Subclasses can see it, so they must lock the
    /// same object to stay consistent with these methods.
    /// </summary>
    protected YVectorD_Timecode lock_object = new YVectorD_Timecode(new YVectorD(0, 0, 0, 0), DateTime.Now);

public void Add(YVectorD_Timecode item)
    {
        try
        {
            lock (lock_object)
            {
                // Duplicates are allowed, and the item is stored as given.
                list.Add(item);
            }
        }
        catch(Exception e)
        {
            // The new exception carries only e.Message, so the inner exception's type and stack
            // trace are not kept.
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Drops samples older than max_seconds, measured from one DateTime.Now taken before the loop,
    /// but never shrinks the list to min_size or below. Example: ages 10s, 8s and 1s, max 5, min 2:
    /// the 10s item goes, the count becomes 2, and the loop stops with the 8s item still present.
    /// </summary>
    public void Remove_Old_Items(double max_seconds, int min_size)
    {
        try
        {
            DateTime now = DateTime.Now;
            lock (lock_object)
            {
                int i = 0;
                // The whole list is scanned instead of stopping at the first fresh item, because
                // samples are not guaranteed to be in time order.
                while (i < list.Count && list.Count > min_size)
                {
                    YVectorD_Timecode item = list[i];
                    if((now-item.timecode).TotalSeconds > max_seconds)
                    {
                        list.RemoveAt(i);
                    }
                    else
                    {
                        // The index only advances when an item is kept, because RemoveAt shifts
                        // the next item into slot i.
                        i++;
                    }
                }//while
            }//lock

        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Returns an all-NaN vector for an empty list; otherwise each component is averaged on its
    /// own, skipping NaN entries, so components can have different counts.
    /// </summary>
    public YVectorD Get_Average(bool is_angular)
    {
        try
        {
            // is_Empty takes and releases its own lock, so this check and the summing below are
            // separate locked sections.
            if(is_Empty()){
                return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN);
            }//if

            YVectorD result;
            YVectorD d;
            YVectorD angular_d;
            YVectorD count;
            YVectorD angular_count;
            int a;
            double x;
            double y;
            double z;
            double w;

            if (is_angular == true)
            {
                angular_d = new YVectorD(0, 0, 0, 0);
                angular_count = new YVectorD(0, 0, 0, 0);

                lock (lock_object)
                {
                    for (a = 0; a < list.Count; a++)
                    {
                        // In angular mode the first sample is the reference, and each value is
                        // shifted by ±360 when that brings it closer to it. Example: reference 350
                        // and value 10 gives 370, so 350 and 370 average to 360 rather than 180.
                        // The result is not wrapped back into a 0–360 range here.
                        x = list[0].data.x;
                        // If the first sample's component is NaN, that component is skipped for
                        // every item, and its count stays 0.
                        if (!Double.IsNaN(x)){
                            double val = list[a].data.x;
                            if (!Double.IsNaN(val)) {
                                if(Math.Abs((val-360) - x) < Math.Abs(val - x)) {
                                  val -= 360;
                               }
                                if(Math.Abs((val + 360) - x) < Math.Abs(val - x)) {
                                  val += 360;
                               }
                                angular_d.x += val;
                                angular_count.x += 1;
                            }
                        }//!nan

                        y = list[0].data.y;
                        if (!Double.IsNaN(y)){
                            double val = list[a].data.y;
                            if (!Double.IsNaN(val)) {
                                if(Math.Abs((val-360) - y) < Math.Abs(val - y)) { val -= 360; }
                                if(Math.Abs((val+360) - y) < Math.Abs(val - y)) { val += 360; }
                                angular_d.y += val;
                                angular_count.y += 1;
                            }
                        }


                        z = list[0].data.z;
                        if (!Double.IsNaN(z)){
                            double val = list[a].data.z;
                            if (!Double.IsNaN(val)) {
                                if(Math.Abs((val-360) - z) < Math.Abs(val - z)) { val -= 360; }
                                if(Math.Abs((val+360) - z) < Math.Abs(val - z)) { val += 360; }
                                angular_d.z += val;
                                angular_count.z += 1;
                            }
                        }


                        w = list[0].data.w;
                        if (!Double.IsNaN(w))
                        {
                            double val = list[a].data.w;
                            if (!Double.IsNaN(val)) {
                                if(Math.Abs((val-360) - w) < Math.Abs(val - w)) { val -= 360; }
                                if(Math.Abs((val+360) - w) < Math.Abs(val - w)) { val += 360; }
                                angular_d.w += val;
                                angular_count.w += 1;
                            }
                        }
                    }//for
                }//lock


                // Divides each summed component by its own count of non-NaN values.
                angular_d.Divide_By_VectorD_Self_Safe(angular_count);

                result = angular_d;

            }
            else
            {
                // The plain branch sums every non-NaN component with no wrapping.
                d = new YVectorD(0, 0, 0, 0);
                count = new YVectorD(0, 0, 0, 0);

                lock (lock_object)
                {
                    for (a = 0; a < list.Count; a++)
                    {
                        YVectorD_Timecode item = list[a];

                        x = item.data.x;
                        if (!Double.IsNaN(x))
                        {
                            d.x += x;
                            count.x += 1;
                        }//!nan

                        y = item.data.y;
                        if (!Double.IsNaN(y))
                        {
                            d.y += y;
                            count.y += 1;
                        }

                        z = item.data.z;
                        if (!Double.IsNaN(z))
                        {
                            d.z += z;
                            count.z += 1;
                        }

                        w = item.data.w;
                        if (!Double.IsNaN(w))
                        {
                            d.w += w;
                            count.w += 1;
                        }

                    }//for i
                }//lock

                d.Divide_By_VectorD_Self_Safe(count);

                result = d;
            }//if

            return result;

        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }

    }

    /// <summary>
    /// Returns a weighted mean of samples whose timecode lies strictly within time_span_seconds of
    /// when, on either side. The weight falls linearly from 1 at when to 0 at the edge of the span.
    /// </summary>
    public YVectorD Get_Average_Time_Fade(DateTime when, double time_span_seconds)
    {
        try
        {
            YVectorD result = new YVectorD(0, 0, 0, 0);
            double d_weight_sum = 0;
            double d_weight = 0;

            lock (lock_object)
            {
                // This method reads the list under the lock.
                if (list.Count <= 0)
                {
                    // Returns inside the lock, and the lock is released as the method exits.
                    return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN); ;
                }

            for(int i=0;i<list.Count;i++)
            {  
                YVectorD_Timecode item = list[i];
                    double diff_seconds = System.Math.Abs((when - item.timecode).TotalSeconds);
                    if(diff_seconds < time_span_seconds)
                    {
                        // Example: span 2s, sample 0.5s away gives weight 1 - 0.25 = 0.75.
                        // Components are not checked for NaN here, so one NaN component makes that
                        // result component NaN.
                        d_weight = (1 - (diff_seconds/ time_span_seconds));
                        result.x += item.data.x * d_weight;
                        result.y += item.data.y * d_weight;
                        result.z += item.data.z * d_weight;
                        result.w += item.data.w * d_weight;

                        d_weight_sum += d_weight;
                    }//span
                }//for
            }//lock
            
            // Reached when no sample falls inside the span, including any span of zero or less,
            // since the distance is never negative.
            if(d_weight_sum <= 0)
            {
                return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN); ;
            }

            result.x /= d_weight_sum;
            result.y /= d_weight_sum;
            result.z /= d_weight_sum;
            result.w /= d_weight_sum;

            return result;

        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// The answer is a snapshot and can be stale as soon as the lock is released.
    /// </summary>
    public bool is_Empty()
    {
        lock (lock_object)
        {
            if (list.Count <= 0)
            {
                return true;
            }
        }

        return false;
    }

    public void Clear()
    {
        lock (lock_object)
        {
            list.Clear();
        }
    }

    public int Count()
    {
        int result;
        lock (lock_object)
        {
            // Read under the lock so the count matches one consistent state of the list.
            result = list.Count;
        }
        return result;
    }//





}//cls
