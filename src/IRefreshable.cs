/// <summary>
/// Contract for any object that can redo its content on request.
/// </summary>
internal interface IRefreshable {
    void Refresh();
}
