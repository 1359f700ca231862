public enum AchieveType
{
	BattleWin,
	CharacterLv,
	DoBattle,
	GetHPItem,
	HitEnemy,
	OpenChest,
	SkillLv,
	Upgrade,
	WeaponLv,
}
