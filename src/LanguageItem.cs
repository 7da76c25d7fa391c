/*
 * Wraps a Language value so that displaying the item shows its localized enum description through
 * ToString, while GetLanguage returns the wrapped value.
 */
using Morph.CSContracts;
using Morph.CSContracts.Localization;
using Morph.CSContracts.Util;

public sealed class LanguageItem
{
    private readonly Language language;
    public LanguageItem(Language language) => this.language = language;
    public override string ToString() => Localizer.Localize(this, EnumUtil.GetEnumDescription(GetLanguage()));
    public Language GetLanguage() => language;
}
