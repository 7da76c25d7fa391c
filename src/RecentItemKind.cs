/// <summary>
/// Kinds of recent-item lists: recent data versus recent views.
/// </summary>
internal enum RecentItemKind {
    RecentData,
    RecentViews,
}
