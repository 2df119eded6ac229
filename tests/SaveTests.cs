using System.Linq;
using App;
using App.Units;
using Aldetix.Hoi3.Art.Core;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ACountryOfTheSaveHasItsOrderOfBattle()
    {
        Country ard = StandIn.LoadCountry("ARD");
        Unit theatre = ard.GetUnitPool().Single(u => u.Formation == FormationType.theatre);
        Assert.Equal("Western Theatre Command", theatre.Name.Trim('"'));
        Unit division = theatre.Elements[0].Elements[0].Elements[0].Elements.First(u => u.Formation == FormationType.division);
        Assert.Equal(4, division.Units.Count);
        Assert.Equal("Oren Falk", theatre.AssignedLeader.Name);
        Assert.Equal(5, ard.ActingCapital);
        Assert.Equal(8, ard.Units.Count);
    }
}
