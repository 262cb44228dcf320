/// <summary>
/// Values of Ball.shotType that the score code names: 4 is the swing (side spin) shot, 5 the spin
/// shot and 6 the smash, as Ball.CheckAndUpdateUserShotType sets them.
/// </summary>
public enum ShotType
{
    Spike = 4,
    TopSpin = 5,
    Smash = 6
}
