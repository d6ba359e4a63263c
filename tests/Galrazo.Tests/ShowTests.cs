/*
 * Runs the whole demo in-process. Start_Show creates a camera and the entry point, calls Start by
 * reflection and reads the private demosystem field to reach the DMS_Galrazo show. Tests then move
 * audio playback and call Update to check which scene's group is active and holds meshes, and that
 * slots do not overlap. They also check material colours and render queues. Tests run one at a
 * time, since they share static state such as the Screen size, Application.quitRequested and the
 * objects FindObjectsOfType returns.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShowTests
{
    /// <summary>Calls a method that Unity finds by name, as the player does.</summary>
    internal static void Call(object target, string method_name, params object[] arguments)
    {
        // Unlike the player's Call, a missing method throws here, and an exception from the called
        // method reaches the test as TargetInvocationException. The test therefore fails instead
        // of logging.
        target.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
    }

    private static bool Is_Under(GameObject game_object, GameObject group)
    {
        // Walks up the parent chain starting from the object itself, so an object counts as under
        // its own group.
        for (Transform t = game_object.transform; t != null; t = t.parent)
        {
            if (t.gameObject == group) return true;
        }
        return false;
    }

    private static DMS_Galrazo Start_Show(out GalrazoDemosceneUnityEntryPoint entry)
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        entry = new GameObject("Galrazo").AddComponent<GalrazoDemosceneUnityEntryPoint>();
        Call(entry, "Start");
        // Reads the private field by name, so renaming demosystem breaks every test here.
        return (DMS_Galrazo)typeof(GalrazoDemosceneUnityEntryPoint).GetField("demosystem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(entry);
    }

    private static Material Material_Of(YEngineMeshObject mesh_object)
    {
        return ((YEngineMeshObject_Unity)mesh_object).mesh_renderer_reference.material;
    }

    [Fact]
    public void Each_Scene_Is_Shown_Alone_In_Its_Slot_With_Its_Meshes_Filled()
    {
        DMS_Galrazo show = Start_Show(out GalrazoDemosceneUnityEntryPoint entry);

        Assert.Equal(22, show.sequences.list.Count);
        Assert.NotNull(show.engine.camera);
        foreach (DMS_Sequence sequence in show.sequences.list)
        {
            // Denormalize turns the fraction 0.6 into a time inside the slot, away from both edges
            // where neighbouring slots meet.
            show.audio_source.Playback_Move(sequence.world_time.Denormalize(0.6));
            Call(entry, "Update");

            GameObject shown = ((YEngine_Group_Object_Unity)sequence.scene_reference.group).game_object;
            foreach (DMS_Scene scene in show.scenes.list)
            {
                Assert.Equal(scene == sequence.scene_reference, ((YEngine_Group_Object_Unity)scene.group).game_object.activeSelf);
            }
            int filled = 0;
            // FindObjectsOfType returns meshes from every scene, so only filters under the shown
            // scene's group are counted.
            foreach (MeshFilter filter in Object.FindObjectsOfType<MeshFilter>())
            {
                if (Is_Under(filter.gameObject, shown) && filter.mesh.vertices.Length > 0) filled++;
            }
            Assert.True(filled > 0, sequence.scene_reference.GetType().Name + " shows no mesh with vertices");
        }

        show.audio_source.Playback_Move(266);
        Call(entry, "Update");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Slots_Follow_Each_Other_Without_Overlap_Until_The_End()
    {
        DMS_Galrazo show = Start_Show(out _);
        List<DMS_Sequence> slots = new List<DMS_Sequence>(show.sequences.list);
        // Slots are sorted by start time before comparing neighbours, rather than kept in the
        // order they were added. The 1e-9 tolerance covers floating-point rounding at shared
        // edges.
        slots.Sort((a, b) => a.world_time.time_from.CompareTo(b.world_time.time_from));
        for (int i = 1; i < slots.Count; i++)
        {
            Assert.True(slots[i - 1].world_time.time_to <= slots[i].world_time.time_from + 1e-9, slots[i - 1].scene_reference.GetType().Name + " runs into " + slots[i].scene_reference.GetType().Name);
        }
        // The slot holding 230.3 ends at 230.325. Ranges are half-open, so 230.325 itself already
        // belongs to the space diagram's slot.
        Assert.Equal(230.325, show.sequences.Find(230.3).world_time.time_to, 6);
        Assert.Same(show.scene_space_diagram, show.sequences.Find(230.325).scene_reference);
    }

    [Fact]
    public void Intro_Title_Fades_Out_And_Shapers_Sit_Above_Their_Backgrounds()
    {
        DMS_Galrazo show = Start_Show(out _);
        show.scene_intro.Render(0.5);
        Assert.True(((YEngine_Group_Object_Unity)show.scene_intro.title.group).game_object.activeSelf);
        Assert.Equal(0.75f, Material_Of(show.scene_intro.title.mesh_text).GetVector("_Color").w, 5);

        foreach (YEngineMeshObject[] pair in new[] {
            new[] { show.scene_growintro.shaper.meshobject_background, show.scene_growintro.shaper.meshobject_shaper },
            new[] { show.scene_grow_prologue.shaper.meshobject_background, show.scene_grow_prologue.shaper.meshobject_shaper },
            new[] { show.scene_seed.meshobject_background, show.scene_seed.meshobject_shaper } })
        {
            // Each background sits in queue 1000 and its shaper in 1001, so the shaper draws
            // after, and over, its background.
            Assert.Equal(1000, Material_Of(pair[0]).renderQueue);
            Assert.Equal(1001, Material_Of(pair[1]).renderQueue);
        }
    }
}
