/*
 * Names the formation kinds, from regiment up to theatre, then wing to navy.
 */
using Aldetix.Hoi3.Art;

namespace Aldetix.Hoi3.Art.Core
{
    public enum FormationType { regiment, division, corps, army, armygroup, theatre, wing, air, ship, navy }
}
