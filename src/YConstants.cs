/// <summary>
/// Shared numeric constants of the library.
/// </summary>
public static class YConstants
{
    public const double PI = System.Math.PI;
}
