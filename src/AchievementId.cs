/// <summary>
/// Eleven achievement identifiers, numbered 0 (FeatherDuster) through 10 (Revive100) in declaration
/// order.
/// </summary>
public enum AchievementId
{
	FeatherDuster,
	WholeBird,
	PillowFight,
	GoodClimber,
	SuperCat,
	MarathonCat,
	FirstBuy,
	Shopper,
	NewFriend,
	CatLover,
	Revive100
}
