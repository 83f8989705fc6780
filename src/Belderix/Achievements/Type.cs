namespace Belderix.Achievements
{
    /// <summary>
    /// Achievements whose progress is counted.
    /// </summary>
    public enum Type { Survive, WeaponPick }
}
