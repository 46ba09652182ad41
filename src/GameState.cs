/// <summary>
/// Game phase, Playing by default until SetGameover switches it to Gameover.
/// </summary>
public enum GameState
{
	Playing,
	Gameover
}
