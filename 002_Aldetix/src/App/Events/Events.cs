/*
 * Declares a two-object predicate delegate and five named screen regions.
 */
namespace App.Events
{
    public delegate bool SelectionPredicate(object first, object second);

    public enum ScreenRegion
    {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
        Center = 4,
    }
}
