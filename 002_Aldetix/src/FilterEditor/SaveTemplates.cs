/*
 * Builds ConfigNode trees for new entries to be written into save data: fleets, air groups, land
 * formations, headquarters, theatres, plans, rebase orders and construction items. Each factory
 * creates a node keyed by its block name and appends fixed key-value children in a set order, so
 * the order of addEl calls is the order the keys are added. New ids come from one
 * IdCounters.NextId call per id block. Names, dates and some tags are wrapped in literal double
 * quotes; numbers and yes/no flags are written bare. The private constructor leaves only the
 * static factories.
 */
using System.Globalization;
using App;
using Aldetix.Hoi3.Art.Core;

namespace FilterEditor
{
    internal class SaveTemplates
    {
        private SaveTemplates()
        { }
        /// <summary>
        /// Builds a small block with id and type children under the given key. Example:
        /// CreateIdNode("unit", "17", t) yields unit holding id = 17 and type = t.
        /// </summary>
        internal static ConfigNode CreateIdNode(string name, string id, string type)
        {
            ConfigNode ret = new ConfigNode(name);
            ret.addEl(new ConfigNode("id", id));
            ret.addEl(new ConfigNode("type", type));
            return ret;
        }
        /// <summary>
        /// Fleet block: unlike the air group, its base can differ from its location, and it adds
        /// at_sea.
        /// </summary>
        internal static ConfigNode CreateFleet(string location, string baseProvince)
        {
            // The navy entry of FormationLongNames names the fleet block; air groups use the air
            // entry and headquarters the regiment one.
            ConfigNode ret = new ConfigNode(AssetLoader.FormationLongNames[(int)FormationType.navy]);
            ret.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            // The quotes are part of the value, so the name is written as quoted text.
            ret.addEl(new ConfigNode("name", "\"New fleet\""));
            ret.addEl(new ConfigNode("base", baseProvince.ToString()));
            ret.addEl(new ConfigNode("movement_progress", "0.000"));
            ret.addEl(new ConfigNode("location", location.ToString()));
            ret.addEl(new ConfigNode("is_prioritized", "no"));
            ret.addEl(new ConfigNode("can_reinforce", "yes"));
            ret.addEl(new ConfigNode("can_upgrade", "yes"));
            ret.addEl(new ConfigNode("fuel", "1.000"));
            ret.addEl(new ConfigNode("supplies", "1.000"));
            ret.addEl(new ConfigNode("expeditionary_owner", "\"---\""));
            ret.addEl(new ConfigNode("expeditionary_date", "\"1948.1.1.0\""));
            ret.addEl(new ConfigNode("at_sea", "0"));
            return ret;
        }

