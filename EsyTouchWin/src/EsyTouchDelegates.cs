/*
 * Declares the handler signatures for handset key changes, handset discovery and completed key
 * sequences.
 */
namespace EsyTouchWin
{
    public delegate void EsyTouchKeyChangedEventHandler(object sender, EsyTouchKeyChangedEventArgs args);

    public delegate void EsyTouchFoundEventHandler(object sender, EsyTouchFoundEventArgs args);

    public delegate void DelegateCompleteEsyTouchKeySequence(object sender, CompleteEsyTouchKeySequenceEventArgs args);
}
