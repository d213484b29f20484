/// <summary>
/// Names three panel kinds, numbered by position: TxPanel 0, ResultPanel 1, OfflinePanel 2.
/// </summary>
public enum PanelType
{
    TxPanel,
    ResultPanel,
    OfflinePanel
}
