/*
 * Runs the demo as a fixed timeline. Load first loads the materials and the audio source and
 * soundtrack, then builds every scene, registering each one in scenes and giving it a
 * playback-time window in sequences, and finally creates the main camera. On every frame, Render
 * finds the window that holds the current playback time and shows only that window's scene. It
 * maps the time into that scene's own range, renders the scene, and quits at 266 s.
 */
using System;
using System.Reflection;

public class DMS_Galrazo : DMS {
    public YEngineTexture texture_fluff_pink { get; set; }
    public YEngineTexture texture_fluff_blue { get; set; }
    public YEngineTexture texture_fluff_white { get; set; }

    /// <summary>
    /// Each material is also added to engine.materials. Scenes look materials up there by id (for
    /// example "texca"), so Load_Materials must run before Load_Scenes.
    /// </summary>
    public YEngineMaterial material_std { get; set; }
    public YEngineMaterial material_particle { get; set; }
    public YEngineMaterial material_colora { get; set; }
    public YEngineMaterial material_texa { get; set; }
    public YEngineMaterial material_texca { get; set; }

    /// <summary>
    /// Scene instances are kept as properties so scenes can reach each other through the DMS. For
    /// example, Burn1 reads scene_skyscape while it is being constructed.
    /// </summary>
    public Galrazo_Scene_Intro scene_intro { get; set; }
    public Galrazo_Scene_GrowIntro scene_growintro { get; set; }
    public Galrazo_Scene_Grow scene_grow { get; set; }
    public Galrazo_Scene_GrowPrologue scene_grow_prologue { get; set; }
    public Galrazo_Scene_Romance scene_romance { get; set; }
    public Galrazo_Scene_Fallthrought scene_fallthrough { get; set; }
    public Galrazo_Scene_Depth scene_depth { get; set; }
    public Galrazo_Scene_Burn1 scene_burn1 { get; set; }
    public Galrazo_Scene_Skyscape scene_skyscape { get; set; }
    public Galrazo_Scene_Packaging scene_packaging { get; set; }
    public Galrazo_Scene_Rocket scene_rocket { get; set; }
    public Galrazo_Scene_Rocket2 scene_rocket2 { get; set; }
    public Galrazo_Scene_Rocket_Controls scene_rocket_controls { get; set; }
    public Galrazo_Scene_Rocket_Tracers scene_rocket_tracers { get; set; }
    public Galrazo_Scene_Rocket_Hatch scene_rocket_hatch { get; set; }
    public Galrazo_Scene_Rocket_Window scene_rocket_window { get; set; }
    public Galrazo_Scene_Rocket_Handfire scene_rocket_handfire { get; set; }
    public Galrazo_Scene_Spacetravel_Diagram scene_space_diagram { get; set; }
    public Galrazo_Scene_Lander scene_lander { get; set; }
    public Galrazo_Scene_Spacetraverl_Seed scene_seed { get; set; }
    public Galrazo_Scene_Universe scene_universe { get; set; }
    public Galrazo_Scene_Universe_Title scene_universe_title { get; set; }

