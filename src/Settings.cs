/// <summary>
/// Holds one static Music value, starting at 1, shared across the program.
/// </summary>
public class Settings
{
	public static float Music = 1;
}
