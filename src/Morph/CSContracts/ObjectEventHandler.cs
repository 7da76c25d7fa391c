namespace Morph.CSContracts {
    public delegate void ObjectEventHandler<T>(object sender, T value);
}
