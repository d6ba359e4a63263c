/*
 * Wraps a list of audio tracks that the constructor creates empty; a failure there is rethrown
 * with the runtime class and method name in front of the original message.
 */
using System;
using System.Collections.Generic;

public class YEngineAudioTrackList
{
    public List<YEngineAudioTrack> list { get; set; }

    public YEngineAudioTrackList()
    {
        try
        {
            list = new List<YEngineAudioTrack>();
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                                "() - failed\n" + e.Message);
        }
    }
}