        /// <summary>
        /// Air group block: base and location are both set from the one province passed in.
        /// </summary>
        internal static ConfigNode CreateAirGroup(string location)
        {
            ConfigNode ret = new ConfigNode(AssetLoader.FormationLongNames[(int)FormationType.air]);
            ret.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("name", "\"New air group\""));
            ret.addEl(new ConfigNode("base", location.ToString()));
            ret.addEl(new ConfigNode("movement_progress", "0.000"));
            ret.addEl(new ConfigNode("location", location.ToString()));
            ret.addEl(new ConfigNode("is_prioritized", "no"));
            ret.addEl(new ConfigNode("can_reinforce", "yes"));
            ret.addEl(new ConfigNode("can_upgrade", "yes"));
            ret.addEl(new ConfigNode("fuel", "1.000"));
            ret.addEl(new ConfigNode("supplies", "1.000"));
            ret.addEl(new ConfigNode("expeditionary_owner", "\"---\""));
            ret.addEl(new ConfigNode("expeditionary_date", "\"1948.1.1.0\""));
            return ret;
        }
        /// <summary>
        /// Generic formation block: the FormationType value indexes FormationLongNames to pick the
        /// block key, and the name is placed between quotes as given. It writes dig_in but no base.
        /// </summary>
        internal static ConfigNode CreateFormation(FormationType type, string name, string location)
        {
            ConfigNode ret = new ConfigNode(AssetLoader.FormationLongNames[(int)type]);
            ret.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("name", "\"" + name + "\""));
            ret.addEl(new ConfigNode("movement_progress", "0.000"));
            ret.addEl(new ConfigNode("location", location.ToString()));
            ret.addEl(new ConfigNode("dig_in", "0.000"));
            ret.addEl(new ConfigNode("is_prioritized", "no"));
            ret.addEl(new ConfigNode("can_reinforce", "yes"));
            ret.addEl(new ConfigNode("can_upgrade", "yes"));
            ret.addEl(new ConfigNode("fuel", "1.000"));
            ret.addEl(new ConfigNode("supplies", "1.000"));
            ret.addEl(new ConfigNode("expeditionary_owner", "\"---\""));
            ret.addEl(new ConfigNode("expeditionary_date", "\"1948.1.1.0\""));
            return ret;
        }

        /// <summary>
        /// Headquarters regiment: its type string comes from the settings and is used twice, quoted
        /// in the type field and as the key for AssetLoader.GetUnitEntries, whose node is appended
        /// last. home is written bare.
        /// </summary>
        internal static ConfigNode CreateHeadquarters(string name, string province, string home)
        {
            string type = Aldetix.Hoi3.Art.InternalSettings.Settings.TypeStrHQ;
            ConfigNode ret = new ConfigNode(AssetLoader.FormationLongNames[(int)FormationType.regiment]);
            ret.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("name", "\"" + name + "\""));
            ret.addEl(new ConfigNode("home", home));
            ret.addEl(new ConfigNode("type", "\"" + type + "\""));
            ret.addEl(new ConfigNode("organisation", "30.000"));
            ret.addEl(new ConfigNode("strength", "1.500"));
            ret.addEl(new ConfigNode("highest", "1.500"));
            ret.addEl(new ConfigNode("experience", "0.000"));
            ret.addEl(AssetLoader.GetUnitEntries(type));
            return ret;
        }

        /// <summary>
        /// Theatre block: its own id comes from the separate theatre counter, while the unit
        /// reference uses the given unit's id with the default unit id type. The provinces list
        /// starts empty.
        /// </summary>
        internal static ConfigNode CreateAreaTheatre(Unit unit)
        {
            ConfigNode ret = new ConfigNode("area_theatre");
            ret.addEl(CreateIdNode("id", IdCounters.NextTheatreId(), IdCounters.DefaultTheatreId()));
            ret.addEl(CreateProvinces());
            ret.addEl(CreateIdNode("unit", unit.Id, IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("country", "\""+unit.Country.CountryTag+"\""));
            ret.addEl(new ConfigNode("hot", "no"));
            return ret;
        }

        /// <summary>
        /// Provinces list holding one child keyed by ConfigNode.MultiValue with no value.
        /// </summary>
        internal static ConfigNode CreateProvinces()
        {
            ConfigNode ret = new ConfigNode("provinces");
            ret.addEl(new ConfigNode(ConfigNode.MultiValue));
            return ret;
        }

        /// <summary>
        /// Active plan with stance 2 and air and naval stance 1, written through the invariant
        /// culture.
        /// </summary>
        internal static ConfigNode CreatePlan()
        {
            ConfigNode ret = new ConfigNode("plan");
            ret.addEl(new ConfigNode("active", "yes"));
            ret.addEl(new ConfigNode("stance", 2.ToString(CultureInfo.InvariantCulture)));
            ret.addEl(new ConfigNode("air_stance", 1.ToString(CultureInfo.InvariantCulture)));
            ret.addEl(new ConfigNode("naval_stance", 1.ToString(CultureInfo.InvariantCulture)));
            return ret;
        }

        /// <summary>
        /// The three rebase factories write the same eight fields in the same order and differ only
        /// in the block key; CreateRebaseToCarrier also appends a carrier_target id block.
        /// </summary>
        internal static ConfigNode CreateRebaseAir(int province, string startDate, string deathDate)
        {
            ConfigNode ret = new ConfigNode("rebase_air");
            ret.addEl(new ConfigNode("province", province.ToString()));
            ret.addEl(new ConfigNode("stance", "0"));
            ret.addEl(new ConfigNode("start_date", "\"" + startDate + "\""));
            ret.addEl(new ConfigNode("death_date", "\"" + deathDate + "\""));
            ret.addEl(new ConfigNode("return_to_base", "no"));
            ret.addEl(new ConfigNode("time", "2"));
            ret.addEl(new ConfigNode("priority", "0"));
            ret.addEl(new ConfigNode("stop", "0.200"));
            return ret;
        }
        internal static ConfigNode CreateRebase(int province, string startDate, string deathDate)
        {
            ConfigNode ret = new ConfigNode("rebase");
            ret.addEl(new ConfigNode("province", province.ToString()));
            ret.addEl(new ConfigNode("stance", "0"));
            ret.addEl(new ConfigNode("start_date", "\"" + startDate + "\""));
            ret.addEl(new ConfigNode("death_date", "\"" + deathDate + "\""));
            ret.addEl(new ConfigNode("return_to_base", "no"));
            ret.addEl(new ConfigNode("time", "2"));
            ret.addEl(new ConfigNode("priority", "0"));
            ret.addEl(new ConfigNode("stop", "0.200"));
            return ret;
        }
        internal static ConfigNode CreateRebaseToCarrier(int province, string carrierId, string startDate, string deathDate)
        {
            ConfigNode ret = new ConfigNode("rebase_to_carrier");
            ret.addEl(new ConfigNode("province", province.ToString()));
            ret.addEl(new ConfigNode("stance", "0"));
            ret.addEl(new ConfigNode("start_date", "\"" + startDate + "\""));
            ret.addEl(new ConfigNode("death_date", "\"" + deathDate + "\""));
            ret.addEl(new ConfigNode("return_to_base", "no"));
            ret.addEl(new ConfigNode("time", "2"));
            ret.addEl(new ConfigNode("priority", "0"));
            ret.addEl(new ConfigNode("stop", "0.200"));
            // The carrier reference uses a fixed type string instead of IdCounters.DefaultId().
            ret.addEl(CreateIdNode("carrier_target", carrierId, "41"));
            return ret;
        }

        /// <summary>
        /// Construction item for a new unit built by the given unit's country. It calls
        /// IdCounters.NextId three times: for the item, for the unit reference and for the unit
        /// block nested inside. target is written only when the unit has a superior, and is_reserve
        /// is copied from the unit's own data. The nested block is keyed by the name of
        /// AssetLoader.Units[unitType] and holds the unit's name, the model name and its
        /// experience.
        /// </summary>
        internal static ConfigNode CreateMilitaryConstruction(Unit unit, int unitType, string modelName, float cost, float duration)
        {
            ConfigNode ret = new ConfigNode("military_construction");
            ret.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("size", "1"));
            // Cost and duration are written with the invariant culture, so the decimal separator
            // is a point whatever the locale.
            ret.addEl(new ConfigNode("cost", cost.ToString(CultureInfo.InvariantCulture)));
            ret.addEl(new ConfigNode("duration", duration.ToString(CultureInfo.InvariantCulture)));
            ret.addEl(new ConfigNode("progress", "0.000"));
            ret.addEl(new ConfigNode("status", "1.000"));
            ret.addEl(new ConfigNode("country", unit.Country.CountryTag));
            ret.addEl(new ConfigNode("builder", unit.Country.CountryTag));
            ret.addEl(CreateIdNode("unit", IdCounters.NextId(), IdCounters.DefaultId()));
            ret.addEl(new ConfigNode("manpower", unit.Strength.ToString(CultureInfo.InvariantCulture)));
            if (unit.Superior != null)
            {
                ret.addEl(CreateIdNode("target", unit.Superior.Id, IdCounters.DefaultId()));
            }
            ret.addEl(new ConfigNode("is_reserve", unit.Data.GetChild("is_reserve").Value));
            ret.addEl(new ConfigNode("factor", "0.500"));
            ConfigNode unitNode = new ConfigNode(AssetLoader.Units[unitType].Name);
            ret.addEl(unitNode);
            unitNode.addEl(CreateIdNode("id", IdCounters.NextId(), IdCounters.DefaultId()));
            unitNode.addEl(new ConfigNode("name", unit.Name));
            ConfigNode model = new ConfigNode("model");
            unitNode.addEl(model);
            model.addEl(new ConfigNode(ConfigNode.MultiValue, modelName));
            unitNode.addEl(new ConfigNode("experience", unit.Experience.ToString()));
            return ret;
        }
    }
}
