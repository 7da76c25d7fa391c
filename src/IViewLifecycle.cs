/// <summary>
/// Contract for views that expose paired Open and Close steps.
/// </summary>
internal interface IViewLifecycle {
    void Open();
    void Close();
}
