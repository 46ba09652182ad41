/*
 * Runs the game without a scene: Load builds the grid's objects and controllers, Shoot places a
 * numbered block in a cell and checks the board, and Run steps the engine so Update calls and
 * tweens play out. Main shoots each "row,coll,index" argument, runs two seconds, then prints the
 * grid, score and state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 60f;

	public static void Main(string[] args)
	{
		Load(6, 5, -4.5f);
		foreach (string shot in args)
		{
			int[] values = shot.Split(',').Select(int.Parse).ToArray();
			Shoot(values[0], values[1], values[2]);
			Run(2f);
			GridController grid = GridController.Instance;
			for (int row = 0; row < grid.NumRow; row++)
			{
				// An empty label prints as "." via PadLeft(1, '.'), and each value is then
				// right-aligned in six characters.
				Console.WriteLine(string.Concat(Enumerable.Range(0, grid.NumColl).Select(coll => grid.Cells[row, coll].TxtValue.text.PadLeft(1, '.').PadLeft(6))));
			}
			Console.WriteLine($"Score {GameController.Score}, {GameController.Instance.GameState}\n");
		}
	}

	public static void Load(int rows, int colls, float bottomY)
	{
		Engine.Unload();
		List<GameObject> loaded = new List<GameObject>();
		// Each object starts inactive so AddComponent runs no Awake before fields are set. The
		// final ForEach activates them in creation order, game object first, so
		// GridController.Awake finds NumRow, NumColl and every cell's Row and Coll already
		// assigned.
		GameObject Make(Transform parent)
		{
			GameObject gameObject = new GameObject();
			gameObject.SetActive(false);
			gameObject.transform.SetParent(parent);
			loaded.Add(gameObject);
			return gameObject;
		}
		GameController.BottomY = bottomY;
		GameObject game = Make(null);
		GameController controller = game.AddComponent<GameController>();
		controller.GridController = game.AddComponent<GridController>();
		controller.GridController.NumRow = rows;
		controller.GridController.NumColl = colls;
		controller.Sprites = Blanks<Sprite>(GameController.MaxMerge + 1);
		game.AddComponent<EffectPool>();
		game.AddComponent<SoundController>().EatSounds = Blanks<AudioClip>(3);
		game.AddComponent<AudioSource>();
		for (int i = 0; i < rows * colls; i++)
		{
			GameObject cellObject = Make(game.transform);
			// Cell 7 with 5 columns is row 1, column 2, at local position (2, -1, 0), so rows run
			// downward.
			cellObject.transform.localPosition = new Vector3(i % colls, -(i / colls), 0f);
			Cell cell = cellObject.AddComponent<Cell>();
			cell.Row = i / colls;
			cell.Coll = i % colls;
			cell.TxtValue = cellObject.AddComponent<TextMeshPro>();
			cell.SpriteRender = Make(cellObject.transform).AddComponent<SpriteRenderer>();
		}
		loaded.ForEach(gameObject => gameObject.SetActive(true));
	}

	public static void Shoot(int row, int coll, int index)
	{
		Block block = new GameObject().AddComponent<Block>();
		block.Index = index;
		GridController.Instance.Cells[row, coll].AddBlock(block);
		GridController.Instance.CheckBoard();
	}

	public static void Run(float seconds)
	{
		for (float time = 0f; time < seconds; time += FrameTime)
		{
			Engine.Frame(FrameTime);
		}
	}

	private static T[] Blanks<T>(int count) where T : new()
	{
		return Enumerable.Range(0, count).Select(_ => new T()).ToArray();
	}
}
