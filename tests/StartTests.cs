/*
 * Drives the game from sign-in to quitting through the test helper. The helper builds the scene,
 * feeds it typed and clicked commands, and serves level files and a score log from a temporary
 * folder. Each test reads results from the game's control component and variables, the last drawn
 * window, score log lines and files under the data folder. Saves written by one build are read
 * back by a later build in the same helper, so that folder is the state carried across a rebuild.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Signing in, starting, server errors, the local start, saving, loading and quitting, through
// the scene the start builds.
public class StartTests
{
	[Fact]
	public void SignInStoresTheTypedIDAndAnEmptyFieldKeepsThePopup()
	{
		using (TestGame game = new TestGame())
		{
			Assert.Equal("Sign in", game.Window);
			Assert.False(game.Drawn("StartNewGame").enabled);
			// Confirming with nothing typed leaves the sign-in window up. Only after an ID is
			// typed does the window close and the new-game button become enabled.
			game.Do("click userIDComfirmed");
			Assert.Equal("Sign in", game.Window);
			game.Do("type player7", "click userIDComfirmed");
			Assert.Null(game.Window);
			Assert.Equal("player7", game.control.userID);
			Assert.True(game.Drawn("StartNewGame").enabled);
		}
	}

	[Fact]
	public void NewGameLoadsTheChosenLevelPlacesItAndUploadsTheScore()
	{
		using (TestGame game = new TestGame())
		{
			// Choosing map 1 and difficulty 1 gives the level file name with both numbers raised
			// by one, as checked just below.
			game.NewGame(map: 1, difficulty: 1);
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.Null(game.Window);
			GameControlVariables variables = game.variables;
			Assert.Equal("level2Difficulty2.xml", variables.levelName);
			Assert.Equal(new[] { "$", "miles", "scf" }, new[] { variables.currencyUnit, variables.distanceUnit, variables.quantityUnit });
			Assert.Equal(4, variables.playableDays);
			Assert.Equal(5, game.control.customerGroup.transform.childCount);
			Assert.True(game.Customer("Iron Works").bigTank);
			Assert.False(game.Customer("Harbor Diner").bigTank);
			Assert.True(game.Customer("Juniper Labs").callin);
			Customer harbor = variables.customers[0];
			Assert.Equal(145, harbor.predicatedTankLevels.Length);
			// The day-1 level of the first listed customer must equal its starting quantity less
			// the first 24 forecast entries.
			Assert.Equal(harbor.initialTankQuantity - harbor.forcastUsage.Take(24).Sum(), harbor.getGasLevel(1), 1);
			Vector3 depot = variables.Sources[0].getSourceObject().transform.position;
			Assert.True(depot.x > 0 && depot.z > 0 && depot.x < variables.worldSpaceMapWidth && depot.z < variables.worldSpaceMapHeight);
			Assert.Equal("map2", game.control.mapPlane.renderer.material.mainTexture.name);
			// Starting a game leaves exactly one upload in the score log, carrying the signed-in
			// ID, the level file and a not-completed status.
			string upload = game.ScoreLog().Single();
			Assert.Contains("learnerID=tester", upload);
			Assert.Contains("gameScenario=level2Difficulty2.xml", upload);
			Assert.Contains("status=NotCompleted", upload);
		}
		using (TestGame game = new TestGame())
		{
			// Replaces us-ascii with utf-8 in the level file, then renames a customer to a
			// non-ASCII name that must come back unchanged from the load.
			game.EditLevel("us-ascii", "utf-8");
			game.EditLevel("Alder Bakery", "\u0141\u00f3d\u017a Bakery");
			game.NewGame();
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.Equal("\u0141\u00f3d\u017a Bakery", game.variables.customers[0].name);
		}
	}

	[Fact]
	public void AMissingLevelOrADownServerShowsTheServerErrorMenu()
	{
		using (TestGame game = new TestGame())
		{
			// Both a level file deleted from the server and a server that was never started end on
			// the server error menu.
			File.Delete(Path.Combine(game.serverFolder, "level1Difficulty1.xml"));
			game.NewGame();
			Assert.Equal("serverError", game.control.menuOpen);
			Assert.Null(game.Window);
		}
		using (TestGame game = new TestGame(serverUp: false))
		{
			game.NewGame();
			Assert.Equal("serverError", game.control.menuOpen);
		}
	}

	[Fact]
	public void LocalStartSkipsSignInAndLoadsTheDefaultSave()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			// Quitting with save adds a second score upload and writes the default save into the
			// data folder. The local build below then reaches the game menu without signing in.
			game.Do("click #Popup_PopupQuit", "click SaveGameConfirmWhenQuit");
			Assert.True(Host.quitRequested);
			Assert.Equal(2, game.ScoreLog().Length);
			Assert.True(File.Exists(Path.Combine(game.dataPath, game.control.defaultSaveName)));

			game.Build(useServer: false);
			game.Do("frames 2");
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.Null(game.Window);
			Assert.Equal("level1Difficulty1.xml", game.variables.levelName);
			Assert.Equal(5, game.control.customerGroup.transform.childCount);
		}
	}

	[Fact]
	public void SaveUnderATypedNameListsItInTheLoadTableAndLoadsFromIt()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			game.Do("click endDay", "click startNewDay", "click endDay");
			float cost = game.variables._totalCostToDate;
			game.Do("click #Popup_PopupSaveGame", "type week1.xml", "click SaveGameConfirmed");
			Assert.Null(game.Window);
			string saved = File.ReadAllText(Path.Combine(game.dataPath, "week1.xml"));
			// Only the text from the node list onward is searched, so a matching tag earlier in
			// the file does not satisfy the check.
			Assert.Contains("<geoIndex>5</geoIndex>", saved.Substring(saved.IndexOf("<SerializableNodeList>")));

			game.Do("click #ChangeMenu_LoadGameMenu");
			Assert.Equal("LoadGameMenu", game.control.menuOpen);
			game.Do("click week1", "frames 3");
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.Equal(2, game.variables.dayCount);
			Assert.Equal(cost, game.variables._totalCostToDate);
			// Skipping the first line and requiring a single remaining one means exactly two score
			// lines exist at this point.
			Assert.Single(game.ScoreLog().Skip(1));
		}
	}

	[Fact]
	public void LoadingTheDefaultSaveBringsBackDayTotalsAndRouteHistory()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			game.Do("click endDay", "click startNewDay");
			float delivered = game.variables._totalDeliveredToDate;
			Assert.True(delivered > 0);
			float elmLevel = game.Customer("Elm School").controlData.getGasLevel(2);
			game.Do("click endDay", "click #Popup_PopupQuit", "click SaveGameConfirmWhenQuit");

			game.Build(useServer: true);
			// The rebuilt scene uses the server, so sign-in comes first. The load confirm then
			// brings back the day count, totals and tank level saved on quit above.
			game.Do("type tester", "click userIDComfirmed", "click LoadSavedGame", "click LoadSavedGameComfirmed", "frames 3");
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.Null(game.Window);
			Assert.Equal(2, game.variables.dayCount);
			Assert.Equal(delivered, game.variables._totalDeliveredToDate);
			Assert.Equal(elmLevel, game.Customer("Elm School").controlData.getGasLevel(2));

			game.Do("click startNewDay", "frames 2");
			Assert.Equal(3, game.variables.dayCount);
			game.Deliver("Alder Bakery", 0.5f);
			// The expected level total is the running total read after day 1, less the gas moved
			// at truck 0's first destination. By the end, two deliveries are counted.
			delivered -= game.Route(0).destinations[0].gasMoved;
			game.Do("click endDay", "click startNewDay", "frames 2");
			Assert.Equal("EndGame", game.control.menuOpen);
			Assert.Equal(delivered, game.variables._LTotalDelivered, 0);
			Assert.Equal(2, game.variables._LTotalNumberDeliveries);
		}
	}

	[Fact]
	public void QuitButtonsEndTheProgram()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("type tester", "click userIDComfirmed", "click QuitGame");
			Assert.True(Host.quitRequested);
			game.Build(useServer: true);
			game.NewGame();
			game.Do("click #Popup_PopupQuit", "click ThisQuitGameConfirm");
			Assert.True(Host.quitRequested);
			// Quitting without save leaves no default save file in the data folder.
			Assert.False(File.Exists(Path.Combine(game.dataPath, game.control.defaultSaveName)));
		}
	}

	[Fact]
	public void WebServerInterfaceFetchesTheFileOnceStarted()
	{
		using (TestGame game = new TestGame())
		{
			WebServerInterface fetcher = new GameObject("fetcher").AddComponent<WebServerInterface>();
			fetcher.serverAddress = game.address + "/";
			fetcher.fileName = "level2Difficulty1.xml";
			// The fetched text starts empty. After two frames it holds the server file's whole
			// content, with no call made here to start the fetch.
			Assert.Equal(string.Empty, fetcher.fetchedText);
			game.Do("frames 2");
			Assert.Equal(File.ReadAllText(Path.Combine(game.serverFolder, "level2Difficulty1.xml")), fetcher.fetchedText);
		}
	}
}
