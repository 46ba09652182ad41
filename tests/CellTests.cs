/*
 * Plays short scripted games through Program. Each test reloads a fresh grid, shoots blocks, steps
 * frames, and checks labels, cell types, score, CanShoot or game state. A block of index n shows
 * 2^(n+1).
 */
using UnityEngine;
using Xunit;

public class CellTests
{
	private static Cell At(int row, int coll)
	{
		return GridController.Instance.Cells[row, coll];
	}

	[Fact]
	public void LandedBlockShowsItsNumberAndSprite()
	{
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, 3);
		Assert.Equal("16", At(0, 0).TxtValue.text);
		Assert.Same(GameController.Instance.Sprites[3], At(0, 0).SpriteRender.sprite);
	}

	[Fact]
	public void TwoEqualTilesSideBySideMerge()
	{
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, 0);
		Program.Shoot(0, 1, 0);
		Assert.False(GameController.CanShoot);
		Program.Run(1f);
		Assert.Equal("4", At(0, 1).TxtValue.text);
		Assert.Equal(CellType.None, At(0, 0).Type);
		// Score 4 is GetScoreByIndex(1), the index of the merged tile.
		Assert.Equal(4, GameController.Score);
		Assert.True(GameController.CanShoot);
	}

	[Fact]
	public void ThreeEqualTilesMergeIntoTheMiddleOne()
	{
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, 1);
		Program.Shoot(0, 2, 1);
		Program.Shoot(0, 1, 1);
		Program.Run(1f);
		Assert.Equal("16", At(0, 1).TxtValue.text);
	}

	[Fact]
	public void TileMovesUpIntoEqualTileAndTilesBelowSlideUpIntoAChain()
	{
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, 1);
		Program.Shoot(0, 1, 2);
		Program.Shoot(2, 0, 1);
		Program.Shoot(2, 0, 0);
		Program.Run(3f);
		Assert.Equal("2", At(0, 0).TxtValue.text);
		Assert.Equal("16", At(0, 1).TxtValue.text);
		// The expected score is one merge to index 2 (8) and one to index 3 (16).
		Assert.Equal(8 + 16, GameController.Score);
	}

	[Fact]
	public void MergesStopAtMaxMerge()
	{
		int max = GameController.MaxMerge;
		string top = (1 << (max + 1)).ToString();
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, max - 1);
		Program.Shoot(0, 2, max - 1);
		Program.Shoot(0, 1, max - 1);
		Program.Run(1f);
		Program.Shoot(0, 0, max);
		Program.Run(1f);
		// With MaxMerge 10, top is 1 << 11 = 2048. Both index-10 tiles keep that value, and the
		// score counts only the first merge.
		Assert.Equal(top, At(0, 0).TxtValue.text);
		Assert.Equal(top, At(0, 1).TxtValue.text);
		Assert.Equal(1 << (max + 1), GameController.Score);
	}

	[Fact]
	public void TileBelowBottomEndsTheGameOnlyWhileShootingIsAllowed()
	{
		// One row of two cells at y 0 lies below BottomY 0.5. One frame in, the game is still
		// Playing, and the test expects Gameover only once shooting is allowed again.
		Program.Load(1, 2, 0.5f);
		Program.Shoot(0, 0, 0);
		Program.Shoot(0, 1, 0);
		Engine.Frame(Program.FrameTime);
		Assert.Equal(GameState.Playing, GameController.Instance.GameState);
		Program.Run(1f);
		Assert.Equal(GameState.Gameover, GameController.Instance.GameState);
	}

	[Fact]
	public void ResetCellStopsTheGrowAnimation()
	{
		Program.Load(6, 5, -4.5f);
		Program.Shoot(0, 0, 0);
		Program.Shoot(0, 1, 0);
		Program.Run(0.2f);
		At(0, 1).ResetCell();
		Engine.Frame(Program.FrameTime);
		// Scale 1 after one frame shows the grow tween stopped, and the grid afterwards stays at y
		// 0.
		Assert.Equal(1f, At(0, 1).SpriteRender.transform.localScale.x);
		Program.Run(1f);
		Assert.Equal(0f, GridController.Instance.Trans.localPosition.y);
	}
}
