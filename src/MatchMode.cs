/// <summary>
/// Text matching modes: plain text, wildcard pattern, or regular expression.
/// </summary>
internal enum MatchMode {
    PlainText,
    WildCard,
    RegExp,
}
