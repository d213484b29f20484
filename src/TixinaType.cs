/// <summary>
/// Withdraw activity types, as the server numbers them (TixianConfigActivity.type).
/// </summary>
public enum TixinaType
{
    /// <summary>The new-user activity (0.3 yuan, once).</summary>
    Type_Special = 1
}
