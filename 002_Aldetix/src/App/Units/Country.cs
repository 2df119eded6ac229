using System;
using System.Collections.Generic;

using System.Globalization;
using App;
using FilterEditor;

namespace App.Units {
    /// <summary>
    /// An object that represents the command structure of a country - leaders and units
    /// </summary>
    public class Country {
        // Units listed separately in the country data
        internal List<Unit> Units;
        // Leaders of the country
        internal List<Leader> Leaders;

        // The country data node
        internal ConfigNode countryConfig;
        // Technology node in the country data
        internal ConfigNode technologyNode;
        // Manpower node in the country data
        internal ConfigNode manpowerNode;
        // AI node in the country data
        internal ConfigNode aiNode;
        // Acting capital of the country
        internal int ActingCapital;
        // Tag of the country
        internal string CountryTag;
        // Production command capacity
        private int productionCapacity;
        // Added production capacity from the tech data
        private int techCapacityBonus;
        // The added production percentage from the tech data
        internal int ManpowerBonus;
        // All units of the command structure
        private List<Unit> unitPool = new List<Unit>();
        // Sorted units followed by their sub-units
        private List<Unit> orderedUnits = new List<Unit>();
        // Sub-units of the sorted units
        private List<Unit> subUnits = new List<Unit>();
        // Sorted units of the command structure
        private List<Unit> sortedUnits = new List<Unit>();
        // Flag if lists in fields above dirty from changes
        private bool dirty = true;

        /// <summary>
        /// Constructor for command structure - parses the country data and sets internal fields
        /// </summary>
        /// <param name="config">Data node of the country</param>
        public Country(ConfigNode config) {
            // technologyNode must be set before the two bonus calculations, which both read it.
            countryConfig = config;
            CountryTag = config.Code;

            technologyNode = config.GetChild("technology");
            techCapacityBonus = CalculateTechCapacityBonus();
            ManpowerBonus = CalculateTechProductionBonus();
            manpowerNode = config.GetChild("manpower");
            aiNode = config.GetChild("ai");
            // This is parsed with the invariant culture. A missing or malformed value throws, and
            // the country is not created.
            ActingCapital = int.Parse(config.GetChild("acting_capital").Value, CultureInfo.InvariantCulture);

            // Parse the leaders from data
            Leaders = Leader.LoadRootLeaders(CountryTag);

            unitPool = new List<Unit>();
            Units = new List<Unit>();

            // Parse the unit hierarchy from data
            Unit.CreateChildren(CountryLoader.GetFormations(config), null, unitPool, this);

            // The dirty flag starts true, so the first getter call builds the caches from the unit
            // pool filled just above. The later loops reuse those caches unless something marks
            // them dirty.
            foreach (Unit uu in GetSubUnits()) {
                uu.CalculateSpeedAndRange();
            }
            Unit.CalculateMaxima(GetSubUnits());
            foreach (Unit uu in GetSubUnits()) {
                uu.UpdatePerformanceBars();
            }
            foreach (Unit Y in GetSortedUnits()) {
                Y.UpdateFormationPerformanceBars();
                Y.UpdateDistance();
            }
            // This must follow the hierarchy load because it searches the sorted units.
            MarkUpgradingUnits();
            // Parse the separately listed units
            Unit.CreateChildren(CountryLoader.GetUndeployed(config), null, Units, this);
            // Separately listed units and their direct elements are flagged as new. They live in
            // Units, not in the unit pool, so they never appear in the cached lists.
            foreach (Unit Y in Units) {
                Y.IsNew = true;
                foreach (Unit x in Y.Elements) {
                    x.IsNew = true;
                }
            }
        }

        /// <summary>
        /// Dirty the internal caches
        /// </summary>
        internal void MarkDirty() {
            dirty = true;
        }

        /// <summary>
        /// Return list of sorted units followed by their sub-units
        /// </summary>
        /// <returns>The ordered unit list</returns>
        [System.Runtime.CompilerServices.SpecialName]
        internal List<Unit> GetOrderedUnits() {
            // The caches are rebuilt lazily. The ordered list is the same object refilled in
            // place, while the sorted and sub-unit lists are replaced on each rebuild.
            if (dirty) {
                RebuildCaches();
            }
            return orderedUnits;
        }

