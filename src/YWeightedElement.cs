/*
 * Splits a span into consecutive 0..1 ranges, one per element, where fixed elements take an
 * absolute size and relative elements share what remains in proportion to their weights. The same
 * file holds a sorted table of position/delta pairs. It interpolates a delta for a given alpha and
 * can save the table as a YNode tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// alpha_from and alpha_to are outputs of Calculate_Alphas. size means a length when
/// is_absolute_size is set and a weight otherwise.
/// </summary>
public class YWeightedElement
{
  public bool is_absolute_size = false;
  public double size = 1;

  public object reference = null; // usefull for ui components
  public double alpha_from = 0;
  public double alpha_to = 1;


  /// <summary>
  /// Marks the element absolute, so its size is subtracted from full_size before weights are shared
  /// out.
  /// </summary>
  public static void Add_Fixed_Elemenet(List<YWeightedElement> list, double size = 1,  object reference = null)
  {
    YWeightedElement el = new YWeightedElement();
    el.is_absolute_size = true;
    el.size = size;
    el.reference = reference;
    list.Add(el);
  }

  public static void Add_Relative_Elemenet(List<YWeightedElement> list, double size = 1,  object reference = null)
  {
    YWeightedElement el = new YWeightedElement();
    el.is_absolute_size = false;
    el.size = size;
    el.reference = reference;
    list.Add(el);
  }

  /// <summary>
  /// Fills each element's alpha range in list order. Example: full 100, elements [fixed 20,
  /// relative 1, relative 3]: 80 is left, shared as 20 and 60, giving 0–0.2, 0.2–0.4 and 0.4–1.0.
  /// </summary>
  public static void Calculate_Alphas(List<YWeightedElement> list, double full_size)
  {
    if(list == null){
      throw new System.Exception("invalid (null) list");
    }

    if(list.Count <= 0)
    {
      return;
    }

    // A single element always covers the whole span, whatever its type or size.
    if(list.Count == 1)
    {
      YWeightedElement e = list[0];
      e.alpha_from = 0;
      e.alpha_to = 1;
      return;
    }

    double fixed_size_sum = 0;
    foreach(YWeightedElement e in list)
    {
      if(e.is_absolute_size)
      {
           fixed_size_sum += e.size;
      }
    }

    double relative_full_size = full_size - fixed_size_sum;



    double factors_sum = 0;
    foreach(YWeightedElement e in list)
    {
      if(!e.is_absolute_size)
      {
           factors_sum += e.size;
      }
    }

    double size_sum_so_far = 0;
    double factor_sum_so_far = 0;

    int e_count = list.Count;

    for(int i=0;i<e_count;i++)
    {
      YWeightedElement e = list[i];

      e.alpha_from = size_sum_so_far / full_size;

      if(e.is_absolute_size)
      {
        size_sum_so_far += e.size;
      }
      else 
      {
        double real_size = (e.size / factors_sum) * relative_full_size;
        size_sum_so_far += real_size;

        factor_sum_so_far += e.size;
      }

      e.alpha_to = size_sum_so_far / full_size;


    }//for

    // Forces the last range to end at exactly 1, so rounding, or fixed sizes that do not sum to
    // full_size, leave no gap at the end.
    list[list.Count-1].alpha_to = 1;

  }//func


}//cls

public struct YVectorDeltaPair
{
  public YVector position;
  public YVector delta;

  public YNode Get_As_Node()
  {
      // Produces a "deltapair" node with two children renamed "position" and "delta".
      YNode result = new YNode("deltapair", "");

      result.Add(position.Get_Simple_Description_Node());
      result.Last().name = "position";

      result.Add(delta.Get_Simple_Description_Node());
      result.Last().name = "delta";

      return result;
  }



}//str

public class YVectorDeltaPairList
{

  public List<YVectorDeltaPair> list = new List<YVectorDeltaPair>();

  /// <summary>
  /// Alpha is compared with position.x only. Values outside the first or last position clamp to
  /// that end's delta.
  /// </summary>
  public YVector Get_Delta_By_Alpha(float alpha)
  {
    if(list.Count <= 0)
    {
      return new YVector(0,0,0,0);
    }

    if(list.Count == 1)
    {
      return list[0].delta;
    }

    if(alpha <= list[0].position.x)
    {
      return list[0].delta;
    }

    if(alpha >= list[list.Count-1].position.x){
      return list[list.Count-1].delta;
    }

    for(int i = list.Count-1-1; i >= 0; i--)
    {
      // Scans from the end for the largest i whose position is at or below alpha. Reaching i means
      // alpha was below position i+1, so the divisor below is always positive.
      if(alpha >= list[i].position.x)
      {
        // Example: positions 0 and 10, alpha 2.5, gives 0.25, so the result is a quarter of the
        // way from delta i to delta i+1.
        float alpha_= (alpha - list[i].position.x) / (list[i+1].position.x - list[i].position.x);
        return YVector.Mix(list[i].delta, list[i+1].delta, alpha_);
      }
    }//for


    // Reached only when every comparison fails, as with a NaN alpha.
    return new YVector(0,0,0,0);

  }//func

  /// <summary>
  /// Sorts ascending by position.x, the order Get_Delta_By_Alpha expects.
  /// </summary>
  public void Sort_Positions_X()
  {
    list.Sort(delegate(YVectorDeltaPair p1, YVectorDeltaPair p2) {
        return p1.position.x.CompareTo(p2.position.x);
    });
  }

  public void Save_To_File(string file_name)
  {
    try{
      YNode node = new YNode("deltapairs", "");

      foreach(YVectorDeltaPair p in list)
      {
        node.Add(p.Get_As_Node());


      }//

      node.Save_As_String_To_File(file_name);
      // The tree is cleared after writing and is not kept.
      node.Clear();
      node = null;
    } catch (Exception e) {
      throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

}//cls
