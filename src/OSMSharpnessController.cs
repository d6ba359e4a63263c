/*
 * Unity image effect that also runs in edit mode. Before each blit it passes the sharpening span
 * as a fraction of the screen size and a strength value to the material. Without a material, it
 * copies the frame unchanged.
 */
using UnityEngine;

[ExecuteAlways()]
public class OSMSharpnessController : MonoBehaviour
{
    public Material material;
    [Tooltip("Span size in pixels"), Range(0.5f, 16.0f)]
    public float pixel_span = 1.0f;
    [Tooltip("Overpower"), Range(0.01f, 4.0f)]
    public float pixel_power = 1.0f;
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (material != null)
        {
            // The pixel span becomes a fraction of screen width and height. For example, span 2 on
            // a 1920-pixel-wide screen gives about 0.00104.
            float width_inv = pixel_span / Screen.width;
            float height_inv = pixel_span / Screen.height;
            float power_of_sharp = pixel_power;
            material.SetFloat("_SharpnessWidth", width_inv);
            material.SetFloat("_SharpnessHeight", height_inv);
            material.SetFloat("_SharpnessPower", power_of_sharp);

            // The material blit happens only when a material is assigned.
            Graphics.Blit(source, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
