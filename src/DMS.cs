using System.Collections.Generic;
using System;
using System.Diagnostics;

/// <summary>
/// Root of a show: engine, scenes, sequences, layers, random source, frame timer and audio.
/// </summary>
public class DMS
{
    public YEngine engine { get; set; }   // engine
    public DMS_Scene_List scenes { get; set; }     // scene list
    public DMS_Sequence_List sequences { get; set; }
    public DMS_Layer_Mixer layer_mixer { get; set; }
    public float audio_start_time { get; set; }   // used for after hijack position reset
    public float audio_final_time { get; set; }   // should be set with default audio length
    public string last_scene_id_renfered { get; set; } = "";   // store what scene was renedered last frame to reset scene if needed

    public YRandom rnd = new YRandom();
    public Stopwatch stopwatch = Stopwatch.StartNew();
    public long stopwatch_last;
    public float frame_time_ms;

    public YEngineAudioSource audio_source;
    public YEngineAudioTrack audio_track;

    public DMS()
    {
        try
        {
            // engine stays null until assigned. Scenes, logging and the spline loaders all read
            // it.
            engine = null;
            scenes = new DMS_Scene_List();
            sequences = new DMS_Sequence_List();
            layer_mixer = new DMS_Layer_Mixer();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public void Update_Frame_Time()
    {
        long induced_stopwatch_current = stopwatch.ElapsedMilliseconds;
        // Running average that halves the old weight each frame. Example: old 16 ms and a 20 ms
        // delta give 18 ms.
        frame_time_ms = (frame_time_ms + (induced_stopwatch_current - stopwatch_last)) / 2;   
        stopwatch_last = induced_stopwatch_current;
    }

    /// <summary>
    /// load dms - scenes, sequences, mixers
    /// </summary>
    public virtual void Load()
    {
        // put here load routines like 
        // - add scene and link their render methods (renders and volume update handlers) signal (start, time, length)
        // - add timeline objects
        // - load geometry and resources
        // - etc...
    }

    /// <summary>
    /// start time is offset, offset will make audio playback to start from this time
    /// </summary>
    /// <param name="start_time"></param>
    /// <param name="loop_time"></param>
    public virtual void Playback_Start(double start_time = double.NaN, double loop_time = double.NaN)
    {
        try
        {
            // A missing source or track is only logged; playback silently does not start.
            if (audio_source == null)
            {
                engine.Log("ERROR - audio source is null");
                return;
            }
            if (audio_track == null)
            {
                engine.Log("ERROR - audio track is null");
                return;
            }
            // start playing
            audio_source.Playback_Start(audio_track);
            // move to start time
            if (!double.IsNaN(start_time)) { audio_source.Playback_Move(start_time); } 
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public virtual double Playback_Time()
    {
        // NaN here makes DMS_Sequence_List.Find return null and DMS_Time_Range.is_Hit return
        // false.
        if (audio_source == null) { return double.NaN; }
        return audio_source.Playback_Time(false);
    }
    public virtual void Playback_Stop()
    {
        if (audio_source != null)
        {
            audio_source.Playback_Stop();
        }
    }

    public virtual void Render()
    {
    }
    public YSpline Load_Spline_From_Yolka_Format_Resource_XML(string xmlname)
    {
        string xml = engine.Resources_Get_XML(xmlname);
        YNode request = new YNode("", "");
        request.Load_From_Xml_String(xml);
        YNode node_points = request.Find_By_Name("points");
        if (node_points == null) { engine.Log("ERROR - <points> not found in " + xmlname); }
        YSpline spline_new = new YSpline(xmlname);
        spline_new.Set_From_Node(node_points);
        spline_new.Append_Border_Points_For_CTML_Spline();
        return spline_new;
    }

    public List<YSpline> Load_Splines_From_Yolka_Format_Resource_XML(string xmlname)
    {
        string xml = engine.Resources_Get_XML(xmlname);
        YNode request = new YNode("", "");
        request.Load_From_Xml_String(xml);
        xml = null;
        List<YNode> node_points_s = request.Find_By_Name_All("points");
        // Throws only when no <points> node exists. Empty nodes are skipped below, so the result
        // can still be empty.
        if (node_points_s.Count <= 0) throw new Exception("no points in " + xmlname);
        List<YSpline> newsplines = new List<YSpline>();
        engine.Log("loading " + node_points_s.Count + " splines in a pack = " + xmlname);
        // Unlike the single-spline loader, these splines get no border points appended.
        foreach (YNode node_points in node_points_s)
            if (node_points.count > 0)
            {
                YSpline spline_new = new YSpline(xmlname);
                spline_new.Set_From_Node(node_points);
                newsplines.Add(spline_new);
            }
        return newsplines;
    }
}
