namespace Belderix.Enum
{
    /// <summary>
    /// Every item the inventory knows: weapons, survival items and gifts.
    /// </summary>
    public enum InventoryType
    {
        None, Punch, Knife, Pistol, SMG, UMP42, ACR62, AWP48, CM901H, AR9, RPG, Grenade,
        Drinks, Foods, Shield, Health, Bomb, DefuseKit, Cash
    }

    /// <summary>
    /// Inventory screen group an item is listed under.
    /// </summary>
    public enum InventoryGroup { Weapon, Survival, Gift }

    /// <summary>
    /// Stat an item upgrade raises.
    /// </summary>
    public enum InventoryUpgradeType { Damage }

    /// <summary>
    /// Graphics quality level of the settings menu.
    /// </summary>
    public enum GraphicsSettings { Low, Medium, High }

    /// <summary>
    /// Kind of game (third-person shooter).
    /// </summary>
    public enum GameType { TPS }

    /// <summary>
    /// How the player's path through a mission is laid out.
    /// </summary>
    public enum PathType { Free }

    /// <summary>
    /// Player kind (no value is used yet).
    /// </summary>
    public enum PlayerType { }

    /// <summary>
    /// Input kind (no value is used yet).
    /// </summary>
    public enum InputType { }
}
