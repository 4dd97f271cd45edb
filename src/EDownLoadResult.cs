/// <summary>
/// Result of a resource or bundle load.
/// </summary>
public enum EDownLoadResult
{
    EN_SUCCESS,
    EN_FAILED,
}
