/*
 * Holds shared game state, with static fields reset in Awake, plus the sprite for each block index
 * and its score.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public static bool CanShoot;

	public static float BottomY;

	public static int Score;

	public const int MaxMerge = 10;

	public GameState GameState;

	public GridController GridController;

	public int MergeCount;

	public Sprite[] Sprites;

	private void Awake()
	{
		Instance = this;
		CanShoot = true;
		Score = 0;
	}

	public Sprite GetSpriteByIndex(int index)
	{
		return Sprites[index];
	}

	public int GetScoreByIndex(int index)
	{
		// Index 0 scores 2; index 3 scores 16.
		return (int)Mathf.Pow(2f, index + 1);
	}

	public void SetGameover()
	{
		GameState = GameState.Gameover;
	}
}
