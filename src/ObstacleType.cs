/// <summary>
/// Lists obstacle kinds numbered implicitly from zero, so RiseZone equals 3.
/// </summary>
public enum ObstacleType
{
	ColorZone = 0,
	PassingWidth,
    Laser,
    RiseZone
}
