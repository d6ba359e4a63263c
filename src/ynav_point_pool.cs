/*
 * Bundles the data one navigation pool keeps together: points and attached objects, path points,
 * barrier lines, dots and a pathfinder of its own, each created empty along with the pool.
 */
using System.Collections.Generic;
using System.Linq;

public class YNAV_Point_Pool
{

    public YNAV_Point_List points = new YNAV_Point_List();
    public List<object> objects = new List<object>();

    public List<YNAV_Path_Point> path = new List<YNAV_Path_Point>();

    public YNAV_Barrier_Line_List barriers = new YNAV_Barrier_Line_List();



    public YVector_List dots = new YVector_List(0); //from path pathfinding

    public YNAV_Pathfinder pathfinder = new YNAV_Pathfinder();


    public void Build_Path_From_Coordinate(double x, double z, YNAV_Point target_point)
    {

    }





}
