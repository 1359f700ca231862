// SkillNo in the tables = (int)SkillType.
public enum SkillType
{
	AT_FIELD = 1,
	CHAINHOOK,
	DECOY,
	DOUBLEJUMP,
	FART,
	FIRERING,
	FORCE,
	MINE,
	THORNS,
}
