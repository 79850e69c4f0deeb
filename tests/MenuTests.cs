/*
 * Writes menu and popup format files into the test game's data folder, has the parser open them,
 * and then plays clicks, typing and hovers through the host to check what is drawn and which
 * methods are called. The open helper must run before any click, because it opens the menu and
 * only then adds the Recorder to the game logic object, so the Recorder sees just the later
 * commands. The Recorder keeps calls in the order they arrive, and the tests compare that whole
 * list. Other tests check localization fallbacks, skin styles, toggles, tooltips drawn by controls
 * built in code, error logging and reloading in edit mode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// GUIParser builds menus and popups from format files and hands on their commands.
public class MenuTests
{
	/// <summary>
	/// The tests expect a click on a control to reach the method named UI_ plus its id, and the
	/// popup commands to reach Popup_Accept, Popup_Cancel and Close_popup with the popup's name.
	/// </summary>
	class Recorder : MonoBehaviour
	{
		public List<string> calls = new List<string>();

		void UI_press(List<object> arguments) { calls.Add("press " + arguments.Count); }

		/// <summary>
		/// The toolbar spans x 20 to 320 with 2 columns, so each button is 150 wide; the click at x
		/// 250 lands in the second one and records "choice 1".
		/// </summary>
		void UI_choice(List<object> arguments) { calls.Add("choice " + ((TextToolbar)arguments[0]).getValue()); }

		void UI_amount(List<object> arguments) { calls.Add("amount " + arguments[1]); }

		void Popup_Accept(string popup) { calls.Add("accept " + popup); }

		void Popup_Cancel(string popup) { calls.Add("cancel " + popup); }

		void Close_popup(string popup) { calls.Add("close " + popup); }
	}

	const string testMenu = "ScreenExtents,1024,768\n"
		+ "// every element kind the views use\n"
		+ "TextCenter,centred,-1,20,@GameTitle,Eurostib,ffffffff,20, \n"
		+ "TextLeft,left,20,60,plain left,Eurostib,ffffffff,14, \n"
		+ "TextRight,right,1000,60,plain right,Eurostib,ffffffff,14, \n"
		+ "TextFull,full,20,80,@ChooseMap,Eurostib,ffffffff,14, ,300\n"
		+ "textToolbar,choice,20,120,300,30,2,Eurostib,ffffffff,16,first,second, \n"
		+ "textField,name,20,170,200,30, ,Eurostib,ffffffff,16, \n"
		+ "HorizontalSlider,amount,20,220,200,20\n"
		+ "HorizontalBarChart,bar,20,260,200,20,barFull,barEmpty,100, ,0\n"
		+ "tableScrollingHeader,list,20,400,400,200,24,24,2,200,Name,200,Value,Eurostib,ffffffff, ,14,14,1\n"
		+ "textButton,press,20,320,120,30,Press,Press to record\n"
		+ "textButton,#AddRow_list,160,320,120,30,Add row, \n"
		+ "textButton,#Popup_PopupTest,300,320,120,30,Open, \n"
		+ "textButton,#ChangeMenu_TurnBasedRoot,440,320,120,30,Next, \n";

	/// <summary>
	/// Its three buttons send the Accept, Cancel and Close commands that the Recorder logs with the
	/// popup's name.
	/// </summary>
	const string testPopup = "popUpBackGround,400,200,Test popup\n"
		+ "textButton,#Accept_popup,20,100,100,30,Accept, \n"
		+ "textButton,#Cancel_popup,140,100,100,30,Cancel, \n"
		+ "textButton,#Close_popup,260,100,100,30,Close, \n";

	/// <summary>
	/// Both files are rewritten each call, so a test can pass its own menu text. Any open popup is
	/// closed first, and one frame runs so the menu is built before the Recorder exists.
	/// </summary>
	static Recorder open(TestGame game, string menu = testMenu)
	{
		string formats = Path.Combine(game.dataPath, "Resources", "FormatFiles");
		File.WriteAllText(Path.Combine(formats, "TestMenu.txt"), menu);
		File.WriteAllText(Path.Combine(formats, "PopupTest.txt"), testPopup);
		game.parser.closePopup();
		game.parser.changeMenu("TestMenu");
		Host.Frame();
		return game.gameLogic.AddComponent<Recorder>();
	}

	[Fact]
	public void MenuFromFormatFileHandsOnClicksAndChangesMenu()
	{
		using (TestGame game = new TestGame())
		{
			// The appended line has no trailing newline, so the check shows that the last line of
			// a file is still read.
			Recorder recorder = open(game, testMenu + "textButton,last,600,320,120,30,Last, ");
			Assert.True(game.Has("last"));
			// No control has this id; the test only needs the next frame to run on without
			// failing.
			game.parser.setPrimaryValueByID("missing", "changed");
			game.Do("frames 1");
			Assert.Equal("Gas Delivery Planner", game.Drawn("centred").text);
			Assert.Equal("Choose a map", game.Drawn("full").text);
			Assert.NotNull(game.Drawn("plain left"));
			Assert.NotNull(game.Drawn("plain right"));
			// Press has no arguments, so it logs "press 0". "Add row" adds a row to the table, and
			// the click at 70 170 falls in the text field, so the typed text goes there.
			game.Do("frames 1", "click press", "click 250 135", "click 169.5 230", "click Add row", "click 70 170", "type abc");
			Assert.Equal(new[] { "press 0", "choice 1", "amount 75" }, recorder.calls);
			Assert.Equal("first|*second", Host.drawn.Single(d => d.kind == "Toolbar").text);
			Assert.Equal("abc", Host.drawn.Single(d => d.kind == "TextField").text);
			// The field holds "abc", which is not a number, and the test expects asInt to give 0.
			Assert.Equal(0, ((TextField)game.parser.getUIObjectPointer("name")).asInt());
			// The table has 2 columns, so its header plus the one added row give 2 + 2 cells.
			Assert.Equal(2 + 2, Host.drawn.Count(d => d.rect.y >= 400 && (d.kind == "Button" || d.kind == "Box")));
			// Its height is the 24 of the header plus one 24-high row, because Add row has run
			// once.
			Assert.Equal(24 + 24, ((UITable)game.parser.getUIObjectPointer("list")).getTableDimensions(new Vector2(1, 1), null).y);

			game.Do("click #ChangeMenu_TurnBasedRoot");
			Assert.Equal("TurnBasedRoot", game.control.menuOpen);
			Assert.True(game.Has("startNewDay"));
			// Changing menu drops the test menu's controls, so only the new menu's ids remain.
			Assert.False(game.Has("press"));
		}
	}

	[Fact]
	public void PopupsOpenOverTheMenuAndCloseWithTheirCommand()
	{
		using (TestGame game = new TestGame())
		{
			Recorder recorder = open(game);
			// Each pass opens the popup again, because each of the three buttons closes it.
			foreach (string button in new[] { "Accept", "Cancel", "Close" })
			{
				game.Do("frames 1", "click #Popup_PopupTest");
				Assert.Equal("Test popup", game.Window);
				// While a popup is open, the menu below it is drawn disabled and the game is
				// paused.
				Assert.False(game.Drawn("press").enabled);
				Assert.True(game.control.paused);
				game.Do("click " + button);
				Assert.Null(game.Window);
				Assert.False(game.control.paused);
			}
			Assert.Equal(new[] { "accept PopupTest", "cancel PopupTest", "close PopupTest" }, recorder.calls);
		}
	}

	[Fact]
	public void ALocalizationLineWithoutACommaOrNoLocalizationFileStillStartsTheMenus()
	{
		// The scene is built only after the localization file gets a line with no comma, so the
		// build must cope with that line.
		using (TestGame game = new TestGame(build: false))
		{
			File.AppendAllText(Path.Combine(game.dataPath, "Resources", "Localization", "English.txt"), "a line without a comma\n");
			game.Build(useServer: true);
			Assert.NotNull(game.Drawn("StartNewGame"));
			game.gameLogic = Scene.Build(game.dataPath, true);
			// No localization file has this name, so the test expects the fallback text for every
			// localized string.
			game.parser.LocalizedFileName = "none";
			Host.Frame();
			Assert.Equal("!Missing localization", game.Drawn("StartNewGame").text);
		}
	}

	/// <summary>
	/// Draws controls made directly in code, outside any format file, and calls showToolTip after
	/// onGUI on every GUI event, so their tooltips can be checked.
	/// </summary>
	class TipHost : MonoBehaviour
	{
		public GUIObjectBase[] controls;

		void OnGUI()
		{
			foreach (GUIObjectBase control in controls)
			{
				control.onGUI(new Vector2(1, 1), new ErrorFileClass());
				control.showToolTip(new Vector2(1, 1), new GUIStyle());
			}
		}
	}

	[Fact]
	public void StylesTogglesAndTooltipsKeepWhatTheyWereGiven()
	{
		using (TestGame game = new TestGame())
		{
			game.Png("ArtistUIData/SliderData/vbar_up.png", 8, 8);
			// The style line gives the vertical slider's background from the vbar_up image written
			// just above, whose file name becomes the texture name.
			open(game, testMenu + "VerticalSliderStyle,vbar,vthumb\n" + "ImageToggle,tog,20,560,check,Tip, \n" + "ImageToggleSized,togs,200,560,check,Label,120,30,Eurostib,ffffffff,14,Tip\n");
			Assert.Equal("vbar_up", game.parser.genericSkin.verticalSlider.normal.background.name);
			game.parser.setPrimaryValueByID("tog", true);
			game.parser.setPrimaryValueByID("togs", true);
			// The toggle is disabled after its value is set, and the test expects it to keep that
			// value.
			game.parser.getUIObjectPointer("togs").enabled = false;
			game.Do("frames 1");
			Assert.True(((ImageToggle)game.parser.getUIObjectPointer("tog")).getState());
			Assert.True(((ImageToggleSized)game.parser.getUIObjectPointer("togs")).getState());

			TipHost tips = new GameObject("tips").AddComponent<TipHost>();
			tips.controls = new GUIObjectBase[]
			{
				new ImageToolbar("maps", 300, 600, 200, 30, new string[0], false, new ErrorFileClass(), "Pick a map"),
				new HorizontalBarChart("truck", 20, 100, 200, 20, "barFull", "barEmpty", 100, false, new ErrorFileClass(), "Truck gas", false),
				new VerticalBarChart("tank", 20, 200, 20, 100, "barFull", "barEmpty", 100, false, new ErrorFileClass(), "Tank gas", false),
				new GUIImage("picture", 600, 100, new Texture2D(40, 20) { name = "picture" }),
			};
			game.Do("frames 2");
			// The toolbar's tooltip is expected 120 to the right of the toolbar's x of 300.
			Assert.Equal(420, game.Drawn("Pick a map").rect.x);
			Assert.Equal("Label", game.Drawn("Truck gas").kind);
			Assert.Equal("Label", game.Drawn("Tank gas").kind);
			// The image is drawn at the texture's own size of 40 by 20.
			Assert.Equal(new Rect(600, 100, 40, 20), game.Drawn("picture").rect);
		}
	}

	[Fact]
	public void EditModeReloadsTooltipsShowAfterTheDelayAndParseErrorsAreWritten()
	{
		using (TestGame game = new TestGame())
		{
			game.parser.editMode = true;
			game.parser.doToolTips = true;
			game.parser.developmentMode = true;
			// The broken line has "x" where a number is needed, so parsing it throws a
			// FormatException.
			open(game, testMenu + "textButton,broken,x,1,2,3,Broken, \n");
			string errors = File.ReadAllText(Path.Combine(game.dataPath, "UI_Error_File.txt"));
			Assert.Contains("Error in GUI file at line: 16 : System.FormatException", errors);


			// The point 80 335 lies inside the press button, which spans x 20 to 140 and y 320 to
			// 350; after 5 frames its tooltip is not drawn yet, and after 20 more it is.
			game.Do("hover 80 335", "frames 5");
			Assert.Null(game.Drawn("Press to record"));
			game.Do("frames 20");
			Assert.Equal("Label", game.Drawn("Press to record").kind);

			File.AppendAllText(Path.Combine(game.dataPath, "Resources", "FormatFiles", "TestMenu.txt"), "textButton,added,600,320,120,30,Added, \n");
			// In edit mode a Reload UI button reads the format file again, so the appended button
			// appears.
			game.Do("click Reload UI");
			Assert.True(game.Has("added"));
		}
	}
}
