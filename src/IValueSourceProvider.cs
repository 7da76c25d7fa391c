/// <summary>
/// Contract for types that hand out an IValueHolder on request.
/// </summary>
internal interface IValueSourceProvider {
    IValueHolder GetValueSource();
}
