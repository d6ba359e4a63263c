// Stand-in for the Unity player: takes its screen options, builds what a new scene holds plus what this
// project attaches, calls each MonoBehaviour's Start once, then Update and the camera's OnRenderImage
// every frame (about 60 a second) until Application.Quit.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Player
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "-screen-width") Screen.width = int.Parse(args[i + 1]);
            if (args[i] == "-screen-height") Screen.height = int.Parse(args[i + 1]);
        }

        GameObject camera_object = new GameObject("Main Camera");
        Camera camera = camera_object.AddComponent<Camera>();
        camera_object.AddComponent<FixedAspectRatio>();
        camera_object.AddComponent<OSMSharpnessController>().material = new Material(Shader.Find("Custom/OSMSharpness"));
        GameObject entry_object = new GameObject("Galrazo");
        entry_object.AddComponent<GalrazoDemosceneUnityEntryPoint>();

        MonoBehaviour[] behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();

        foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "Start");
        Console.WriteLine("camera rect: " + camera.rect.x + " " + camera.rect.y + " " + camera.rect.width + " " + camera.rect.height);

        RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
        RenderTexture destination = new RenderTexture(Screen.width, Screen.height, 24);
        while (!Application.quitRequested)
        {
            foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "Update");
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject == camera_object) Call(behaviour, "OnRenderImage", source, destination);
            }
            Thread.Sleep(16);
        }
        return 0;
    }

    /// <summary>Unity finds these private methods by name; a behaviour without one is skipped.</summary>
    private static void Call(MonoBehaviour behaviour, string method_name, params object[] arguments)
    {
        MethodInfo method = behaviour.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return;
        try
        {
            method.Invoke(behaviour, arguments);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException.Message);
        }
    }
}