        /// <summary>
        /// Return list of sorted units
        /// </summary>
        /// <returns>The sorted unit list</returns>
        [System.Runtime.CompilerServices.SpecialName]
        internal List<Unit> GetSortedUnits() {
            if (dirty) {
                RebuildCaches();
            }
            return sortedUnits;
        }

        /// <summary>
        /// Returns list of sub-units of the sorted units
        /// </summary>
        /// <returns>The sub-unit list</returns>
        [System.Runtime.CompilerServices.SpecialName]
        internal List<Unit> GetSubUnits() {
            if (dirty) {
                RebuildCaches();
            }
            return subUnits;
        }

        /// <summary>
        /// Return list of all units of the command structure
        /// </summary>
        /// <returns>The unit list</returns>
        [System.Runtime.CompilerServices.SpecialName]
        /// <summary>
        /// Every unit of the country: the ordered units, then the undeployed ones with their
        /// subordinates and elements.
        /// </summary>
        internal List<Unit> GetUnits() {
            List<Unit> result = new List<Unit>(GetOrderedUnits());
            List<Unit> undeployed = UnitQueries.WithSubordinates(Units);
            result.AddRange(undeployed);
            result.AddRange(UnitQueries.GetElements(undeployed));
            return result;
        }

        internal List<Unit> GetUnitPool() {
            if (dirty) {
                RebuildCaches();
            }
            // A rebuild never touches the unit pool. This returns the live list, so changes made
            // through it do not set the dirty flag.
            return unitPool;
        }

        /// <summary>
        /// Internal method for rebuilding the cached unit lists
        /// </summary>
        private void RebuildCaches() {
            // The sorted and sub-unit lists are cleared before being replaced, so a caller still
            // holding a previous one sees it empty.
            orderedUnits.Clear();
            sortedUnits.Clear();
            subUnits.Clear();

            sortedUnits = UnitQueries.WithSubordinates(unitPool);
            sortedUnits.Sort(new Comparison<Unit>(Unit.Compare));
            subUnits = UnitQueries.GetElements(sortedUnits);
            // Sorted units come first, then sub-units. For example, 3 sorted and 5 sub-units give
            // 8 entries with the sorted ones first.
            orderedUnits.AddRange(sortedUnits);
            orderedUnits.AddRange(subUnits);

            dirty = false;
        }

