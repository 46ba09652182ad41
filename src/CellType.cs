/// <summary>
/// Cell kind; GridController runs merge checks only on Number cells.
/// </summary>
public enum CellType
{
	None,
	Number
}
