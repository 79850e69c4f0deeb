/*
 * Plays a new game through the test helper and checks the totals booked when a day ends. The
 * expected figures are rebuilt here from distances between scene objects. The second test runs
 * twice: on the unedited level and on one with a lower limit.
 */
using UnityEngine;
using Xunit;

// The booking rules the days rest on: overtime penalty past the maximum shift, and the
// emergency trip for a tank left below its safety level.
public class RulesTests
{
	/// <summary>
	/// Gives the straight-line distance between two objects found by name, divided by 1000. Every
	/// expected cost below is built from it, so if an object is renamed, Find returns null and the
	/// test throws.
	/// </summary>
	static float km(string from, string to)
	{
		return Vector3.Distance(GameObject.Find(from).transform.position, GameObject.Find(to).transform.position) / 1000;
	}

	[Fact]
	public void ATankLeftBelowSafetyBooksAnEmergencyTripAndIsRefilledInThePrediction()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			Customer elm = game.Customer("Elm School").controlData;
			Assert.True(elm.getGasLevel(1) < elm.safetyLevel);
			// Both values are read before the day ends, so the refill checked after the next start
			// can be rebuilt from the prediction at index 13.
			float levelAtNoon = elm.predicatedTankLevels[13];
			float levelBefore = elm.getGasLevel(2);
			game.Do("click endDay");
			game.StartDay();
			float trip = 2 * km("Elm School", "source(Clone)");
			Assert.Equal(trip * 1.5f + trip / 60 * 0.8f + 40 + 25, game.variables._totalCostToDate, 2);
			Assert.Equal(levelBefore + elm.capacity - levelAtNoon, elm.getGasLevel(2), 1);
			Assert.True(elm.getGasLevel(2) >= elm.safetyLevel);
		}
	}

	[Fact]
	public void ARouteEndingPastTheMaximumShiftBooksAnOvertimePenalty()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			game.Do("frames 10", "click " + game.Truck(1));
			game.Deliver("Alder Bakery", 0.1f);
			game.Deliver("Brook Farm", 0.1f);
			game.Do("click " + game.Depot, "click overTimeWarningAcknownledged", "click endDay");
			float elm = km("source(Clone)", "Elm School") * 1.5f + 25;
			float legs = km("source(Clone)", "Alder Bakery") + km("Alder Bakery", "Brook Farm") + km("Brook Farm", "source(Clone)");
			float overtime = (legs / 60 + 1) * 60 - 200;
			Assert.True(overtime > 0);
			game.StartDay();
			float ben = legs * 1.5f + 2 * 25 + km("Brook Farm", "source(Clone)") * 1.5f + overtime * 0.8f;
			Assert.Equal(elm + ben, game.variables._totalCostToDate, 1);
		}
		using (TestGame game = new TestGame())
		{
			game.EditLevel("<maxAmplitude>200</maxAmplitude>", "<maxAmplitude>30</maxAmplitude>");
			game.NewGame();
			game.StartDay();
			game.Do("click LoadTruck");
			Assert.Single(game.Route(1).destinations);
			// With the limit edited to 30 and one loaded destination, the expected penalty is (45
			// - 30) * 0.8 = 12.
			Assert.Equal((45 - 30) * 0.8f, game.control.getOvertimePenaltyCost());
		}
	}
}
