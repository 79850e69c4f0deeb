/*
 * Builds the end-of-game feedback table, which sets the player's results beside a second set of
 * values taken from a KPIS object and a tenor score. When MenuLoaded runs while the "EndGame" menu
 * is open, it gets the table through GUIParser, sets the first column's text colours,
 * right-justifies it and fills it. For each non-empty line of a title text, fillfeedbackTable adds
 * a row of title, player value, tenor value and unit. A running counter picks the TableRow that
 * the three value methods switch on. The region-dependent unit fields and kpis must be set before
 * those methods run, and fillfeedbackTable does this first.
 */
using System.Collections.Generic;
using System;
using System.Globalization;

using UnityEngine;

public class endGame : MonoBehaviour {
		
	private gameControl gameControlScript;
	private GameControlVariables gameControlVariables;
	private GUIParser GUIParserScript;
	private KPIS kpis;
	private UITable feedbackTable;
	/// <summary>
	/// Holds one row title per line. The first line lines up with counter -1, and each line, blank
	/// or not, moves the counter on by one, so the line order has to follow TableRow.
	/// </summary>
	public TextAsset feedbackTitles;
	/// <summary>
	/// These three unit fields are set only by the region check in fillfeedbackTable and are read
	/// only by getUnit.
	/// </summary>
	private string currencyUnit;
	private string distanceUnit;
	private string quantityUnit;

	void Start () {
		gameControlScript = (gameControl)GameObject.Find("gameLogic").GetComponent("gameControl");
		// GUIParserScript is assigned only here, so MenuLoaded needs Start to have run first or
		// the table lookup has no parser to use.
		GUIParserScript = (GUIParser)GameObject.Find("gameLogic").GetComponent("GUIParser");
	}

	void Update () {
	}

	void OnGUI()
	{
	}
		
	void MenuLoaded(string newMenu)
	{
		// The gameControl reference is fetched again on every call rather than relying on Start,
		// and gameControlVariables is then taken from it.
		gameControlScript = (gameControl)GameObject.Find("gameLogic").GetComponent("gameControl");

		gameControlVariables = gameControlScript.gameControlVariables;
			// Only the "EndGame" menu does anything here. Any other menu name passes through with
			// no effect.
			switch (gameControlScript.menuOpen) 
			{

			case "EndGame":
					feedbackTable = GUIParserScript.getUIObjectPointer("feedbackTable") as UITable;
					feedbackTable.collumns[0].txtColorBase1 = Color.white;
					feedbackTable.collumns[0].txtColorBase2 = Color.white;
					feedbackTable.collumns[0].txtColorHighlight = Color.white;
					// The colours and justification are applied before fillfeedbackTable adds any
					// rows.
					feedbackTable.rightJustify();
					fillfeedbackTable();
				break;

		}
	}

	private void fillfeedbackTable()
	{
		gameControlVariables = gameControlScript.gameControlVariables;

		kpis = gameControlVariables.kpis;

		// Determine region units
		if(gameControlVariables.region == "us")
		{
			currencyUnit = "$";
			distanceUnit = "miles";
			quantityUnit = "scf";
		}
		else if(gameControlVariables.region == "europe")
		{
			currencyUnit = "Euros";
			distanceUnit = "km";
			quantityUnit = "kg";
		}
		else
		{
			currencyUnit = "Yens";
			distanceUnit = "km";
			quantityUnit = "kg";
		}

		string titlesText = feedbackTitles.text;
		// Splitting on '\n' alone leaves any '\r' on the pieces. Trim strips it from the title,
		// but a piece holding only "\r" is not empty and still becomes a row.
		string[] titleLines = titlesText.Split('\n');
		
		List<string> rowValues; 
		// Starting at -1 gives the first text line no TableRow. For lines "Header", "Score",
		// "Header" gets counter -1, the three switches fall to default, and its value cells are
		// empty; "Score" gets 0.
		int counter = -1;
		foreach (string line in titleLines)
		{
			if(line != string.Empty)
			{
				rowValues = new List<string>();
				rowValues.Add(line.Trim() );
				rowValues.Add(getPlayerValue(counter));
				rowValues.Add(getTenorValue(counter));
				rowValues.Add(getUnit(counter));
				feedbackTable.addRow(rowValues, null);
			}
			// The counter also advances on empty lines, so a blank line between titles shifts
			// every later title onto the next TableRow. The empty piece after a final '\n' adds no
			// row.
			counter++;
		}
	}

