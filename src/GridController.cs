/*
 * Keeps the cell grid and settles it after each change. CheckBoard lets cells move up, and while
 * any block is moving it returns and runs again from Update once the static count is back to zero.
 * Only then do cells look for neighbours to eat and start merges. SubTargetPosition tweens the
 * whole grid downward.
 */
using DG.Tweening;
using UnityEngine;

public class GridController : MonoBehaviour
{
	public static GridController Instance;

	public static int NumBlockMoving;

	public int NumRow;

	public int NumColl;

	public Cell[,] Cells;

	public Transform Trans;

	private Vector3 _targetPosition;

	private bool _waiting;

	private void Awake()
	{
		Instance = this;
		Trans = transform;
		_targetPosition = Trans.localPosition;
		// NumRow and NumColl must be set before Awake, and each child Cell is stored at its own
		// Row and Coll.
		Cells = new Cell[NumRow, NumColl];
		for (int i = 0; i < Trans.childCount; i++)
		{
			Cell cell = Trans.GetChild(i).GetComponent<Cell>();
			Cells[cell.Row, cell.Coll] = cell;
		}
		foreach (Cell cell in Cells)
		{
			cell.UpdateNeighbCell();
		}
	}

	private void Update()
	{
		if (_waiting && NumBlockMoving == 0)
		{
			_waiting = false;
			CheckBoard();
		}
	}

	public void CheckBoard()
	{
		foreach (Cell cell in Cells)
		{
			if (cell.CheckMoveUp())
			{
				NumBlockMoving++;
			}
		}
		if (NumBlockMoving > 0)
		{
			_waiting = true;
			return;
		}
		foreach (Cell cell in Cells)
		{
			cell.GetNearCanEat();
		}
		foreach (Cell cell in Cells)
		{
			if (cell.Type == CellType.Number)
			{
				cell.CheckMergeBig();
				if (!GameController.CanShoot)
				{
					return;
				}
			}
		}
	}

	public void SubTargetPosition(float value)
	{
		_targetPosition.y -= value;
		Trans.DOLocalMove(_targetPosition, Cell.TimeToMerge);
	}
}
