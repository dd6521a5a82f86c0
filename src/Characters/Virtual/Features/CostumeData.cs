/// <summary>
/// Pairs a shirt ID with a hat ID, both set by the constructor.
/// </summary>
public class CostumeData
{
	public int shirtID = -1;
	public int hatID = -1;

	public CostumeData(int aShirtID, int aHatID)
	{
		shirtID = aShirtID;
		hatID = aHatID;
	}
}
