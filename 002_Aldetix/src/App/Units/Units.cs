/*
 * Builds a DataTable of unit types with one row per integer type id, holding an icon, a name, two
 * counts that start at zero and a run of boolean columns. The file also declares the flag values,
 * enums, callback and stats struct used for units.
 */
using System;
using System.Data;
using System.Drawing;

namespace App.Units
{
    #region UnitTypeTable
    /// <summary>
    /// The five fixed columns come first and the boolean ones follow, so the layout of a row
    /// depends on the columnCount given at construction.
    /// </summary>
    internal class UnitTypeTable : DataTable
    {
        /// <summary>
        /// AddRow uses this count so that it fills exactly the boolean columns the constructor
        /// made.
        /// </summary>
        private int columnCount;
        internal UnitTypeTable(int columnCount)
        {
            this.columnCount = columnCount;
            System.Data.DataColumn keyColumn = Columns.Add("UnitType", typeof(int));
            Columns.Add("Image", typeof(Bitmap));
            Columns.Add("Type", typeof(string));
            Columns.Add("Available", typeof(int));
            Columns.Add("Needed", typeof(int));
            int index;
            // Boolean columns are named by C.ColumnNameFactory from index - 1, so the first is
            // named from 0. With columnCount 3 the table has 8 columns, and with 0 it has only the
            // fixed five.
            for (index = 1; index <= columnCount; index++)
            {
                Columns.Add(C.ColumnNameFactory.ConvertNumberToAlphabetNumeral(index - 1), typeof(bool));
            }
            // UnitType is the primary key, so adding a second row with the same unitType throws
            // instead of adding a duplicate.
            System.Data.DataColumn[] primaryKey = new System.Data.DataColumn[1];
            primaryKey[0] = keyColumn;
            PrimaryKey = primaryKey;
        }

        /// <summary>
        /// Adds a row with both counts at zero and every boolean column false, and returns it so
        /// the caller can set values. A null icon throws when Icon is read.
        /// </summary>
        internal DataRow AddRow(int unitType, UnitIcon icon)
        {
            System.Data.DataRow row = NewRow();
            row["UnitType"] = unitType;
            row["Image"] = icon.Icon;
            row["Type"] = icon.DisplayName;
            row["Available"] = 0;
            row["Needed"] = 0;
            for (int index = 1; index <= columnCount; index++)
            {
                row[C.ColumnNameFactory.ConvertNumberToAlphabetNumeral(index - 1)] = false;
            }
            Rows.Add(row);
            return row;
        }
    }
    #endregion

    /// <summary>
    /// Values are powers of two, so they can be combined. For example, Infantry | Support gives 9.
    /// </summary>
    internal enum UnitFlags
    {
        None = 0,
        Infantry = 1,
        Artillery = 2,
        DirectFire = 4,
        Support = 8,
        Armor = 16,
    }

    public enum TerrainKind
    {
        Plains = 0,
        PlainsAlt = 1,
        Forest = 2,
        ForestAlt = 3,
        Mountain = 4,
        MountainAlt = 5,
        Water = 6,
        WaterAlt = 7,
    }

    internal delegate void StatusCallback(string message);

    public enum RecruitMode
    {
        Land = 0,
        Air = 1,
        Naval = 2,
    }

    public enum ReplaceMode
    {
        None = 0,
        ToProvince = 1,
        ToCarrier = 2,
    }

    /// <summary>
    /// As a struct, assignment copies every field, so changing a copy leaves the original
    /// unchanged.
    /// </summary>
    internal struct UnitStats
    {
        internal string Name;
        internal string Type;
        internal string CounterFile;
        internal string ShortName;
        internal string DisplayName;
        internal bool IsSub;
        internal bool IsTransport;
        internal bool IsCapital;
        internal bool IsCag;
        internal float MaxStrength;
        internal float ManpowerCost;
        internal float Softness;
        internal float Priority;
        internal float Range;
        internal float MaxSpeed;
        internal int CarrierSize;
        internal UnitFlags UnitGroup;
    }

    public enum GridMode
    {
        Primary = 0,
        Secondary = 1,
    }

    public enum SortOrder2
    {
        None = 0,
        OutOfRange = 1,
        AiControlled = 2,
        Tagged = 3,
        CombinedArms = 4,
    }

    public enum ViewMode
    {
        Compact = 0,
        Detailed = 1,
    }

    public enum LayerKind
    {
        Assign = 0,
        Remove = 1,
        Promote = 2,
        Demote = 3,
        GoToUnit = 4,
    }
}
