namespace C
{
    /// <summary>The text a unit card shows for each technology level.</summary>
    public static class TechLevels
    {
        public static readonly string[] Labels = CreateLabels(100);

        static string[] CreateLabels(int count)
        {
            string[] labels = new string[count];
            labels[0] = "-";
            for (int level = 1; level < count; level++)
                labels[level] = ColumnNameFactory.ConvertNumberToRomanNumeral(level);
            return labels;
        }
    }
}