        /// <summary>
        /// This function marks the units that are listed in the country data as being upgraded
        /// </summary>
        private void MarkUpgradingUnits() {
            // Each entry's first child value is matched against unit.Id, and only the first
            // matching sorted unit is marked.
            List<ConfigNode> expedis = CountryLoader.GetUpgrades(countryConfig);
            foreach (ConfigNode expedi in expedis) {
                string foreignLeaderAssigned = expedi.setElements[0].Value;
                foreach (Unit unit in GetSortedUnits()) {
                    if (unit.Id == foreignLeaderAssigned) {
                        unit.IsUpgrading = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This function determines which technologies are unlocked and their related command capacity gain
        /// </summary>
        private int CalculateTechCapacityBonus() {
            // A technology counts when the first space-separated token of its first child is not
            // exactly "0". For example, "2 0" counts and "0 1" does not. Only technologies listed
            // in TechDivisionSizes contribute.
            int production = 0;
            foreach (ConfigNode tech in technologyNode.setElements) {
                int capacity;
                if (AssetLoader.TechDivisionSizes.TryGetValue(tech.Code, out capacity)) {
                    string[] levels = tech.setElements[0].Value.Split(' ');
                    if (!levels[0].Equals("0")) {
                        production += capacity;
                    }
                }
            }
            return production;
        }

        /// <summary>
        /// This function determines which technologies are unlocked and their related additional production gain
        /// </summary>
        private int CalculateTechProductionBonus() {
            // The base is 0.05. The total is returned as a percentage truncated toward zero, so
            // with no listed technologies the result is 5.
            float production = .05f;
            foreach (ConfigNode tech in technologyNode.setElements) {
                float capacity;
                if (AssetLoader.TechArmorValues.TryGetValue(tech.Code, out capacity)) {
                    string[] levels = tech.setElements[0].Value.Split(' ');
                    if (!levels[0].Equals("0")) {
                        production += capacity;
                    }
                }
            }
            return (int)(production * 100.0f);
        }

        /// <summary>
        /// Function for converting a list of leader identifiers to leader list
        /// </summary>
        /// <param name="leaderIds">The list of leader identifiers</param>
        /// <returns>Leader list</returns>
        internal List<Leader> FindLeaders(List<string> leaderIds) {
            // Unknown identifiers are dropped silently. The result keeps the input order and may
            // be shorter than the input.
            List<Leader> result = new List<Leader>();

            foreach (string leaderid in leaderIds) {
                Leader leader = FindLeader(leaderid);
                if (leader != null) {
                    result.Add(leader);
                }
            }
            return result;
        }

        /// <summary>
        /// Function for getting a leader with specified identifier
        /// </summary>
        /// <param name="leaderId">The identifier to search for</param>
        /// <returns>The leader, or null if not found</returns>
        internal Leader FindLeader(string leaderId) {
            foreach (Leader leader in Leaders) {
                // The first leader with an equal identifier wins. leaderId must not be null.
                if (leaderId.Equals(leader.GetIdentifier())) {
                    return leader;
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the links of land units with a superior of another domain and of all elements of the sub-units
        /// </summary>
        internal void ResetUnitLinks() {
            // Two groups are collected: land units whose superior is not land, and every element
            // of every sub-unit. Embark is then called on each of them.
            List<Unit> expediUnits = new List<Unit>();
            foreach (Unit Y in GetSortedUnits()) {
                if (Y.Domain == RecruitMode.Land && Y.Superior != null && Y.Superior.Domain != RecruitMode.Land) {
                    expediUnits.Add(Y);
                }
            }
            foreach (Unit Y in GetSubUnits()) {
                if (Y.Elements.Count > 0) {
                    expediUnits.AddRange(Y.Elements);
                }
            }
            foreach (Unit Y in expediUnits) {
                Y.Embark();
            }
            // The unit links changed, so the next getter rebuilds the caches.
            MarkDirty();
        }

        /// <summary>
        /// Finalizes the sorted units that have a carrier
        /// </summary>
        internal void FinalizeUnits() {
            // Unlike ResetUnitLinks, this does not mark the caches dirty.
            List<Unit> expediUnits = new List<Unit>();
            foreach (Unit Y in GetSortedUnits()) {
                if (Y.Carrier != null) {
                    expediUnits.Add(Y);
                }
            }
            foreach (Unit Y in expediUnits) {
                Y.Disembark();
            }
        }

        /// <summary>
        /// Checks the remaining units for another unit matching the specified one
        /// </summary>
        /// <param name="appendee">Enumerator over the units to check</param>
        /// <param name="ascendee">The unit to compare with</param>
        /// <returns>True if no other matching unit was found</returns>
        internal static bool HasDuplicateUnit(IEnumerator<Unit> appendee, Unit ascendee) {
            // The result is true when no other matching unit remains and false at the first match.
            // A match needs equal Name and Formation values on a different instance. The enumerator is
            // consumed from its current position, and an empty one gives true.
            bool singleton = true;
            while (appendee.MoveNext()) {
                Unit unit = appendee.Current;
                if (unit.Name.Equals(ascendee.Name) && unit.Formation == ascendee.Formation && unit != ascendee) {
                    singleton = false;
                    break;
                }
            }
            return singleton;
        }

        /// <summary>
        /// Get command capacity for specified domain
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <returns>Command capacity</returns>
        internal int GetCapacity(RecruitMode domain) {
            // Every domain other than land reports a fixed capacity of 99.
            if (domain == RecruitMode.Land) {
                return productionCapacity;
            }
            return 99;
        }

        /// <summary>
        /// Set the internal command capacity
        /// </summary>
        /// <param name="capacity">The new command capacity, or 0 for the default</param>
        internal void SetCapacity(int capacity) {
            // Zero selects the default of 4 plus the technology bonus, so a bonus of 3 gives 7.
            // The capacity stays 0 until this is called.
            productionCapacity = capacity == 0 ? 4 + techCapacityBonus : capacity;
        }

        /// <summary>
        /// Manpower getter
        /// </summary>
        /// <returns>The manpower value</returns>
        [System.Runtime.CompilerServices.SpecialName]
        internal float GetManpower() {
            // The value is parsed on every call and written back with the same invariant culture.
            return float.Parse(manpowerNode.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Manpower setter
        /// </summary>
        /// <param name="manpower">The manpower value</param>
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetManpower(float manpower) {
            manpowerNode.Value = manpower.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Return a separately listed unit into the command structure
        /// </summary>
        /// <param name="unitGroup">The unit to return</param>
        /// <param name="index">Value passed to the unit</param>
        /// <param name="map">The province map</param>
        /// <returns>Structure describing the result</returns>
        internal TaggedReference ReturnUnit(Unit unitGroup, int index, ProvinceMap map) {
            // Nothing moves unless the unit's own check returns Initial.
            TaggedReference result = unitGroup.CanDeployTo(index, map);
            if (result.Outcome == InternalState.Initial) {
                // The previous Data.id node is captured before re-parenting and handled only after
                // the data has moved.
                ConfigNode oldData = unitGroup.Data.Parent;
                unitGroup.Data.MoveTo(countryConfig);
                oldData.detach();

                // The unit moves from the separate list into the unit pool. Only the unit's own
                // IsNew flag is cleared.
                Units.Remove(unitGroup);
                unitGroup.IsNew = false;
                unitPool.Add(unitGroup);
                unitGroup.Location = index;
                unitGroup.BaseProvince = index;
                // Give the unit and its elements new identifiers
                unitGroup.Id = IdCounters.NextId();
                foreach (Unit element in unitGroup.Elements) {
                    element.Id = IdCounters.NextId();
                }
                dirty = true;
            }
            return result;
        }

        /// <summary>
        /// Refresh the specified unit
        /// </summary>
        /// <param name="unitGroup">Unit to refresh</param>
        /// <param name="altRank">Unused</param>
        internal void RefreshUnit(Unit unitGroup, int altRank) {
            unitGroup.Invalidate(false);
            this.dirty = true;
        }

        /// <summary>
        /// Helper function for moving a group of expeditionary units to another country
        /// </summary>
        /// <param name="tentativeUnits">Tentative units</param>
        /// <param name="factionData">Data of the receiving country</param>
        /// <returns>The units that were actually moved</returns>
        internal List<Unit> DetachUnits(List<Unit> tentativeUnits, ConfigNode factionData) {
            // This works on a copy, so the caller's list is untouched. The returned list holds
            // every expeditionary candidate, including any that MoveUnit skipped because no
            // destination node was found.
            List<Unit> axisUnits = new List<Unit>(tentativeUnits);
            int j;
            // Removing from the end keeps the indexes that have not been visited yet valid.
            for (j = axisUnits.Count - 1; j >= 0; j--) {
                if (!axisUnits[j].IsExpeditionary) {
                    axisUnits.RemoveAt(j);
                }
            }
            foreach (Unit unit in axisUnits) {
                if (unit.Superior != null) {
                    // The link to the superior is cut when the superior has a different GetOwner() value
                    // or is not moving with this unit.
                    if (unit.GetOwner() != unit.Superior.GetOwner() || !axisUnits.Contains(unit.Superior)) {
                        unit.Detach();
                    }
                }
                // Elements are walked from the end, so any element removed from the list does not
                // shift an unvisited one.
                for (int num = unit.Elements.Count - 1; num >= 0; num--) {
                    if (unit.Elements[num].GetOwner() != unit.GetOwner() || !axisUnits.Contains(unit.Elements[num])) {
                        unit.Elements[num].Detach();
                    }
                }
            }
            UnitQueries.RemoveSubordinates(axisUnits);
            foreach (Unit unit in axisUnits) {
                MoveUnit(unit, factionData);
            }
            return axisUnits;
        }

        /// <summary>
        /// Move the unit to another country
        /// </summary>
        /// <param name="unitGroup">The unit to move</param>
        /// <param name="factionData">Data of the receiving country</param>
        private void MoveUnit(Unit unitGroup, ConfigNode factionData) {
            // A null destination leaves the unit in the pool, unchanged.
            ConfigNode destHQ = CountryLoader.FindCountryNode(factionData, unitGroup.GetOwner());
            if (destHQ != null) {
                unitPool.Remove(unitGroup);

                // Move the unit data across the countries
                unitGroup.Data.MoveTo(destHQ);

                // ResetLeader is called only when AssignedLeader exists and its Country differs from the unit's
                // GetOwner() value. The same test is applied to each element.
                if (unitGroup.AssignedLeader != null && !unitGroup.AssignedLeader.IsPlaceholder && !unitGroup.AssignedLeader.Country.Equals(unitGroup.GetOwner())) {
                    unitGroup.ResetLeader();
                }
                unitGroup.ExpeditionaryOwner = "---";
                foreach (Unit element in unitGroup.Elements) {
                    element.ExpeditionaryOwner = "---";
                    if (element.AssignedLeader != null && !element.AssignedLeader.IsPlaceholder && !element.AssignedLeader.Country.Equals(element.GetOwner())) {
                        element.ResetLeader();
                    }
                }
                // Dirty internal caches
                dirty = true;
            }
        }

        /// <summary>
        /// Detach a group of units into the specified data node
        /// </summary>
        /// <param name="appendees">Unit candidates</param>
        /// <param name="ascendees">Data node to move the units to</param>
        /// <returns>The units that were actually moved</returns>
        internal List<Unit> DetachAndCollect(List<Unit> appendees, ConfigNode ascendees) {
            // Candidates are filtered by g() on a copy. Unlike DetachUnits, links are cut only by
            // membership in the selection, with no j() comparison.
            List<Unit> expediUnits = new List<Unit>(appendees);
            int j;
            for (j = expediUnits.Count - 1; j >= 0; j--) {
                if (!expediUnits[j].CanMove()) {
                    expediUnits.RemoveAt(j);
                }
            }

            int k;
            foreach (Unit unit in expediUnits) {
                if (unit.Superior != null && !expediUnits.Contains(unit.Superior)) {
                    unit.Detach();
                }
                for (k = unit.Elements.Count - 1; k >= 0; --k) {
                    if (!expediUnits.Contains(unit.Elements[k])) {
                        unit.Elements[k].Detach();
                    }
                }
            }
            UnitQueries.RemoveSubordinates(expediUnits);
            List<Unit> axisUnits = new List<Unit>();
            foreach (Unit axisUnit in expediUnits) {
                DetachUnit(axisUnit, ascendees);
                axisUnits.Add(axisUnit);
            }
            return axisUnits;
        }

        /// <summary>
        /// ResetLeader runs on the unit and its direct elements before its data moves under the target
        /// node.
        /// </summary>
        private void DetachUnit(Unit appendee, ConfigNode ascendee) {
            appendee.ResetLeader();

            foreach (Unit item in appendee.Elements) {
                item.ResetLeader();
            }
            unitPool.Remove(appendee);
            appendee.Data.MoveTo(ascendee);
            AssignToCountry(appendee);
            dirty = true;
        }

        /// <summary>
        /// This recurses through elements at every depth, giving each unit this country's tag and
        /// the same fixed string value.
        /// </summary>
        private void AssignToCountry(Unit appendee) {
            appendee.ExpeditionaryOwner = CountryTag;
            appendee.ExpeditionaryDate = "1948.1.1.0";
            foreach (Unit unit in appendee.Elements) {
                AssignToCountry(unit);
            }
        }

        /// <summary>
        /// Removing a unit that is not in the pool changes nothing but still dirties the caches.
        /// </summary>
        internal void RemoveUnit(Unit unit) {
            unitPool.Remove(unit);
            dirty = true;
        }

        /// <summary>
        /// No duplicate check is made, so adding a unit twice puts it in the pool twice.
        /// </summary>
        internal void AddUnit(Unit unit) {
            unitPool.Add(unit);
            dirty = true;
        }
    }
}
