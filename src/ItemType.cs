namespace Assets.Scripts.Inventory
{
    /// <summary>
    /// What a task asks the player to carry; delivery tasks switch on the car's cargo.
    /// </summary>
    public enum ItemType
    {
        Default,
        No,
        LogDelivery,
        BarrelDelivery
    }
}
