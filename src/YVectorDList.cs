/*
 * Keeps a list of YVectorD values and reduces it componentwise to the average, minimum or maximum,
 * returning an all-NaN vector when the list is empty; YVectorD_Timecode pairs one vector with a
 * DateTime.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class YVectorDList{

    public List<YVectorD> list = new List<YVectorD>();





    /// <summary>
    /// Sums all four components with Add_XYZW, then multiplies by 1/Count, so (0,0,0,0) and
    /// (2,4,6,8) average to (1,2,3,4); a NaN in any item spreads to that component.
    /// </summary>
    public YVectorD Get_Average_XYZW(){
        if(list.Count <= 0)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);


        YVectorD result = new YVectorD(0,0,0,0);

        foreach (var item in list){
            result = YVectorD.Add_XYZW(result,item);
        }

        result.Scale_XYZW_Self(1d/list.Count);


        return result;
    }

    public YVectorD Get_Min_XYZW(){
        if(list.Count <= 0)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);


        // Seeded with the first item; Math.Min returns NaN if either operand is NaN, so one NaN in
        // any item makes that result component NaN, and the same holds for Get_Max_XYZW.
        YVectorD result = list[0];

        foreach (YVectorD item in list){
            result.x = Math.Min(result.x,item.x);
            result.y = Math.Min(result.y,item.y);
            result.z = Math.Min(result.z,item.z);
            result.w = Math.Min(result.w,item.w);
        }

        return result;
    }


    public YVectorD Get_Max_XYZW(){
        if(list.Count <= 0)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);


        YVectorD result = list[0];

        foreach (YVectorD item in list){
            result.x = Math.Max(result.x,item.x);
            result.y = Math.Max(result.y,item.y);
            result.z = Math.Max(result.z,item.z);
            result.w = Math.Max(result.w,item.w);
        }

        return result;
    }

}




public class YVectorD_Timecode{


    public YVectorD data;
    public DateTime timecode;

    public YVectorD_Timecode(YVectorD what_vector, DateTime what_time){
        this.data = what_vector;
        this.timecode = what_time;
    }
}
