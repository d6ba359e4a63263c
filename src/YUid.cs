/*
 * Issues increasing 64-bit ids starting at 1; Get_Next returns them as uppercase hex, so 10
 * becomes "A".
 */
using System;

public class YUID
{
    protected Int64 current_value = 0;

    public Int64 Get_Next_Int()
    {
        current_value++;
        return current_value;
    }

    public string Get_Next()
    {
        return Get_Next_Int().ToString("X");
    }

    public void Reset()
    {
        current_value = 0;
    }
}
