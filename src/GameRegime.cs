/// <summary>
/// Game mode: Story fixes the car per level, Career plays the player's current car, and
/// TaskAcceptScreen plays the car the task asks for.
/// </summary>
public enum GameRegime
{
    Story,
    Career,
    TaskAcceptScreen
}
