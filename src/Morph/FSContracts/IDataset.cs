namespace Morph.FSContracts {
    internal interface IDataset {
        string[] FieldNames { get; }
    }
}
