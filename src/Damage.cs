using Belderix.Enum;

/// <summary>
/// One hit: its amount and the weapon that dealt it.
/// </summary>
public class Damage
{
    public float value;
    public InventoryType weapon;
}
