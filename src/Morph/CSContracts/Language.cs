using System.ComponentModel;

namespace Morph.CSContracts {
    public enum Language {
        [Description("English")]
        English,
        [Description("Japanese")]
        Japanese
    }
}