    public void Load_Materials() {
        try {
            material_std = engine.Create_Material("std");
            material_std.Create_From_Shader("Standard");
            engine.materials.Add(material_std);

            material_particle = engine.Create_Material("par");
            material_particle.Create_From_Shader("Particles/Standard Surface");
            engine.materials.Add(material_particle);

            material_colora = engine.Create_Material("colora");
            material_colora.Create_From_Shader("Custom/OSMColAZT");
            engine.materials.Add(material_colora);

            material_texa = engine.Create_Material("texa");
            material_texa.Create_From_Shader("Custom/OSMTexAZT");
            engine.materials.Add(material_texa);

            material_texca = engine.Create_Material("texca");
            material_texca.Create_From_Shader("Custom/OSMTexCAZT");
            engine.materials.Add(material_texca);
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public void Load_Media() {
        try {
            // Load_Materials and the audio calls below all go through engine, so a missing engine
            // is reported here by name rather than as a null dereference further down.
            if (engine == null) { throw new Exception("engine is null"); }

            Load_Materials();

            try {
                // Each audio step has its own wrapper, so a failure message reads from the outer
                // method name down to the exact step, e.g. "...Load_Media() - failed\nfailed to
                // load soundtrack\n...".
                audio_source = engine.Create_AudioSource("audio_source_main");
                audio_source.Create_Source();
            } catch (Exception e) { throw new Exception("audio source failed\n" + e.Message); }

            try {
                audio_track = engine.Create_AudioTrack("audio_track_main");
                // The track is only loaded here; playback is started later by the caller through
                // Playback_Start.
                audio_track.Load_By_Name("soundtrack", "");
            } catch (Exception e) { throw new Exception("failed to load soundtrack\n" + e.Message); }
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public void Load_Scenes() {
        try {
            texture_fluff_pink = engine.Create_Texture_From_Resource("fluffpink");
            texture_fluff_blue = engine.Create_Texture_From_Resource("fluffblue");
            texture_fluff_white = engine.Create_Texture_From_Resource("fluffwhite");

            // time sequence
            double i0 = (double)00.05;
            // Boundaries in seconds of playback time; consecutive scenes share an endpoint, so the
            // intro ends exactly where the grow intro begins.
            double i1 = (double)25.637;
            double i2 = (double)38.434;
            double i3 = (double)63.821;
            double i4 = (double)76.63;
            double i5 = (double)102.4;
            double i6 = (double)127.994;
            double i7 = (double)140.79;
            double i8 = (double)166.373;
            double i9 = (double)191.968;
            double i10 = (double)204.755;
            double i11 = (double)217.585;
            // Length of the rocket block i10..i11: 217.585 - 204.755 = 12.83 s, split below into
            // quarters for rocket, controls and hatch.
            double i12 = (double)(i11 - i10);
            double i13 = (double)230.325;
            // Length of the second rocket block i11..i13: 230.325 - 217.585 = 12.74 s.
            double i14 = (double)(i13 - i11);
            double i15 = (double)243.146;
            double i16 = (double)255.978;
            double i17 = (double)266.000;
            // Length of the space block i13..i15: 243.146 - 230.325 = 12.821 s, split into halves
            // and quarters below.
            double i18 = (double)(i15 - i13);

            // scene segments
            scene_intro = new Galrazo_Scene_Intro(this);
            scenes.Add(scene_intro);
            // Each scene is registered twice: in scenes, so Render can show or hide it, and in
            // sequences with its start and end time.
            sequences.Add(scene_intro, i0, i1);

            scene_growintro = new Galrazo_Scene_GrowIntro(this);
            scenes.Add(scene_growintro);
            sequences.Add(scene_growintro, i1, i2);

            scene_grow = new Galrazo_Scene_Grow(this);
            scenes.Add(scene_grow);
            sequences.Add(scene_grow, i2, i3);

            scene_grow_prologue = new Galrazo_Scene_GrowPrologue(this);
            scenes.Add(scene_grow_prologue);
            sequences.Add(scene_grow_prologue, i3, i4);

            scene_romance = new Galrazo_Scene_Romance(this);
            scenes.Add(scene_romance);
            sequences.Add(scene_romance, i4, i5);

            scene_fallthrough = new Galrazo_Scene_Fallthrought(this);
            scenes.Add(scene_fallthrough);
            sequences.Add(scene_fallthrough, i5, i6);

            scene_depth = new Galrazo_Scene_Depth(this);
            scenes.Add(scene_depth);
            sequences.Add(scene_depth, i6, i7);

            scene_skyscape = new Galrazo_Scene_Skyscape(this);
            scenes.Add(scene_skyscape);
            sequences.Add(scene_skyscape, i7, i8);

            // Burn1's constructor reads scene_skyscape's tree mesh, so it must be built after
            // scene_skyscape even though both are in the timeline anyway; swapping these blocks
            // would dereference a null scene.
            scene_burn1 = new Galrazo_Scene_Burn1(this);
            scenes.Add(scene_burn1);
            sequences.Add(scene_burn1, i8, i9);

            scene_packaging = new Galrazo_Scene_Packaging(this);
            scenes.Add(scene_packaging);
            sequences.Add(scene_packaging, i9, i10);

            scene_rocket = new Galrazo_Scene_Rocket(this);
            scenes.Add(scene_rocket);
            // Rocket takes the first quarter of the block, 204.755 to 207.963 s. Controls then
            // takes the middle half up to 214.378 s, and hatch takes the last quarter up to
            // 217.585 s.
            sequences.Add(scene_rocket, i10 + i12 * 0.000, i10 + i12 * 0.250);

            scene_rocket2 = new Galrazo_Scene_Rocket2(this);
            scenes.Add(scene_rocket2);
            sequences.Add(scene_rocket2, i11 + i14 * 0.000, i11 + i14 * 0.250);

            scene_rocket_controls = new Galrazo_Scene_Rocket_Controls(this);
            scenes.Add(scene_rocket_controls);
            sequences.Add(scene_rocket_controls, i10 + i12 * 0.250, i10 + i12 * 0.750);

            scene_rocket_hatch = new Galrazo_Scene_Rocket_Hatch(this);
            scenes.Add(scene_rocket_hatch);
            sequences.Add(scene_rocket_hatch, i10 + i12 * 0.750, i10 + i12 * 1.000);

            scene_rocket_handfire = new Galrazo_Scene_Rocket_Handfire(this);
            scenes.Add(scene_rocket_handfire);
            // Rocket2, handfire, tracers and window share the block i11..i13 in quarters. With i14 =
            // 12.74, handfire runs from about 220.77 to 223.96 s.
            sequences.Add(scene_rocket_handfire, i11 + i14 * 0.250, i11 + i14 * 0.500);

            scene_rocket_tracers = new Galrazo_Scene_Rocket_Tracers(this);
            scenes.Add(scene_rocket_tracers);
            sequences.Add(scene_rocket_tracers, i11 + i14 * 0.500, i11 + i14 * 0.750);

            scene_rocket_window = new Galrazo_Scene_Rocket_Window(this);
            scenes.Add(scene_rocket_window);
            sequences.Add(scene_rocket_window, i11 + i14 * 0.750, i11 + i14 * 1.000);

            scene_space_diagram = new Galrazo_Scene_Spacetravel_Diagram(this);
            scenes.Add(scene_space_diagram);
            // Diagram takes the first half of the space block, 230.325 to 236.736 s. Lander then
            // runs to 239.941 s, and seed runs from there to i15 = 243.146 s.
            sequences.Add(scene_space_diagram, i13 + i18 * 0.000, i13 + i18 * 0.500);

            scene_lander = new Galrazo_Scene_Lander(this);
            scenes.Add(scene_lander);
            sequences.Add(scene_lander, i13 + i18 * 0.500, i13 + i18 * 0.750);

            scene_seed = new Galrazo_Scene_Spacetraverl_Seed(this);
            scenes.Add(scene_seed);
            sequences.Add(scene_seed, i13 + i18 * 0.750, i15);

            scene_universe = new Galrazo_Scene_Universe(this);
            scenes.Add(scene_universe);
            sequences.Add(scene_universe, i15, i16);

            scene_universe_title = new Galrazo_Scene_Universe_Title(this);
            scenes.Add(scene_universe_title);
            // The title ends at i17 = 266 s, the same time at which Render quits.
            sequences.Add(scene_universe_title, i16, i17);
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public override void Load() {
        try {
            engine.Log("LOAD - start");
            Load_Media();
            Load_Scenes();

            // The camera is created only after the scenes are built. Scene Render methods reach it
            // through engine.camera.
            engine.camera = engine.Create_Camera("Main Camera");

            engine.Log("LOAD - finish");
            engine.Cursor_Hide();
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public override void Render() {
        try {
            // The frame time is refreshed first because scenes read frame_time_ms for their
            // per-frame steps, for example Burn1's particle phases.
            Update_Frame_Time();

            // Quit is requested but this frame still continues below; 266 matches i17.
            if (Playback_Time() >= 266) {
                engine.Quit();
            }

            // When a final audio time is set (positive), playback jumps back to audio_start_time
            // once it is reached, which loops the soundtrack.
            if (audio_final_time > 0 && Playback_Time() >= audio_final_time) {
                audio_source.Playback_Move(audio_start_time);
            }

            // The time is read once, so finding the window and normalizing within it use the same
            // value.
            double playback_time_s = Playback_Time();
            DMS_Sequence cs = sequences.Find(playback_time_s);
            // No window covers the time, for example before 0.05 s, so every scene is hidden and
            // nothing is rendered.
            if (cs == null) {
                foreach (DMS_Scene scene in scenes.list) {
                    scene.Hide();
                }
                return;
            }
            DMS_Scene cscene = cs.scene_reference;
            // Exactly one scene is shown per frame, and every other scene is explicitly hidden.
            foreach (DMS_Scene scene in scenes.list) {
                if (scene != cscene) {
                    scene.Hide();
                } else {
                    scene.Show();
                }
            }
            // Playback time becomes a fraction of the sequence window and is then expanded into
            // the scene's time range. At 222.36 s, handfire's window (220.77 to 223.955) gives a
            // fraction of 0.5.
            double world_time_norm = cs.world_time.Get_Normalized(playback_time_s);
            double scene_time = cs.scene_time.Denormalize(world_time_norm);
            cscene.Render(scene_time);
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    /// <summary>
    /// Fallthrough frames use this color and Color_Punk as flash colors.
    /// </summary>
    public YVector Color_Pink() {
        return YVector.Create_From_WebColorNormalized("#ff41fe", 1.0f);
    }

    public YVector Color_Punk() {
        return YVector.Create_From_WebColorNormalized("#41ffe1", 1.0f);
    }
}
