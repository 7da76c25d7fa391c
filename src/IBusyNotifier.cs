/*
 * Busy-state contract with manual Start/Stop, an action-taking Start, and bool completion
 * subscriptions.
 */
using System;
using Morph.CSContracts;

internal interface IBusyNotifier {
    void Start();
    void Stop();
    bool Start(Action action);
    void SubscribeCompleted(ObjectEventHandler<bool> handler);
    void UnsubscribeCompleted(ObjectEventHandler<bool> handler);
}
