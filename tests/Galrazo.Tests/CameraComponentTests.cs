/*
 * Tests two camera components. FixedAspectRatio sets the camera's viewport rect in Start from the
 * screen size. OSMSharpnessController hands its pixel span and power to its material in
 * OnRenderImage. The Screen size is static, so Rect_For_Screen changes it only around Start and
 * then restores 1920×1080 for the tests that follow.
 */
using UnityEngine;
using Xunit;

public class CameraComponentTests
{
    private static Rect Rect_For_Screen(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject camera_object = new GameObject("aspect camera");
        Camera camera = camera_object.AddComponent<Camera>();
        ShowTests.Call(camera_object.AddComponent<FixedAspectRatio>(), "Start");
        Screen.width = 1920;
        Screen.height = 1080;
        return camera.rect;
    }

    [Fact]
    public void Fixed_Aspect_Letterboxes_Taller_And_Pillarboxes_Wider_Screens()
    {
        // The three cases match a 16:9 target, the ratio of the 1280×720 screen that fills the
        // whole rect. 1024/768 ≈ 1.333 over 1.778 gives a height of 0.75 and y = (1 − 0.75) / 2 =
        // 0.125. 2560/720 ≈ 3.556 gives a width of 1.778 / 3.556 = 0.5, centred at x = 0.25.
        Rect taller = Rect_For_Screen(1024, 768);
        Assert.Equal(new[] { 0f, 0.125f, 1f, 0.75f }, new[] { taller.x, taller.y, taller.width, taller.height });

        Rect wider = Rect_For_Screen(2560, 720);
        Assert.Equal(new[] { 0.25f, 0f, 0.5f, 1f }, new[] { wider.x, wider.y, wider.width, wider.height });

        Rect same = Rect_For_Screen(1280, 720);
        Assert.Equal(new[] { 0f, 0f, 1f, 1f }, new[] { same.x, same.y, same.width, same.height });
    }

    [Fact]
    public void Sharpness_Hands_Its_Parameters_To_The_Material_Each_Frame()
    {
        OSMSharpnessController sharpness = new GameObject("sharp camera").AddComponent<OSMSharpnessController>();
        RenderTexture source = new RenderTexture(1920, 1080, 24);
        // This first call runs with no material assigned. ShowTests.Call lets exceptions through,
        // so the test passes only if that frame returns without throwing.
        ShowTests.Call(sharpness, "OnRenderImage", source, source);

        sharpness.material = new Material(Shader.Find("Custom/OSMSharpness"));
        sharpness.pixel_span = 2f;
        sharpness.pixel_power = 3f;
        ShowTests.Call(sharpness, "OnRenderImage", source, source);

        // The span is given in pixels and divided by the 1920×1080 size, so 2 becomes 2/1920
        // across and 2/1080 down.
        Assert.Equal(2f / 1920f, sharpness.material.GetFloat("_SharpnessWidth"));
        Assert.Equal(2f / 1080f, sharpness.material.GetFloat("_SharpnessHeight"));
        Assert.Equal(3f, sharpness.material.GetFloat("_SharpnessPower"));
    }
}