	/// <summary>
	/// Each value is the counter for a title line, that is, its position after the first line of
	/// feedbackTitles.
	/// </summary>
	private enum TableRow
	{
		Score = 0,
		SumOfcustomerLevelsEnd = 1,
		NumberSmallMediumTanks = 2,
		NumberLargeTanks = 3,
		NumberTrips = 4,
		TotalNumberDeliveries = 5,
		TotalDelivered = 6,
		TotalLoadings = 7,
		TotalDistance = 8,
		TotalDistanceCost = 9,
		TotalCost = 10,
		AverageNumberDeliveriesPerTrip = 11,
		AverageDeliveredPerTrip = 12,
		AverageDeliveredPerDelivery = 13,
		AverageDeliveredPerKilometre = 14,
		AverageDistanceTrip = 15,
		FullDropRatioForLT = 16,			// 0 <= x <=1
		AverageTankProportionDeliveredForSMT = 17,	// 0 <= x <=1
		AverageContainerDelivered = 18
	};

	
	/// <summary>
	/// Formats the player's own result for a row from gameControlVariables, and returns an empty
	/// string for any counter outside TableRow, such as -1.
	/// </summary>
	private string getPlayerValue(int lineNumber)
	{
			switch ((TableRow)lineNumber)
			{
			case TableRow.Score:
					// Only the Score, deliveries-per-trip and delivered-per-kilometre player
					// values get the code-point-1 character and a space in front.
					return char.ConvertFromUtf32(1) + " " + (gameControlVariables._LScore).ToString("#0.00", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.SumOfcustomerLevelsEnd:
					// In these custom formats the spaces are literal separators between digit
					// groups, so 1234567 becomes "1 234 567". The en-US culture fixes the decimal
					// handling.
					return (gameControlVariables._LSumOfcustomerLevelsEnd).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.NumberSmallMediumTanks:
					// "N0" is called without a culture, so its group separator follows the running
					// thread's culture, unlike the en-US formats above.
					return (gameControlVariables.NumberSmallMediumTanks()).ToString("N0");
			case TableRow.NumberLargeTanks:
					return (gameControlVariables.NumberLargeTanks()).ToString("N0");
			case TableRow.NumberTrips:
					return (gameControlVariables._LNumberTrips).ToString("N0");
			case TableRow.TotalNumberDeliveries:
					return (gameControlVariables._LTotalNumberDeliveries).ToString("N0");
			case TableRow.TotalDelivered:
					return (gameControlVariables._LTotalDelivered).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalLoadings:
					return (gameControlVariables._LTotalLoadings).ToString("N0");
			case TableRow.TotalDistance:
					return (gameControlVariables._LTotalDistance).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalDistanceCost:
					return (gameControlVariables._LTotalDistanceCost).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalCost:
					return (gameControlVariables._LTotalCost).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageNumberDeliveriesPerTrip:
					return char.ConvertFromUtf32(1) + " " + (gameControlVariables._LAverageNumberDeliveriesPerTrip).ToString("#0.#", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerTrip:
					return (gameControlVariables._LAverageDeliveredPerTrip).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerDelivery:
					return (gameControlVariables._LAverageDeliveredPerDelivery).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerKilometre:
					return char.ConvertFromUtf32(1) + " " + (gameControlVariables._LAverageDeliveredPerKilometre).ToString("#0.#0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDistanceTrip:
					return (gameControlVariables._LAverageDistanceTrip).ToString("N0");
			case TableRow.FullDropRatioForLT:
					return (gameControlVariables._LFullDropRatioForLT).ToString("N0");
			case TableRow.AverageTankProportionDeliveredForSMT:
					return (gameControlVariables._LAverageTankProportionDeliveredForSMT).ToString("N0");
			case TableRow.AverageContainerDelivered:
					return (gameControlVariables._LAverageContainerDelivered).ToString("N0");
			default:
					return string.Empty;
			}
	}
	
	/// <summary>
	/// Formats the comparison value for a row, from kpis (set in fillfeedbackTable) or, for Score,
	/// from getTenorScore. It returns an empty string outside TableRow.
	/// </summary>
	private string getTenorValue(int lineNumber)
	{
			switch ((TableRow)lineNumber)
			{
			case TableRow.Score:
					return (gameControlVariables.getTenorScore()).ToString("#0.00", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.SumOfcustomerLevelsEnd:
					return (kpis.SumCurrentLevelsAtEnd).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.NumberSmallMediumTanks:
					return (kpis.NumberSmallAndMediumTanks).ToString("N0");
			case TableRow.NumberLargeTanks:
					return (kpis.NumberOfLargeTanks).ToString("N0");
			case TableRow.NumberTrips:
					return (kpis.NumberOfTrips).ToString("N0");
			case TableRow.TotalNumberDeliveries:
					return (kpis.TotalNumberOfDeliveries).ToString("N0");
			case TableRow.TotalDelivered:
					return (kpis.Totaldelivered).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalLoadings:
					return (kpis.TotalNumberOfLoadings).ToString("N0");
			case TableRow.TotalDistance:
					return (kpis.TotalDistance).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalDistanceCost:
					return (kpis.TotalDistanceCost).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.TotalCost:
					return (kpis.TotalCost).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageNumberDeliveriesPerTrip:
					return (kpis.AverageNumberOfDeliveriesPerTrip).ToString("#0.0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerTrip:
					return (kpis.AverageDeliveredPerTrip).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerDelivery:
					return (kpis.AverageDeliveredPerDelivery).ToString("### ### ##0", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDeliveredPerKilometre:
					return (kpis.AverageDeliveredPerDistanceUnit).ToString("#0.00", CultureInfo.CreateSpecificCulture("en-US"));
			case TableRow.AverageDistanceTrip:
					return (kpis.AverageDistanceTrip).ToString("N0");
			case TableRow.FullDropRatioForLT:
					// These three KPIS ratios are multiplied by 100 and rounded to whole numbers,
					// so 0.873 becomes "87", shown under the "%" unit.
					return (kpis.VesselDropEfficiencyForLT*100f).ToString("N0");
			case TableRow.AverageTankProportionDeliveredForSMT:
					return (kpis.VesselDropEfficiencyForSMT*100f).ToString("N0");
			case TableRow.AverageContainerDelivered:
					return (kpis.VehicleFillRatio*100f).ToString("N0");
			default:
					return string.Empty;
			}
	}
	
	/// <summary>
	/// Builds each row's unit text from the region fields set in fillfeedbackTable. For the
	/// "europe" region Score gets "kg/Euros" and AverageDistanceTrip gets "km/trip"; other rows get
	/// fixed labels.
	/// </summary>
	private string getUnit(int lineNumber)
	{
			switch ((TableRow)lineNumber)
			{
			case TableRow.Score:
					return quantityUnit + "/" + currencyUnit;
			case TableRow.SumOfcustomerLevelsEnd:
					return quantityUnit;
			case TableRow.NumberSmallMediumTanks:
					return "SMT";
			case TableRow.NumberLargeTanks:
					return "LT";
			case TableRow.NumberTrips:
					return "trips";
			case TableRow.TotalNumberDeliveries:
					return "deliveries";
			case TableRow.TotalDelivered:
					return quantityUnit;
			case TableRow.TotalLoadings:
					return "-";
			case TableRow.TotalDistance:
					return distanceUnit;
			case TableRow.TotalDistanceCost:
					return currencyUnit;
			case TableRow.TotalCost:
					return currencyUnit;
			case TableRow.AverageNumberDeliveriesPerTrip:
					return "-";
			case TableRow.AverageDeliveredPerTrip:
					return quantityUnit + "/trip";
			case TableRow.AverageDeliveredPerDelivery:
					return quantityUnit + "/delivery";
			case TableRow.AverageDeliveredPerKilometre:
					return quantityUnit + "/" + distanceUnit;
			case TableRow.AverageDistanceTrip:
					return distanceUnit + "/trip";
			case TableRow.FullDropRatioForLT:
					return "%";
			case TableRow.AverageTankProportionDeliveredForSMT:
					return "%";
			case TableRow.AverageContainerDelivered:
					return "%";
			default:
					return string.Empty;
			}
	}

		
		
		
		
		void tableMenu()
		{
		}

	}
