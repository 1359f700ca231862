public enum AdsType
{
	startReward,
	openChest,
	shopCard,
	shopChest,
	gameEndReward,
	rotateReward,
	gameReviveWorldTour,
	gameReviveBattle,
	gameReviveTag,
}
