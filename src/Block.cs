/*
 * Component holding only the block index that Program.Shoot sets before handing it to a cell.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	public int Index;
}
