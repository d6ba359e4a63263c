/*
 * Holds one language's text with its code and a modification tag.
 */
using UnityEngine;

public class Yolka_Object_Text
{

    public string language_code = "";
    public string text = "";

    public string modified_tag = "";

    public Yolka_Object_Text()
    {
    }

}
