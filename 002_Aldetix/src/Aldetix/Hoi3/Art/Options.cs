/*
 * Enums for option values: wheel behaviour, yes or no, portrait size, rule strictness, and HQ and
 * button placement.
 */
namespace Aldetix.Hoi3.Art
{
    public enum MouseWheelMode { Zoom, Scroll }
    public enum YesNoOption { Yes, No }
    public enum LeaderPortraitSizes { None, Small, Large }
    public enum RuleEnforcement { Strict, Relaxed }
    public enum ArmyGroupHQPosition { Left, Top }
    public enum ActionBtnPosition { Combined, Left, Top, Right, Bottom }
}
