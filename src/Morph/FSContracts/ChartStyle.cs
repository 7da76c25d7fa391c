namespace Morph.FSContracts {
    internal enum ChartStyle
    {
        Bar,
        Line,
        Dot,
        Step,
    }
}
