/// <summary>
/// Adds nothing to Building_1 and inherits its random material swap unchanged.
/// </summary>
public class Building_2 : Building_1
{
}
