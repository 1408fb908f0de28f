/// <summary>
/// Ids of the other-string table.
/// </summary>
public enum OtherStrMessage
{
	MSG_IN_WARNING_INTERRUPT = 1,
	MSG_ERR_PARAM_ERROR = 2,
	MSG_ERR_DATA_ERROR = 3,
}
