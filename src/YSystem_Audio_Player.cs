using System;
using System.Linq;
using System.Xml.Serialization;


// represents an instance of audio player with title + slider + playback controls
public class YSystem_Audio_Player
{
    /// <summary>
    /// Plain state holder for an audio player panel; engine code reads and writes these fields.
    /// </summary>
    public string title = ""; // something series-related
    public string sub_title = ""; // something track-related

    // track playback position:
    public Single current_position_normalized; // current position normalized to 0..1 from start to end

    public bool is_autoplay = false;
    public bool is_visible = false; // initally not visible - must be activated!

    public string track_id = ""; // to know which track is played > why not position ? anyway - KISS in this respect! reduce complexity - might be added lated for more seemless experience:
}
