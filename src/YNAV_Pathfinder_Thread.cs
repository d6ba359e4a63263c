/*
 * Runs one pathfinding job on a background thread that the constructor starts, writing its results
 * into a shared YNAV_Pathfinder. Process finds the graph node nearest the world position and
 * searches from it. It then decodes back from the destination node, builds the spline, fills the
 * length and time metrics, and finally builds the arrow mesh. Problems end up as text in errors,
 * which stays empty on success, instead of being thrown. Wait joins the thread and is_Running
 * reports whether it is alive, so the pathfinder should be read only after the thread finishes.
 */
using System;
using System.Linq;
using System.Threading;


public class YNAV_Pathfinder_Thread // for automatic pathfinding
{


    public YNAV_Pathfinder pathfinder_reference;

    public YNAV_Pathfinder_Node destination_node_reference;


    public YMapNet mapnet_reference;
    public double world_x;
    public double world_z;
    public double world_d;

    public string tag;
    public string errors;

    protected Thread runner_thread;


    public YNAV_Pathfinder_Thread(string what_tag, YNAV_Pathfinder pathfinder, YMapNet mapnet, double world_x, double world_z, double world_d, YNAV_Pathfinder_Node destination_node)
    {
        try
        {

            this.tag = what_tag;
            this.pathfinder_reference = pathfinder;
            this.mapnet_reference = mapnet;
            this.world_x = world_x;
            this.world_z = world_z;
            this.world_d = world_d;
            this.destination_node_reference = destination_node;
            this.errors = "";



            // The thread starts at once, so every field above must be set before this line,
            // because Process reads them.
            runner_thread = new Thread(() => { Process();  });
            runner_thread.Start();


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public void Wait()
    {
        try
        {
            if (runner_thread == null) { return; }

            runner_thread.Join();
            // Dropping the finished thread makes a later Wait return at once and is_Running report
            // false.
            runner_thread = null;

        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    public bool is_Running()
    {
        try
        {
            if (runner_thread == null) { return false; }
            if (runner_thread.IsAlive) { return true; }

            return false;


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    protected void Process()
    {
        try
        {


            errors = "";



            if (double.IsNaN(world_x)) { errors = "world x is nan";  return; }
            if (double.IsNaN(world_z)) { errors = "world z is nan"; return; }
            if (destination_node_reference == null) { errors = "dn is null"; return; }
            if (pathfinder_reference == null) { errors = "pfr is null"; return; }



            // The destination becomes the decode start and the node nearest the world position
            // becomes the search start. Generate_Path receives them in reverse order, so the
            // decoded points run from the destination toward the world position, and
            // Generate_Spline appends world_x, world_z at that end.
            YNAV_Pathfinder_Node start_node = destination_node_reference;
            YNAV_Pathfinder_Node finish_node = pathfinder_reference.nodes.Find_Nearest_By_XZ(world_x, world_z);


            if (finish_node != null)
            {

                // Set to -1 because the route is about to change.
                pathfinder_reference.path_mesh_scale = -1;







                if (!pathfinder_reference.Generate_Path(finish_node, start_node)) { errors = "failed to generate pt";  return; }
                pathfinder_reference.Decode_Path_ByDistanceMatch(start_node, true);


                if (pathfinder_reference.path.list.Count <= 0) { errors = "failed to decode pt";  return; }



                pathfinder_reference.Generate_Spline((float)15, world_x, world_z);




                // The length is measured along the spline, not summed from graph links, and is
                // truncated to whole metres for display.
                pathfinder_reference.metrics_path_length = pathfinder_reference.path_spline.Get_ctml_spline_length(100);
                pathfinder_reference.metrics_path_length_human_readable = ((int)(pathfinder_reference.metrics_path_length)).ToString() + "m";








                //max speed is 4.5 kmh == 1.25 ms, then estimate pseudo-time
                pathfinder_reference.metrics_path_seconds = pathfinder_reference.metrics_path_length / 1.25;


                ////hours

                int hours = (int)(pathfinder_reference.metrics_path_seconds / 3600);

                // Example: 1000 m takes 800 s, giving 0 hours, 13 minutes and 20 seconds, shown as
                // "13 min 20 sec " with a trailing space; zero parts are left out.
                int minutes = (int)(pathfinder_reference.metrics_path_seconds / 60 - hours * 60);
                int seconds = (int)(pathfinder_reference.metrics_path_seconds - hours * 3600 - minutes * 60);



                string human_readable_time = "";

                if (hours > 0)
                {

                    if (hours > 1)
                    {
                        human_readable_time += hours.ToString() + " hours ";

                    }
                    else
                    {
                        human_readable_time += hours.ToString() + " hour ";

                    }

                }


                if (minutes > 0)
                {

                    if (minutes > 1)
                    {
                        human_readable_time += minutes.ToString() + " min ";

                    }
                    else
                    {
                        human_readable_time += minutes.ToString() + " min ";

                    }

                }


                if (seconds > 0)
                {

                    if (seconds > 1)
                    {
                        human_readable_time += seconds.ToString() + " sec ";

                    }
                    else
                    {
                        human_readable_time += seconds.ToString() + " sec ";
                    }

                }



                pathfinder_reference.metrics_path_seconds_human_readable = human_readable_time;





                // Marker size scales with world_d: point size world_d / 150 and a gap twice that,
                // so world_d 300 gives size 2 and gap 4.
                pathfinder_reference.Generate_Path_Mesh_As_Arrows((float)((world_d / 300) * 2), (float)((((world_d / 300) * 2) * 2)));



            }
            else
            {

                errors = "cannot identify sn";


            }



        }
        catch (Exception e) { errors = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message; }
    }



}
