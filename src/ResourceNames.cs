/// <summary>
/// Stand-in for the program's hidden strings. rn decodes nothing and holds no texts: it returns a
/// neutral placeholder made from the id alone, "_" + id (valid as an XML name, a resource key and
/// a XAML x:Name). One exception, as blank placeholder art: the id DropDownBase parses as path
/// data (1749348654) gives the empty figure "M0,0".
/// </summary>
internal static class ResourceNames {
    public static string rn(int id) => id == 1749348654 ? "M0,0" : "_" + id;
}
