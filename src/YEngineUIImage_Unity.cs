/*
 * Unity-side UI image type that adds nothing to its base class.
 */
using UnityEngine;

public class YEngineUIImage_Unity : YEngineUIImage
{
}
