/// <summary>
/// A colours-by-numbers category for SelectGeneratorCBN: its number and how many pictures it has.
/// </summary>
[System.Serializable]
public class Category
{
	public int number;
	public int numberOfElements;
}
