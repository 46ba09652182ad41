/*
 * Holds one square of a number-merging grid: a tile level in BlockIndex, drawn as a sprite and the
 * text 2^(level+1). UpdateNeighbCell caches the four neighbours, which CheckMoveUp uses to slide a
 * tile into an empty cell above and CheckMerge uses to fuse equal tiles. IsMegring marks cells
 * that are mid-animation so that other checks skip them. When a merge pop finishes, control
 * returns to GridController.Instance.CheckBoard. GameController.CanShoot is cleared while a merge
 * runs and set again when a check finds nothing to merge.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Cell : MonoBehaviour
{
	public TextMeshPro TxtValue;

	private Transform _transform;

	public const float TimeToMerge = 0.2f;

	public int BlockIndex;

	public CellType Type;

	public int Row;

	public int Coll;

	public float CellSize;

	/// <summary>
	/// Neighbour links are null at grid edges and are set only by UpdateNeighbCell, so they must be
	/// refreshed after Row or Coll change.
	/// </summary>
	private Cell Top;

	private Cell Bottom;

	private Cell Left;

	private Cell Right;

	public bool IsMegring;

	/// <summary>
	/// Cached by GetNearCanEat; CheckMergeBig compares it between cells to choose which one absorbs
	/// the others.
	/// </summary>
	public int NumNearCanEat;

	public SpriteRenderer SpriteRender;

	private void Awake()
	{
		_transform = transform;
	}

	private void OnEnable()
	{
		SetEmpty();
	}

	/// <summary>
	/// BlockIndex is left untouched, so callers check Type before trusting it.
	/// </summary>
	public void SetEmpty()
	{
		TxtValue.text = string.Empty;
		SpriteRender.sprite = null;
		Type = CellType.None;
	}

	private void Update()
	{
		// The CanShoot test keeps tiles that cross BottomY during a merge from ending the game.
		if (GameController.Instance.GameState == GameState.Playing && GameController.CanShoot && Type == CellType.Number && _transform.position.y < GameController.BottomY)
		{
			GameController.Instance.SetGameover();
		}
	}

	public void UpdateNeighbCell()
	{
		// Looks the controller up lazily in case this runs before the instance is assigned.
		if (GameController.Instance == null)
		{
			GameController.Instance = FindObjectOfType<GameController>();
		}
		if (Coll > 0)
		{
			Left = GameController.Instance.GridController.Cells[Row, Coll - 1];
		}
		else
		{
			Left = null;
		}
		if (Coll < GameController.Instance.GridController.NumColl - 1)
		{
			Right = GameController.Instance.GridController.Cells[Row, Coll + 1];
		}
		else
		{
			Right = null;
		}
		if (Row > 0)
		{
			Top = GameController.Instance.GridController.Cells[Row - 1, Coll];
		}
		else
		{
			Top = null;
		}
		if (Row < GameController.Instance.GridController.NumRow - 1)
		{
			Bottom = GameController.Instance.GridController.Cells[Row + 1, Coll];
		}
		else
		{
			Bottom = null;
		}
	}

	public void ResetCell()
	{
		SetEmpty();
		IsMegring = false;
		// Kills any pending pop tween so that its completion callback cannot later reset IsMegring
		// or call CheckBoard.
		SpriteRender.transform.DOKill();
		SpriteRender.transform.localScale = Vector3.one;
	}

	public void AddBlock(Block block)
	{
		Type = CellType.Number;
		BlockIndex = block.Index;
		UpdateSprite();
	}

	public bool CheckMoveUp()
	{
		if (Type == CellType.Number && Top != null && Top.Type != CellType.Number && !Top.IsMegring && !IsMegring)
		{
			// Top takes the tile data at once, but its sprite changes only when the ghost arrives;
			// GridController.NumBlockMoving is decremented at that point.
			Top.BlockIndex = BlockIndex;
			Top.Type = CellType.Number;
			Transform mergeEffect = EffectPool.Instance.GetMergeEffect1();
			// The sprite is copied to the ghost before SetEmpty clears it.
			mergeEffect.GetComponent<SpriteRenderer>().sprite = SpriteRender.sprite;
			SetEmpty();
			mergeEffect.position = transform.position;
			mergeEffect.localScale = Vector3.one;
			mergeEffect.SetParent(GameController.Instance.GridController.Trans);
			mergeEffect.DOLocalMove(Top.transform.localPosition, TimeToMerge).OnComplete(delegate
			{
				EffectPool.Pool.Despawn(mergeEffect);
				Top.UpdateSprite();
				GridController.NumBlockMoving--;
			});
			return true;
		}
		return false;
	}

	public void CheckMergeBig()
	{
		Cell cell = this;
		// Right is tested last, so it wins when both sides qualify. For example, with this at 1,
		// Left at 2 and Right at 1, Right is chosen because 1 <= 1.
		if (Left != null && Left.Type == CellType.Number && Left.BlockIndex == BlockIndex && NumNearCanEat <= Left.NumNearCanEat && !IsMegring && !Left.IsMegring)
		{
			cell = Left;
		}
		if (Right != null && Right.Type == CellType.Number && Right.BlockIndex == BlockIndex && NumNearCanEat <= Right.NumNearCanEat && !IsMegring && !Right.IsMegring)
		{
			cell = Right;
		}
		cell.CheckMerge();
	}

	public bool CheckMerge()
	{
		bool result = false;
		bool sideMatch = false;
		int numMatch = 0;
		List<Cell> matches = new List<Cell>();
		if (Left != null && Left.Type == CellType.Number && Left.BlockIndex == BlockIndex && !Left.IsMegring && !IsMegring)
		{
			numMatch++;
			sideMatch = true;
			matches.Add(Left);
		}
		if (Right != null && Right.Type == CellType.Number && Right.BlockIndex == BlockIndex && !Right.IsMegring && !IsMegring)
		{
			numMatch++;
			sideMatch = true;
			matches.Add(Right);
		}
		if (Top != null && Top.Type == CellType.Number && Top.BlockIndex == BlockIndex && !Top.IsMegring && !IsMegring)
		{
			numMatch++;
			matches.Add(Top);
		}
		// Tiles already at MaxMerge never merge.
		if (BlockIndex < GameController.MaxMerge)
		{
			// With a side match, every match flows into this cell, which gains one level per
			// match. For example, level 2 (showing 8) with matching Left and Top goes to level 4
			// (showing 32).
			if (sideMatch)
			{
				if (numMatch == 1)
				{
					AddMergeValue(1);
				}
				else if (numMatch == 2)
				{
					AddMergeValue(2);
				}
				else
				{
					AddMergeValue(3);
				}
				foreach (Cell match in matches)
				{
					match.MergeToCell(this);
				}
				MergeCell();
				result = true;
			}
			else if (numMatch > 0)
			{
				// With only Top matching, this tile slides up and Top gains the level.
				Top.AddMergeValue(1);
				MergeToCell(Top);
				Top.MergeCell();
				result = true;
			}
		}
		if (!result)
		{
			GameController.CanShoot = true;
		}
		if (result)
		{
			GameController.CanShoot = false;
			GameController.Instance.MergeCount++;
		}
		return result;
	}

	public void AddMergeValue(int value)
	{
		BlockIndex += value;
		// Clamped to MaxMerge, and score is added for the resulting level.
		if (BlockIndex > GameController.MaxMerge)
		{
			BlockIndex = GameController.MaxMerge;
		}
		GameController.Score += GameController.Instance.GetScoreByIndex(BlockIndex);
	}

	public void MergeCell()
	{
		IsMegring = true;
		// ignoreTimeScale lets the delayed pop run even while time is scaled or paused.
		DOVirtual.DelayedCall(0.1f, delegate
		{
			Transform mergeEffect2 = EffectPool.Instance.GetMergeEffect2();
			mergeEffect2.position = _transform.position;
			SoundController.Instance.PlayEatSound(GameController.Instance.MergeCount);
			GameController.CanShoot = false;
			// The tile pops from zero scale, and its completion ends IsMegring so the board can be
			// checked again.
			SpriteRender.transform.localScale = Vector3.zero;
			SpriteRender.transform.DOScale(Vector3.one, 0.23f).SetEase(Ease.OutBack).OnComplete(delegate
			{
				IsMegring = false;
				GridController.Instance.CheckBoard();
				GameController.Instance.GridController.SubTargetPosition(0.15f);
			});
			Transform mergeEffect = EffectPool.Instance.GetMergeEffect1();
			mergeEffect.position = transform.position;
			mergeEffect.SetParent(GameController.Instance.GridController.Trans);
			mergeEffect.GetComponent<SpriteRenderer>().sprite = SpriteRender.sprite;
			mergeEffect.localScale = Vector3.one;
			mergeEffect.DOScale(1.1f, TimeToMerge).SetEase(Ease.OutBack, 10f).OnComplete(delegate
			{
				UpdateSprite();
				EffectPool.Pool.Despawn(mergeEffect);
			});
		}, ignoreTimeScale: true);
	}

	public void MergeToCell(Cell cell)
	{
		IsMegring = true;
		// The source cell clears only after the delay; meanwhile, IsMegring keeps it out of other
		// checks.
		DOVirtual.DelayedCall(0.1f, delegate
		{
			Transform mergeEffect = EffectPool.Instance.GetMergeEffect1();
			mergeEffect.GetComponent<SpriteRenderer>().sprite = SpriteRender.sprite;
			mergeEffect.position = transform.position;
			mergeEffect.localScale = Vector3.one;
			mergeEffect.SetParent(GameController.Instance.GridController.Trans);
			mergeEffect.DOLocalMove(cell.transform.localPosition, TimeToMerge).OnComplete(delegate
			{
				EffectPool.Pool.Despawn(mergeEffect);
				IsMegring = false;
			});
			SetEmpty();
		}, ignoreTimeScale: true);
	}

	public void UpdateSprite()
	{
		SpriteRender.sprite = GameController.Instance.GetSpriteByIndex(BlockIndex);
		// Level 0 shows 2 and level 3 shows 16.
		TxtValue.text = Mathf.Pow(2f, BlockIndex + 1).ToString();
	}

	public void UpdateState()
	{
		if (Type == CellType.Number)
		{
			UpdateSprite();
		}
		else
		{
			SpriteRender.sprite = null;
		}
	}

	public int GetNearCanEat()
	{
		// Unlike CheckMerge, this ignores IsMegring, and it never counts Bottom.
		NumNearCanEat = 0;
		if (Top != null && Top.Type == CellType.Number && Top.BlockIndex == BlockIndex)
		{
			NumNearCanEat++;
		}
		if (Left != null && Left.Type == CellType.Number && Left.BlockIndex == BlockIndex)
		{
			NumNearCanEat++;
		}
		if (Right != null && Right.Type == CellType.Number && Right.BlockIndex == BlockIndex)
		{
			NumNearCanEat++;
		}
		return NumNearCanEat;
	}
}
