// Rank score entries: the first three equal GameManager.GameMode, a tag match of team size N is N + 1.
public enum GameModeDetail
{
	Mode_Battle = 0,
	Mode_1on1 = 1,
	Mode_WorldTour = 2,
	Mode_TagMatch2VS2 = 3,
	Mode_TagMatch3VS3 = 4,
	Mode_TagMatch4VS4 = 5,
	Mode_TagMatch5VS5 = 6,
	Mode_TagMatch6VS6 = 7,
	Mode_TagMatch7VS7 = 8,
	Mode_TagMatch8VS8 = 9,
	Mode_TagMatch9VS9 = 10,
}
