/// <summary>
/// Two kinds of ground; Normal is value zero, so the default.
/// </summary>
public enum SurfaceType
{
    Normal,
    Sand
}
