/// <summary>
/// Holds a level's ids, name, icon image and RGB color values.
/// </summary>
public class HM_LevelItem
{
    public int LevelId;
    public int GameTypeId;
	public string Name;
	public string IconeImage;
	public int ColorR;
	public int ColorG;
	public int ColorB;
    public HM_LevelItem()
	{
    
	}
}
