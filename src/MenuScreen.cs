/// <summary>
/// Menu screen identifiers; LEADERBOARDS is the only value, numbered zero.
/// </summary>
public enum MenuScreen
{
	LEADERBOARDS = 0,
}
