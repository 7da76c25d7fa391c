/// <summary>
/// Holder contract that reports readiness, returns its value as object, and resets.
/// </summary>
internal interface IValueHolder {
    bool IsReady();
    object GetValue();
    void Reset();
}
