// Page types of UIPopup_Upgrade.OpenPopup (1 character, 2 weapon, 3 skill).
public class UIPopupType
{
	public const int CharacterSkin = 1;
}
