/// <summary>
/// Holds the tag strings that colliders compare against, as the water and wind controllers do with
/// BALL; each value must match a tag set in the Unity project, because an Equals test against any
/// other string never matches.
/// </summary>
public class Tags {
    public const string TANK = "Tank";
    public const string BALL = "Ball";
    public const string METALCONTAINER = "MetalContainer";
    public const string DUMPSTER = "Dumpster";
    public const string SAND = "Sand";
    public const string WATER = "Water";
    public const string WINDOW = "Window";
    public const string ELEVATOR = "Elevator";
    public const string ELEVATORHAZARD = "ElevatorHazard";
    public const string FIRE = "Fire";
    public const string TOXICGOOE = "ToxicGooe";
    public const string HOLE = "Hole";
    public const string HOLE_WC = "HoleWC";
    public const string GROUND = "Ground";
    public const string BALCONYFENCE = "BalconyFence";
    public const string FLAGTOP = "FlagTop";
    public const string REDCAR = "RedCar";
    public const string BARREL = "Barrel";
    public const string BILBOARD = "Bilboard";
    public const string BOX = "Box";
    public const string PIPE = "Pipe";
    public const string PITCHED_BALCONY_HIT = "PitchedBalconyHit";
}
