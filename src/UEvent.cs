/// <summary>
/// Event types that the game's sprites dispatch.
/// </summary>
public class UEvent {
	public static string EVENT_MOUSE_UP = "mouse_up";
}
