using System.ComponentModel;

namespace Morph.CSContracts {
    internal enum TextEncodingType {
        [Description("System default")]
        Default,
        [Description("UTF-8")]
        Utf8,
        [Description("UTF-16")]
        Unicode,
        [Description("Code page")]
        CodePage
    }
}
