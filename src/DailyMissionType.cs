public enum DailyMissionType
{
	battleWin,
	doBattle,
	getHPItem,
	hitEnemy,
	openChest,
	upgrade,
}
