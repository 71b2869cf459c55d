/// <summary>
/// The six cars of the garage, in the order PlayerData fills its car slots and GarageMenu shows them.
/// </summary>
public enum CarType
{
    Tachka1,
    Tachka2,
    Tachka3,
    Tachka4,
    Tachka5,
    Tachka6
}
