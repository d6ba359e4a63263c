/// <summary>
/// Boxes a YVector_Position_Cross_Direction value in a class and sets its position, cross,
/// direction and up vectors to NaN on construction.
/// </summary>
public class YVector_Position_Cross_Direction_Class
{
    public YVector_Position_Cross_Direction data;

    public YVector_Position_Cross_Direction_Class()
    {
        data.position.Set_NaN();
        data.cross.Set_NaN();
        data.direction.Set_NaN();
        data.up.Set_NaN();
    }
}
