/*
 * Calls game control, table row and button code directly on a game the scene has built, and checks
 * the answers against the route and customer data the game holds. The first test walks one day in
 * order, because each step depends on the one before: a delivery, a second truck, overtime, a
 * reset, stepping, saving and loading days, pausing, music and clearing the map. The other tests
 * check the colours a customer row gives its cells and that menu buttons hand back their id only
 * on the frame they are clicked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Parts other code calls, on a game the scene has set going.
public class PartsTests
{
	[Fact]
	public void GameControlQueriesAndActionsFollowTheGameState()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			game.StartDay();
			game.Deliver("Elm School", 0.5f);
			gameControl control = game.control;
			// Deliveries are stored as negative gas moved, so the minus sign gives the amount
			// delivered.
			float delivered = -game.Route(0).destinations[0].gasMoved;
			Assert.Equal("Anna", control.getCorrectTruckDriver());
			Assert.Equal(20000, control.getCorrectTankCapacity());
			// The selected truck's tank drops by the amount just delivered from its starting
			// 15000.
			Assert.Equal(15000 - delivered, control.getCorrectTankLevel());
			Assert.Equal(game.Route(0).getStoredRouteDuration(), control.getCorrectShiftDuration());
			Assert.Equal(600, control.getCorrectMaxAmplitude());
			Assert.Equal(1, control.getCorrectRouteElements());
			Assert.Equal("truckHUD0", control.getCorrectTruckHUDImages().name);
			// Only Ben has no stops planned.
			Assert.Equal(new[] { "Ben" }, control.vehiclesAtDepot().Select(v => v.driverName));
			Assert.True(control.canLoadTruckNew());
			Assert.Equal(0, control.getEmergencyTripPenaltyCost());
			Assert.Equal(0, control.getOvertimePenaltyCost());

			game.Do("frames 10", "click " + game.Truck(1));
			game.Deliver("Alder Bakery", 0.1f);
			game.Deliver("Brook Farm", 0.1f);
			// With two stops added to Ben's route, the test expects loading at the depot to be
			// refused.
			Assert.False(control.canLoadTruckNew());
			game.Do("click " + game.Depot, "click overTimeWarningAcknownledged");
			Assert.Equal((int)game.Route(1).getOvertimePenaltyCost(), control.getOvertimePenaltyCost());
			Assert.True(control.getOvertimePenaltyCost() > 0);

			game.Do("click resetToDayStart");
			// The test expects the penalty to be the one for Elm School on day 1, counted after
			// the reset.
			Assert.Equal((int)game.Customer("Elm School").controlData.getEmergencyTripPenaltyCost(game.variables, 1), control.getEmergencyTripPenaltyCost());
			Assert.True(control.getEmergencyTripPenaltyCost() > 0);

			control.stepDay();
			Assert.Equal(2, game.variables.dayCount);
			control.saveGameState();
			Assert.True(File.Exists(Path.Combine(game.dataPath, control.defaultSaveName)));
			// Steps to day 3, so loading the save made on day 2 has to bring the count back.
			control.stepDay();
			control.continueSavedGame();
			Assert.Equal(2, control.gameControlVariables.dayCount);

			control.pauseGame();
			// The new time scale is only checked after a frame has run.
			game.Do("frames 1");
			Assert.Equal(0, Time.timeScale);
			control.unPauseGame();
			game.Do("frames 1");
			Assert.Equal(1, Time.timeScale);
			control.PlayLongMusic();
			Assert.Equal("Playing longMenuMusic", Host.log.Last());

			control.clearOldGameObjects();
			// The objects are only gone after a frame, so the frame must run before the child
			// counts are checked.
			game.Do("frames 1");
			Assert.Equal(0, control.customerGroup.transform.childCount);
			Assert.Equal(0, control.vehicleGroup.transform.childCount);
			Assert.Equal(0, control.sourceGroup.transform.childCount);
		}
	}

	[Fact]
	public void TableCellsOfACustomerRowTurnCriticalAtOrBelowItsSafetyLevel()
	{
		using (TestGame game = new TestGame())
		{
			game.NewGame();
			Customer elm = game.Customer("Elm School").controlData;
			Color column = Color.white;
			Color critical = new Color(0.8f, 0.2f, 0.2f);
			RowClass row = new RowClass();
			// For Elm School, 1600 and both 20 and 21 are critical, while 1601 and the text cell
			// are not. With the percentage toggle on, only 20 is. So the test treats Elm's safety
			// level as 1600 kg and as 20 percent.
			foreach (string cell in new[] { "1600", "1601", "Elm", "20", "21" }) row.addElement(cell, elm);
			Assert.Equal(new[] { critical, column, column, critical, critical }, row.rowList.Select(e => e.getColor(column)));
			game.control.percentageToggle = true;
			Assert.Equal(new[] { column, column, column, critical, column }, row.rowList.Select(e => e.getColor(column)));
			RowClass plain = new RowClass();
			plain.addElement("5");
			// A row made with no customer never marks a cell critical.
			Assert.Equal(column, plain.rowList[0].getColor(column));
			plain.rowList[0].content = "none";
			Assert.Equal("none", plain.rowList[0].content);
		}
	}

	/// <summary>
	/// Keeps the id the button returned during the GUI events of a frame and adds it to returned on
	/// that frame's Repaint, so there is one entry per frame: the id, or an empty string.
	/// </summary>
	class ButtonHost : MonoBehaviour
	{
		public GUIObjectBase button;
		public List<string> returned = new List<string>();
		string clicked = string.Empty;

		void OnGUI()
		{
			string id = button.onGUI(new Vector2(1, 1), new ErrorFileClass()).ControlID;
			if (id != string.Empty) clicked = id;
			if (Event.current.type != EventType.Repaint) return;
			returned.Add(clicked);
			clicked = string.Empty;
		}
	}

	[Fact]
	public void MenuButtonsReturnTheirIDOnTheFrameTheyAreClicked()
	{
		using (TestGame game = new TestGame())
		{
			game.Png("ArtistUIData/Menu/play_up.png", 80, 40);
			ButtonHost text = new GameObject("textHost").AddComponent<ButtonHost>();
			text.button = new MenuTextButton("textButton", 100, 600, 120, 30, "Text", false, new ErrorFileClass(), "");
			ButtonHost image = new GameObject("imageHost").AddComponent<ButtonHost>();
			image.button = new menuImageButton("imageButton", 300, 600, "/Menu/play", false, new ErrorFileClass(), "");
			// The click at 150 610 falls inside the text button (x 100 to 220, y 600 to 630). The
			// click at 379 639 falls inside the image button, which is as big as its 80 by 40
			// image (x 300 to 380, y 600 to 640). Each click is followed by a frame.
			game.Do("type tester", "click userIDComfirmed", "frames 1", "click 150 610", "frames 1", "click 379 639", "frames 1");
			Assert.Equal(new[] { "textButton", "", "", "" }, text.returned.Skip(text.returned.Count - 4));
			// Over the last four frames the text button answers only on the first and the image
			// button only on the third.
			Assert.Equal(new[] { "", "", "imageButton", "" }, image.returned.Skip(image.returned.Count - 4));
		}
	}
}
