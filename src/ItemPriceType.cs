public enum ItemPriceType
{
	gold = 0,
	gem = 1,
	inapp = 2,
	showAds = 3,
}
