/// <summary>
/// Error codes the game sets itself in a server answer (0 is success).
/// </summary>
public enum EServerRetCode
{
    NetUnReachable = -1
}
