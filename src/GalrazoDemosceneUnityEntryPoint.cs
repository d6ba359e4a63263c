/*
 * A Unity component that builds the demo on a Unity engine, loads it, starts playback at the audio
 * start time, and renders it every frame.
 */
using System;
using UnityEngine;

public class GalrazoDemosceneUnityEntryPoint : MonoBehaviour {
    protected DMS_Galrazo demosystem;

    void Start() {
        demosystem = new DMS_Galrazo();
        demosystem.engine = new YEngine_Unity();
        demosystem.Load();
        demosystem.Playback_Start(demosystem.audio_start_time, Double.NaN);
    }

    void Update() {
        demosystem.Render();
    }
}
