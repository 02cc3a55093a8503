/// <summary>
/// String message names; the splash screen listens for the ITEM_PURCHASE value.
/// </summary>
public static class Messeges
{
	public const string GAME_OVER = "GAME_OVER";
	
	public const string RE_START_GAME = "RE_START_GAME";
	
	public const string ITEM_PURCHASE="ITEM_PURCHASE";

}
