// IDs of Table_Language rows that the code names.
public class LanguageTableDefine
{
	public class eTable
	{
		public const int eLT_MEGACOOL_SHARE_MESSAGE = 600;
	}
}
