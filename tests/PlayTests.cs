/*
 * Plays days on the first map through the host: a test starts a game and a day, then clicks the
 * map, popups and menu buttons and checks drawn items and game data. The gauge helper finds a
 * customer's gauge by placing the customer through the camera and adding the gauge's x offset. The
 * tests cover the camera, map drawing, deliveries and their bounds, the shift limit, call-in
 * orders, depot stops, truck selection and undo, next-day booking, and the end of the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Playing days on the first map, through the scene the start builds.
public class PlayTests
{
	static DrawnItem gauge(TestGame game, string customer)
	{
		Vector3 screen = game.control.gameCamera.WorldToScreenPoint(GameObject.Find(customer).transform.position);
		float offset = game.Customer(customer).bigTank ? 45 : 36;
		// A gauge is the texture whose x is exactly the customer's screen x plus the offset, and
		// whose name is one of the three bar images.
		return Host.drawn.Single(d => d.kind == "Texture" && d.rect.x == screen.x + offset && new[] { "barSafe", "barWarning", "barCritical" }.Contains(d.text));
	}

	static Customer data(TestGame game, string customer) { return game.Customer(customer).controlData; }

	/// <summary>
	/// Takes the first word of a text such as "75%" or "5000 kg" and drops a trailing %, leaving a
	/// number.
	/// </summary>
	static float popupValue(TestGame game, string id) { return float.Parse(game.Drawn(id).text.Split(' ')[0].TrimEnd('%')); }

	[Fact]
	public void StartingADayCountsItMovesTheCameraAndTheGaugesFollowTheDay()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			Assert.Equal(1, game.variables.dayCount);
			Assert.Equal("RealTimeRoot", game.control.menuOpen);
			Vector3 centre = game.variables.worldSpaceMapCentre;
			Vector3 eye = game.control.gameCamera.transform.position;
			// The camera sits above the map centre at a height of 385000 and 30000 back in z.
			Assert.Equal(new Vector3(centre.x, 385000, centre.z - 30000), eye);
			Customer alder = data(game, "Alder Bakery");
			// A gauge's height is the tank's fill fraction times 60, so a full tank gives 60.
			Assert.Equal(alder.getGasLevel(1) / alder.capacity * 60, gauge(game, "Alder Bakery").rect.height, 2);

			game.Do("click endDay");
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			game.StartDay();
			// The second day shows levels from the second sample day, so the gauge follows it.
			Assert.Equal(2, game.control.currentSampleDay);
			Assert.Equal(alder.getGasLevel(2) / alder.capacity * 60, gauge(game, "Alder Bakery").rect.height, 2);
		}
	}

	[Fact]
	public void MapDrawsCustomersGaugesPhoneDepotTrucksInfoPanelAndRoutes()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			foreach (Customer customer in game.variables.customers) Assert.Equal("Label", game.Drawn(customer.name).kind);
			Assert.Equal("barSafe", gauge(game, "Alder Bakery").text);
			Assert.Equal("barWarning", gauge(game, "Brook Farm").text);
			Assert.Equal("barCritical", gauge(game, "Elm School").text);
			Assert.Equal("barSafe", gauge(game, "Cedar Mill").text);
			Vector3 dune = game.control.gameCamera.WorldToScreenPoint(GameObject.Find("Dune Hotel").transform.position);
			// The phone button sits 36 to the right of Dune Hotel's screen x. It stays white on
			// day 1, when no order is due yet.
			DrawnItem phone = Host.drawn.Single(d => d.kind == "Button" && d.rect.x == dune.x + 36);
			Assert.Equal(Color.white, phone.background);
			Assert.Single(Host.drawn, d => d.kind == "Button" && d.rect.width == 63);
			Assert.Equal(2, Host.drawn.Count(d => d.kind == "Button" && d.rect.width == 30 && d != phone));

			game.Do("hover " + game.At("Cedar Mill"), "frames 6");
			Assert.Contains(Host.drawn, d => d.text == "Customer: Cedar Mill");
			Assert.Contains(Host.drawn, d => d.text.StartsWith("Current level: "));
			Assert.Contains(Host.drawn, d => d.text == "Below safety on day: 6");
			game.Do("hover " + game.At("Elm School"), "frames 6");
			Assert.Contains(Host.drawn, d => d.text == "Below safety on day: 1");
			game.Do("hover " + game.At("Dune Hotel"), "frames 6");
			Assert.Contains(Host.drawn, d => d.text == "The next order due is");

			// The stub GL counts triangles, and nothing is drawn for routes until a stop is
			// planned.
			Assert.Equal(0, Host.triangles);
			game.Deliver("Elm School", 0.5f);
			game.Do("frames 1");
			// Each delivery stop adds three triangles to the route drawing: 0, then 3, then 6.
			Assert.Equal(3, Host.triangles);
			game.Deliver("Alder Bakery", 0.1f);
			game.Do("frames 1");
			Assert.Equal(6, Host.triangles);

			game.Do("click endDay");
			game.StartDay();
			phone = Host.drawn.Single(d => d.kind == "Button" && d.rect.x == dune.x + 36);
			// Dune Hotel's order is due from day 2, so on day 2 the phone button's colour is no
			// longer white.
			Assert.NotEqual(Color.white, phone.background);
		}
	}

	[Fact]
	public void DeliveringToATankMovesTheSliderAmountWithinItsBounds()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			Customer brook = data(game, "Brook Farm");
			game.Do("click " + game.At("Brook Farm"));
			Assert.Equal("Deliver gas", game.Window);
			Assert.Equal("75%", game.Drawn("vicPercentage").text);
			Assert.Equal((brook.getGasLevel(1) / brook.capacity * 100).ToString("00") + "%", game.Drawn("custPercentage").text);
			Assert.Equal("0 kg", game.Drawn("unitDeliver").text);
			Assert.Equal("Delivery Time : 0h30 minutes", game.Drawn("deliveryTime").text);
			// The click at 701 366 moves the amount to its upper bound, which here is the tank's
			// free space.
			game.Do("click 701 366");
			float freeSpace = brook.capacity - brook.getGasLevel(1);
			Assert.Equal((int)freeSpace, popupValue(game, "unitDeliver"));
			game.Do("click CustomerTransferGas_confirm");
			VehicleScript anna = game.Route(0);
			// The stored amount is the free space cut to an int, negative because it is a
			// delivery.
			Assert.Equal(-(int)freeSpace, anna.destinations.Single().gasMoved);
			Assert.Equal(anna.getStoredRouteDuration(), game.variables.vehicles[0].shiftDuration);
			Assert.True(game.variables.vehicles[0].shiftDuration > 0.5f);

			game.Do("click " + game.Truck(1), "click " + game.At("Cedar Mill"), "click 701 366");
			// Ben's truck holds 8000, so for Cedar Mill the amount stops at the truck's load
			// rather than the tank's space.
			Assert.Equal(8000, popupValue(game, "unitDeliver"));
		}
	}

	[Fact]
	public void AStopPastTheMaximumShiftIsRefused()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Do("click " + game.Truck(1));
			game.Deliver("Alder Bakery", 0.1f);
			VehicleScript ben = game.Route(1);
			// Before Brook Farm is added, leaving Brook Farm would be under 200 minutes into the
			// shift; after it is added, leaving Elm School would be 200 or more, so that stop is
			// refused.
			Assert.True(ben.getDepartureTime(GameObject.Find("Brook Farm")) * 60 < 200);
			game.Deliver("Brook Farm", 0.1f);
			Assert.Equal(2, ben.destinations.Count);
			Assert.True(ben.getDepartureTime(GameObject.Find("Elm School")) * 60 >= 200);
			game.Do("click " + game.At("Elm School"));
			// The refused click shows the Truck window and adds no stop.
			Assert.Equal("Truck", game.Window);
			Assert.Equal(2, ben.destinations.Count);
		}
	}

	[Fact]
	public void CallInOrdersShowWhenDueTransferWhenOpenAndWarnWhenNone()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			// On day 1 the order is only shown: its earliest delivery day is 2.
			game.Do("click " + game.At("Dune Hotel"));
			Assert.Equal("Order received", game.Window);
			Assert.Equal("Customer placing the order: Dune Hotel", game.Drawn("Customerplacingtheorder").text);
			Assert.Equal("Quantity to be delivered: 5000kg", game.Drawn("Quantitytobedelivered").text);
			Assert.Equal("Earliest delivery day: 2", game.Drawn("EarliestDate").text);
			Assert.Equal("Latest delivery day: 3", game.Drawn("LatestDate").text);
			game.Do("click #Close_popup", "click endDay");
			game.StartDay();

			game.Do("click " + game.At("Dune Hotel"));
			Assert.Equal("Call-in delivery", game.Window);
			game.Do("click 701 366");
			// The upper bound here is the order's 5000 kg.
			Assert.Equal(5000, popupValue(game, "unitDeliver"));
			game.Do("click callinTransferGas_confirm");
			Order order = game.variables.orders[0];
			Assert.Equal(5000, order.gasDelivered());
			Assert.Equal(-5000, game.Route(0).destinations.Single().gasMoved);

			game.Do("click " + game.At("Dune Hotel"));
			Assert.Equal("Order received", game.Window);
			// Once the order is filled, the call-in window says no order is due.
			Assert.Equal("No order is due for this customer.", game.Drawn("noOrderText").text);
		}
	}

	[Fact]
	public void DepotStopsWarnOfOvertimeOfferARefillOrStopPlainly()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Do("click LoadTruck");
			// With no stops, loading fills each truck: Anna's tank holds 15000 of 20000, so she
			// gets 5000.
			Assert.Equal(8000, game.Route(1).destinations.Single().gasMoved);
			Assert.Equal(5000, game.Route(0).destinations.Single().gasMoved);
			game.Do("click resetToDayStart");

			game.Deliver("Elm School", 0.5f);
			float delivered = -game.Route(0).destinations[0].gasMoved;
			game.Do("click LoadTruck");
			// After a delivery the load also makes up what was delivered.
			Assert.Equal(5000 + delivered, game.Route(0).destinations[0].gasMoved);
			game.Do("click resetToDayStart");

			game.Deliver("Elm School", 0.5f);
			game.Do("click " + game.Depot);
			Assert.Equal("Depot", game.Window);
			Assert.StartsWith("Arrival: ", game.Drawn("arrivalTime").text);
			game.Do("click SourceTransferGas_norefill", "click " + game.Depot, "click SourceTransferGas_refill");
			// The no-refill choice adds a depot stop that moves 0, and the refill choice adds one
			// that loads 5000 plus the amount delivered.
			Assert.Equal(new[] { -delivered, 0, 5000 + delivered }, game.Route(0).destinations.Select(d => d.gasMoved));
			game.Do("click " + game.Depot);
			Assert.Null(game.Window);
			// The test expects a further depot click to open no window and add a stop that moves
			// 0.
			Assert.Equal(0, game.Route(0).destinations[3].gasMoved);

			game.Do("frames 10");
			game.Do("click " + game.Truck(1));
			game.Deliver("Alder Bakery", 0.1f);
			game.Deliver("Brook Farm", 0.1f);
			Assert.True(game.control.getCorrectOvertime(game.control.vehicleDepot) > 0);
			game.Do("click " + game.Depot);
			Assert.Equal("Depot", game.Window);
			// The acknowledge button uses its own id as its tooltip.
			Assert.Equal("overTimeWarningAcknownledged", game.Drawn("overTimeWarningAcknownledged").tooltip);
			game.Do("click overTimeWarningAcknownledged");
			Assert.Null(game.Window);
			// Acknowledging the overtime warning adds a depot stop that moves no gas.
			Assert.True(game.Route(1).destinations[2].isDepot());
			Assert.Equal(0, game.Route(1).destinations[2].gasMoved);
		}
	}

	[Fact]
	public void ARefillNeedsTimeForTheLoadAndOnlyTheClickedDepotAnswers()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Do("click " + game.Truck(1));
			game.Deliver("Elm School", 0.1f);
			game.Deliver("Cedar Mill", 0.1f);
			// A negative overtime still leaves time in the shift, but the test expects too little
			// for a load: the depot opens no window and adds a stop that moves 0.
			Assert.True(game.control.getCorrectOvertime(game.control.vehicleDepot) < 0);
			game.Do("click " + game.Depot);
			Assert.Null(game.Window);
			Assert.Equal(0, game.Route(1).destinations[2].gasMoved);
		}
		using (TestGame game = new TestGame())
		{
			// Adds a second source, so the map has two depots.
			game.EditLevel("</Sources>", "<Source><geoIndex>101</geoIndex><name>North depot</name><setupTime>45</setupTime><latitude>50.200</latitude><longitude>4.500</longitude></Source></Sources>");
			game.NewGame();
			game.StartDay();
			game.Do("click " + game.Depot, "click SourceTransferGas_norefill");
			// The new stop goes to the depot that was clicked, not to the added one.
			Assert.Equal(game.control.vehicleDepot, game.Route(0).destinations.Single().destinationObject);
		}
	}

	[Fact]
	public void ClickingATruckSelectsItAndPlanEditsDropStops()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			game.Deliver("Alder Bakery", 0.1f);
			game.Do("click removeLastCustomer");
			Assert.Single(game.Route(0).destinations);

			game.Do("click " + game.Truck(1));
			Assert.Equal(1, game.variables.getSelectedVehicleIndex());
			// The selected truck's child object is put on layer 8 and the other truck's stays on
			// 0.
			Assert.Equal(8, game.variables.vehicles[1].getVehicleObject().transform.Cast<Transform>().Single().gameObject.layer);
			Assert.Equal(0, game.variables.vehicles[0].getVehicleObject().transform.Cast<Transform>().Single().gameObject.layer);
			game.Deliver("Brook Farm", 0.1f);
			Assert.Single(game.Route(1).destinations);

			game.Do("click resetToDayStart");
			Assert.Empty(game.Route(0).destinations);
			Assert.Empty(game.Route(1).destinations);
		}
	}

	[Fact]
	public void TheNextDayBooksCostsDeliveriesPredictionsAndTruckLevels()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			game.Do("click " + game.Depot, "click SourceTransferGas_refill");
			Customer elm = data(game, "Elm School");
			float delivered = -game.Route(0).destinations[0].gasMoved;
			float levelBefore = elm.getGasLevel(2);
			// World units are divided by 1000 to give the trip's length in the units the cost
			// uses.
			float distance = Vector3.Distance(GameObject.Find("Elm School").transform.position, game.control.vehicleDepot.transform.position) / 1000;
			game.Do("click endDay");
			// Costs are only booked when the next day starts, so after End Day the total is still
			// 0.
			Assert.Equal(0, game.variables._totalCostToDate);
			game.StartDay();

			Assert.Equal(2, game.variables.dayCount);
			// The cost is the round trip, 2 times the distance, at 1.5 a unit, plus the fixed
			// amounts 25 and 40.
			Assert.Equal(2 * distance * 1.5f + 25 + 40, game.variables._totalCostToDate, 2);
			Assert.Equal(delivered, game.variables._totalDeliveredToDate);
			// The score is the gas delivered divided by the total cost.
			Assert.Equal(delivered / game.variables._totalCostToDate, game.variables.getScore(), 5);
			Assert.Equal(levelBefore + delivered, elm.getGasLevel(2), 1);
			// Anna refilled at the depot, so she starts day 2 full at 20000; Ben made no stops and
			// keeps 8000.
			Assert.Equal(20000, game.variables.vehicles[0].currentQuantity);
			Assert.Equal(8000, game.variables.vehicles[1].currentQuantity);
		}
	}

	[Fact]
	public void StartingADayAfterTheLastEndsTheGameWithTheResultsTable()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.Do("click #HelpScreen1");
			Assert.Equal(game.variables.helpUrl, Host.openedUrls.Single());
			// Three days are played, so the fourth Start New Day ends the game instead.
			for (int day = 1; day <= 3; day++) game.Do("click startNewDay", "click endDay");
			game.Do("click startNewDay", "frames 2");
			Assert.Equal("EndGame", game.control.menuOpen);
			Assert.Equal("Completed", game.variables.gameStatus);
			Assert.Contains("status=Completed", game.ScoreLog().Last());
			// The filter keeps only the cells of the results table: buttons wider than 100 and
			// above y 690.
			string[] cells = Host.drawn.Where(d => d.kind == "Button" && d.rect.width > 100 && d.rect.y < 690).Select(d => d.text).ToArray();
			// The table has 20 rows of 4 columns.
			Assert.Equal(20 * 4, cells.Length);
			Assert.Equal(new[] { "Key figure", "", "", "" }, cells.Take(4));
			// Row 11 holds the total cost, formatted "### ### ##0", beside the figure " 2 400" in
			// the third column.
			Assert.Equal(new[] { "Total cost", game.variables._LTotalCost.ToString("### ### ##0"), " 2 400", "Euros" }, cells.Skip(11 * 4).Take(4));
			Assert.Equal("km", cells[9 * 4 + 3]);
			Assert.Equal("kg/Euros", cells[1 * 4 + 3]);

			game.Do("click #ChangeMenu_TurnBasedRoot", "click #EndGame");
			Assert.Equal("EndGame", game.control.menuOpen);
			Assert.Contains(Host.drawn, d => d.text == "Total cost");
		}
		using (TestGame game = new TestGame())
		{
			// The second map uses other units, which the results table shows.
			game.NewGame(map: 1);
			game.Do("click #EndGame");
			Assert.Contains(Host.drawn, d => d.text == "scf/$");
			Assert.Contains(Host.drawn, d => d.text == "miles/trip");
		}
	}
}
