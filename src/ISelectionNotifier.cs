/*
 * Selection contract that applies export options, clears or refreshes, and raises bool change
 * events.
 */
using Morph.CSContracts;

internal interface ISelectionNotifier {
    void Apply(ExportOptions options);
    void ClearSelection();
    void Refresh();
    void SubscribeChanged(ObjectEventHandler<bool> handler);
    void UnsubscribeChanged(ObjectEventHandler<bool> handler);
}
