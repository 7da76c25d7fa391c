namespace Morph.CSContracts {
    /// <summary>
    /// A text encoding: its type, and the code page number used when the type is CodePage.
    /// </summary>
    internal sealed class TextEncoding {
        public TextEncodingType EncodingType { get; set; }
        public int CodePage { get; set; }
    }
}
