/// <summary>
/// The store of the player's resources: amounts, enchants and the last life restored.
/// </summary>
public interface PlayerWealth
{
}
