using System.Collections.Generic;
using System.Drawing;

namespace FilterEditor
{
    #region IUnitRecord
    /// <summary>
    /// Contract for a unit in the order of battle. Each value is read through a getter and written
    /// through a matching setter method.
    /// </summary>
    public interface IUnitRecord
    {
        int Width();
        int Height();
        int AbsoluteX();
        int AbsoluteY();
        int OffsetX();
        void SetOffsetX(int value);
        int OffsetY();
        void SetOffsetY(int value);
        bool IsActive();
        void SetActive(bool value);
        bool IsReserve();
        IUnitRecord Parent();
        void SetParent(IUnitRecord parent);
        MapView View();
        void SetView(MapView view);
        /// <summary>
        /// Children and Subordinates both return lists of records. GetDepth tells how many levels
        /// below the given ancestor this record stands (0 when it is not an ancestor).
        /// </summary>
        List<IUnitRecord> Children();
        IUnitRecord Commander();
        List<IUnitRecord> Subordinates();
        int GetDepth(IUnitRecord ancestor);
        bool IsInView();
        bool IntersectsWith(Rectangle bounds);
        void Draw(Graphics graphics, Rectangle bounds);
        bool IsVisible();
        Size Spacing();
        int SubtreeWidth();
        int SubtreeHeight();
        void SetSubtreeWidth(int value);
        void SetSubtreeHeight(int value);
        object GetValue(int x, int y);
        object GetValueAt(int x, int y);
        object Payload();
        void SetPayload(object payload);
        long Flags();
        void SetFlags(long flags);
    }
    #endregion

    #region MoveResult
    public enum MoveResult
    {
        Blocked = 0,
        Moved = 1,
    }
    #endregion

    #region MoveFlags
    /// <summary>
    /// Values are powers of two, so a move can combine directions. For example, Forward | Sideways
    /// gives 5.
    /// </summary>
    public enum MoveFlags
    {
        None = 0,
        Forward = 1,
        Backward = 2,
        Sideways = 4,
    }
    #endregion

    #region AttackKind
    /// <summary>
    /// Where MapView.ShowItem puts the item: Melee scrolls just enough to bring it into view,
    /// Ranged puts it near the top left corner, Siege centres it.
    /// </summary>
    public enum AttackKind
    {
        Melee = 0,
        Ranged = 1,
        Siege = 2,
    }
    #endregion

    #region LogLevel
    internal enum LogLevel
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
    }
    #endregion
}
