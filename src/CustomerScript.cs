/*
 * Draws one customer on the real-time map and runs its delivery dialog. Each OnGUI pass projects
 * the customer's world position to screen and draws a clickable icon with a name label. Below the
 * icon it draws either a tank gauge coloured by safety level or, for call-in customers with a
 * pending order, a phone button. Hovering for half a second draws an info panel. A click checks
 * the shift length, records this object's instance ID in gameControlScript.objectIDXClicked, and
 * opens a transfer popup. The slider and confirm handlers act only while that stored ID matches,
 * and they reuse the bar, slider and vehicle references cached when the popup opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomerScript : MonoBehaviour
{
	public Customer controlData; //data that drives the customer object
	public gameControl gameControlScript;
	public GUIStyle tankButtonStyle;
	public GUIStyle bigTankButtonStyle;
	public GUIStyle smallTankButtonStyle;
	public GUIStyle callinStyle;
	public GUIStyle labelStyle;
	/// <summary>
	/// When true, the icon uses the large button style, and the gauge uses bigbarBounds and
	/// bigTankankOffset. Otherwise callin picks the phone-style icon, and the small bounds and
	/// offset are used.
	/// </summary>
	public bool bigTank;
	public bool callin;
	/// <summary>
	/// x is the gauge width in pixels; y is the gauge height when the tank is full.
	/// </summary>
	public Vector2 smallbarBounds;
	public Vector2 bigbarBounds;
	/// <summary>
	/// Added to the projected screen point. The gauge rect uses Screen.height minus y, so a
	/// positive y offset moves the gauge up on screen.
	/// </summary>
	public Vector3 smallTankOffset;
	public Vector3 bigTankankOffset;
	public Texture2D barEmptyTexture;
	public Texture2D barEmptyWarningTexture;
	public Texture2D barEmptyCriticalTexture;
	public Texture2D barSafeTexture;
	public Texture2D barSafeTexture_top;
	public Texture2D barSafeTexture_bottom;
	public Texture2D barWarningTexture;
	public Texture2D barWarningTexture_top;
	public Texture2D barWarningTexture_bottom;
	public Texture2D barCriticalTexture;
	public Texture2D barCriticalTexture_top;
	public Texture2D barCriticalTexture_bottom;
	public Texture2D phoneTexture;
	public Texture2D phoneFlashTexture;
	public Texture2D safetyBarTexture;
	/// <summary>
	/// x and y offset the phone button from the projected point in GUI coordinates (y grows
	/// downward); width and height size it.
	/// </summary>
	public Rect phoneBounds;
	private	GUIParser GUIParserScript;
	private GameObject gameLogic;
	public int customerIDX;
	/// <summary>
	/// Placeholders only; drawScreenIcon overwrites both every frame.
	/// </summary>
	float iconWidth = 25f;
	float iconHeight = 50f;
	int visitNumber;
	VerticalBarChart customerGasBar;
	HorizontalBarChart vehicleGasLevel;
	horizontalSlider gasSlider;
	
	Rect customerInfoRect = new Rect(0,0,200,150);

	float customerCurrentGasLevel;
	Vehicle selectedVehicle;
	Order nextOrderDue;
	/// <summary>
	/// Counts down while the cursor is over the icon, and the info panel shows once it reaches
	/// zero. It starts at 0, so the very first hover shows the panel at once. After the cursor
	/// leaves, later hovers wait 0.5 s.
	/// </summary>
	float mouseOverTimer;
	float gasDelivered = 0;
	/// <summary>
	/// Vehicle interim gas level captured when the popup opens. The slider handlers compute
	/// gasDelivered as this minus the vehicle bar's current value.
	/// </summary>
	float currentMax;
	/// <summary>
	/// Depth applied at the next OnGUI, which then resets it to 2. Hovering sets it to 0, and in
	/// Unity a lower GUI.depth draws on top, so the hovered customer's panel covers its neighbours.
	/// </summary>
	int UIDepth = 1;

	/// <summary>
	/// Static, so it is shared by every customer and set again by each one's Start. Locals named
	/// currentDay in the methods below hide it.
	/// </summary>
	public static int currentDay ;

	float vehiclePercent;
	float customerPercent;


	void Start()
	{
		gameLogic = GameObject.Find("gameLogic");
		GUIParserScript = (GUIParser)gameLogic.GetComponent("GUIParser");
		currentDay = gameControlScript.currentSampleDay;
	}

	void Update()
	{
		
	}

	void OnMouseOver(Rect collisionRectangle)
	{
		showCustomerInformation(collisionRectangle);
	}

	void checkMouseOver(Rect collisionRectangle)
	{
		// Runs only on Repaint, so the countdown advances once per frame and the panel is drawn in
		// the pass that actually renders.
		if(Event.current.type == EventType.Repaint)
		{
			if(!gameControlScript.paused)
			{
				// Input.mousePosition has its origin at the bottom left, while GUI rects start at
				// the top left, so y is flipped.
				float mY = Screen.height - Input.mousePosition.y;
				float mX = Input.mousePosition.x;
				// The hit area excludes the rect's last 10 pixels on the right and bottom.
				if(mX > collisionRectangle.x && mY > collisionRectangle.y && mX < (collisionRectangle.width + collisionRectangle.x - 10) && mY < (collisionRectangle.height + collisionRectangle.y - 10))
				{
					mouseOverTimer -= Time.deltaTime;
					if(mouseOverTimer <= 0)
					{
						UIDepth = 0;
						showCustomerInformation(collisionRectangle);
					}
				}
				else
				{
					mouseOverTimer = 0.5f;
				}
			}
		}
	}

	public void showCustomerInformation(Rect collisionRectangle)
	{
		// The panel is placed 200 px left of the icon. Example: an icon at x = 150 gives -50,
		// which is under 10, so the panel starts at 150 instead.
		customerInfoRect.x = collisionRectangle.x - customerInfoRect.width;
		if(customerInfoRect.x < 10)
		{
			customerInfoRect.x = collisionRectangle.x;
		}

		// Lifts the panel by 85% of its 150 px height (127.5 px), then clamps it to keep a 10 px
		// margin from the top and bottom edges.
		customerInfoRect.y = collisionRectangle.y - customerInfoRect.height * 0.85f;
		if(customerInfoRect.y < 10)
		{
			customerInfoRect.y = 10;
		}
		if(customerInfoRect.y + customerInfoRect.height + 10 > Screen.height)
		{
			customerInfoRect.y = Screen.height - customerInfoRect.height - 10;
		}

		float lineSpacing = 19;

		Texture2D popupTexture = (Texture2D)Resources.Load("ArtistUIData/Images/popup_blue");

		Texture2D icon;
		Rect iconRect = new Rect(customerInfoRect.x + 5, customerInfoRect.y + 5, 90, customerInfoRect.height - 10);
		Rect infoBoxRect = new Rect(customerInfoRect.x + 80, customerInfoRect.y - 5, customerInfoRect.width - 105, customerInfoRect.height + 25);
		
		// The background box and the text start are offset from customerInfoRect. Text begins 15
		// px right and 10 px down inside the box, and each line moves down lineSpacing.
		Rect bgBox = new Rect(customerInfoRect.x+30, customerInfoRect.y-15, 200, 180);
		GUI.DrawTexture(bgBox, popupTexture);
		
		float newX = bgBox.x + 15;
		float newY = bgBox.y + 10;
		float newWidth = bgBox.width;
		float newHeight = bgBox.height;
		Rect globalInfoRect = new Rect(newX, newY, newWidth, newHeight);

		GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("CustomerName") +": " + this.name);
		globalInfoRect.y += lineSpacing;
		GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("Capacity") + ": " + controlData.capacity.ToString("### ### ###") + " " + gameControlScript.gameControlVariables.quantityUnit);
		globalInfoRect.y += lineSpacing;
		GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("SafetyLevel") + ": " + controlData.safetyLevel.ToString("### ### ###") + " " + gameControlScript.gameControlVariables.quantityUnit);
		globalInfoRect.y += lineSpacing;
		
		// Call-in customers show their next order; tank customers show their current level and a
		// projected day.
		if(controlData.callIn == 1)
		{
			globalInfoRect.y += 5;
			nextOrderDue = gameControlScript.gameControlVariables.findNextOrderTime(controlData.geoIndex);
			if (nextOrderDue == null)
			{
				GUI.Label(globalInfoRect, "No order due for this\ncustomer");
				globalInfoRect.y += lineSpacing;
			}
			else
			{
				GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("Thenextorderdueis"));
				globalInfoRect.y += lineSpacing;
				string quantity = GUIParserScript.getLocalizedString("Quantity") + nextOrderDue.orderRemaining().ToString("### ### ###") + " " + gameControlScript.gameControlVariables.quantityUnit;
				// Times are in hours and become 1-based day numbers through integer division.
				// Example: earliestTime 30 gives (int)54 / 24 = day 2.
				string earliestDate= GUIParserScript.getLocalizedString("EarliestDelivery")+ ((int)(nextOrderDue.earliestTime + 24)/24).ToString();
				string latestDate = GUIParserScript.getLocalizedString("LatestDelivery") +((int)(nextOrderDue.latestTime + 24)/24).ToString();

				GUI.Label(globalInfoRect, earliestDate);
				globalInfoRect.y += lineSpacing;
				GUI.Label(globalInfoRect, latestDate);
				globalInfoRect.y += lineSpacing;
				GUI.Label(globalInfoRect, quantity);
			}
		}
		else
		{
			// The sample-day level minus what was already transferred today, so planned deliveries
			// show up at once.
			float currentLevel = controlData.getGasLevel(gameControlScript.currentSampleDay) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject);
			GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("CurrentLevel") + ": " + currentLevel.ToString("### ### ###") + " " + gameControlScript.gameControlVariables.quantityUnit);
			globalInfoRect.y += lineSpacing;
			int currentDay = gameControlScript.gameControlVariables.dayCount;
			float largestCapacity = gameControlScript.gameControlVariables.getLargestVehicleCapacity();
			// Projects the day the tank drops below its safety level, using the largest vehicle
			// capacity available.
			GUI.Label(globalInfoRect, GUIParserScript.getLocalizedString("Belowsafetyonday") + ": " + controlData.getProjectedBelowSafetyDay(currentDay, largestCapacity));
		}
	}

	public void startOfDay()
	{
	}

	void OnGUI()
	{
		// Customers are drawn only while the real-time root menu is open; when paused, the
		// controls are drawn but disabled.
		if(gameControlScript.menuOpen == "RealTimeRoot")
		{
			if(gameControlScript.paused)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			GUI.depth = UIDepth;
			UIDepth = 2;

			drawScreenIcon();

			// Call-in customers show a phone only while findNextOrderTime returns an order; tank
			// customers always show a gauge.
			if(controlData.callIn == 1)
			{
				nextOrderDue = gameControlScript.gameControlVariables.findNextOrderTime(controlData.geoIndex);
				if (nextOrderDue != null)
				{
					drawPhone();
				}
			}
			else
			{
				drawTankLevel();
			}
		}
	}

	void drawPhone()
	{
		bool callMeGodDammit = false;
		// Flashes once the order's earliest time is before the start of the current day. Example:
		// dayCount 3 gives 72 h, so an order at 60 h flashes. CustomerIconClicked uses the same
		// threshold to choose the transfer popup over the info message.
		if(nextOrderDue.earliestTime < gameControlScript.gameControlVariables.dayCount * 24)
		{
			callMeGodDammit = true;
		}
		Vector3 screenCoord = gameControlScript.gameCamera.WorldToScreenPoint(transform.position);
		Texture2D thisImage = phoneTexture;
		Rect btnRect = new Rect(screenCoord.x + phoneBounds.x, Screen.height - screenCoord.y + phoneBounds.y, phoneBounds.width, phoneBounds.height);
		// Saved and restored at the end so the tint does not leak into later GUI calls.
		Color bgColour = GUI.backgroundColor;
		if(callMeGodDammit)
		{
			// Maps sin into 0..1, so green and blue pulse while red stays fixed. At 10 rad/s one
			// cycle lasts about 0.63 s.
			float oscilationAmount = (Mathf.Sin(Time.timeSinceLevelLoad * 10)+1)*0.5f;
			GUI.backgroundColor = new Color(255,oscilationAmount,oscilationAmount,255);
			if(GUI.Button(btnRect, "", gameControlScript.phoneStyle))
			{
				CustomerIconClicked();
			}
		}
		else
		{
			GUI.backgroundColor = Color.white;
			if(GUI.Button(btnRect, "", gameControlScript.phoneStyle))
			{
				CustomerIconClicked();
			}
		}
		GUI.backgroundColor = bgColour;
	}

	void drawTankLevel()
	{
		Texture2D thisImage;
		
		Texture2D thisTopImage;
		
		Texture2D thisBottomImage;

		float currentCustomerGasLevel = controlData.getGasLevel(gameControlScript.currentSampleDay) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject);

		// Clamped so the fill height cannot go negative.
		if(currentCustomerGasLevel < 0)
		{
			currentCustomerGasLevel = 0;
		}

		// Tomorrow's projected level with today's transfers applied; it decides the warning
		// colour.
		float currentNextDayLevel = controlData.getGasLevel(gameControlScript.currentSampleDay + 1) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject);
		float currentPercentOfTank = controlData.capacity * 0.05f;

		// Critical when today is below safety, warning when only tomorrow is, otherwise safe.
		if(currentCustomerGasLevel < controlData.safetyLevel)
		{
			thisImage = barCriticalTexture;
			thisTopImage = barCriticalTexture_top;
			thisBottomImage = barCriticalTexture_bottom;
		}
		else if(currentNextDayLevel < controlData.safetyLevel)
		{
			thisImage = barWarningTexture;
			thisTopImage = barWarningTexture_top;
			thisBottomImage = barWarningTexture_bottom;
		}
		else
		{
			thisImage = barSafeTexture;
			thisTopImage = barSafeTexture_top;
			thisBottomImage = barSafeTexture_bottom;
		}

		Rect sourceRect;
		float barheight;
		int widthOfSafety;

		Vector3 screenCoord = gameControlScript.gameCamera.WorldToScreenPoint(transform.position);
		if(bigTank)
		{
			screenCoord = screenCoord + bigTankankOffset;
			sourceRect = new Rect(screenCoord.x, Screen.height - screenCoord.y, bigbarBounds.x, bigbarBounds.y);
			barheight = bigbarBounds.y;
			// Pixel widths of the safety marker for big and small gauges.
			widthOfSafety = 12;
		}
		else
		{
			screenCoord = screenCoord + smallTankOffset;
			sourceRect = new Rect(screenCoord.x, Screen.height - screenCoord.y, smallbarBounds.x, smallbarBounds.y);
			barheight = smallbarBounds.y;
			widthOfSafety = 11;
		}

		// The fill grows up from the gauge base. Example: level 2500 of capacity 10000 on an 80 px
		// bar gives a 20 px fill moved down 60 px.
		float gasFillHeight = currentCustomerGasLevel / controlData.capacity;
		
		sourceRect.height = gasFillHeight * barheight;
		sourceRect.y += (1- gasFillHeight) * barheight;

		GUI.DrawTexture(sourceRect, thisImage);

		// A 5 px top cap sits just above the fill's upper edge.
		sourceRect.height = 5f;
		sourceRect.y -= 5f;

		GUI.DrawTexture(sourceRect, thisTopImage);

		// The bottom cap is placed at the unfilled gauge's base, whatever the fill.
		sourceRect.y = Screen.height - screenCoord.y + barheight;

		GUI.DrawTexture(sourceRect, thisBottomImage);
		
		// A 15 px marker is centred (-7) on the safety line. Example: safety 2000 of 10000 on an
		// 80 px bar sits 64 px below the top.
		float gasFillSafetyHeight = controlData.safetyLevel / controlData.capacity;
		float safetyOffset = (1-gasFillSafetyHeight) * barheight;
		Rect projectedBarBounds = new Rect(screenCoord.x, Screen.height - screenCoord.y + safetyOffset-7,widthOfSafety, 15);
		GUI.DrawTexture(projectedBarBounds, safetyBarTexture);
	}

	void drawScreenIcon()
	{
		Rect infoBoxRect;
		GUIStyle theButtonStyle;
		
		float yOffSet;
		float xOffSet;

		// Big tanks use an 83×119 icon; the other two styles use 66.4×84.
		if(bigTank)
		{
			iconWidth = 83f;
			iconHeight = 119f;

			yOffSet = -10;
			xOffSet = 20;
			theButtonStyle = bigTankButtonStyle;
		}
		else if(callin)
		{
			float scalar = 0.8f;
			iconWidth = 83 * scalar;
			iconHeight = 105f * scalar;

			xOffSet = 23 * scalar;
			yOffSet = -3f;
			
			theButtonStyle = callinStyle;
		}
		else
		{
			float scalar = 0.8f;
			iconWidth = 83 * scalar;
			iconHeight = 105f * scalar;

			xOffSet = 23 * scalar;
			yOffSet = -3;

			theButtonStyle = smallTankButtonStyle;
		}
		
		string CustomerLabel = controlData.name;

		Vector3 screenCoord = gameControlScript.gameCamera.WorldToScreenPoint(transform.position);
		// Centres the button on the projected world position.
		Rect tankButtonRect = new Rect(screenCoord.x - iconWidth * 0.5f, Screen.height - screenCoord.y - iconHeight * 0.5f, iconWidth, iconHeight);
		
		if(GUI.Button(tankButtonRect, "", theButtonStyle))
		{
			CustomerIconClicked();
		}

		// The 200 px label is centred under the icon. yOffSet shifts it horizontally and xOffSet
		// shifts it vertically.
		infoBoxRect = new Rect(screenCoord.x - 100 + yOffSet, Screen.height - screenCoord.y + xOffSet, 200, 20);

		GUI.Label(infoBoxRect, CustomerLabel, labelStyle);

		// The hover check runs after the button, using the same rect.
		checkMouseOver(tankButtonRect);
	}
	
	void CustomerIconClicked()
	{
		float longestAmplitude = gameControlScript.getCorrectMaxAmplitude();

		float CorrectTimeTaken = gameControlScript.getCorrectDepartureTime(this.gameObject);

		// Multiplied by 60 before being compared with the max amplitude. When it reaches or passes
		// that limit, a warning opens and nothing is selected.
		CorrectTimeTaken *= 60;
		if(CorrectTimeTaken >= longestAmplitude)
		{
			displayOverShiftMaxAmplitudePopup();
		}
		else
		{
			// Every UI_ handler compares against this ID, so only the customer clicked last reacts
			// to the popup's slider and confirm.
			gameControlScript.objectIDXClicked = this.gameObject.GetInstanceID();
			Debug.Log("Game Object ID :" + this.gameObject.GetInstanceID());
			if(controlData.callIn == 0)
			{
				displayGasTransferPopup();
			}
			else
			{
				nextOrderDue = gameControlScript.gameControlVariables.findNextOrderTime(controlData.geoIndex);
				if (nextOrderDue == null)
				{
					GUIParserScript.createPopup("PopupTelephoneCustomerWarning");
				}
				else 
				{	
					// An order whose window has not opened yet shows its details only; once open,
					// it gets the transfer popup.
					if(nextOrderDue.earliestTime >= gameControlScript.gameControlVariables.dayCount * 24)
					{
						displayOrderRecievedMessage();
					}
					else
					{
						displayCallinGasTransferPopup();
					}
				}
			}
		}
	}

	void displayOrderRecievedMessage()
	{
		string quantity = GUIParserScript.getLocalizedString("Quantitytobedelivered") + nextOrderDue.orderRemaining().ToString() + gameControlScript.gameControlVariables.quantityUnit;
		string earliestDate= GUIParserScript.getLocalizedString("EarliestDelivery")+ ((int)(nextOrderDue.earliestTime + 24)/24).ToString();
		string latestDate = GUIParserScript.getLocalizedString("LatestDelivery") + ((int)(nextOrderDue.latestTime + 24)/24).ToString();
		
		// Names the customer that owns the order, which comes from the order itself.
		string customerPlacingTheOrder = "Customer placing the order: " + nextOrderDue.getCustomerObject().name;

		// The popup is created first; the value setters then fill its fields.
		GUIParserScript.createPopup("PopupTelephoneCustomer");
		
		GUIParserScript.setPrimaryPopUpValueByID("Customerplacingtheorder", customerPlacingTheOrder);

		GUIParserScript.setPrimaryPopUpValueByID("Quantitytobedelivered", quantity);
		GUIParserScript.setPrimaryPopUpValueByID("EarliestDate", earliestDate);
		GUIParserScript.setPrimaryPopUpValueByID("LatestDate", latestDate);
	}

	void displayOverShiftMaxAmplitudePopup()
	{
		GUIParserScript.createPopup("PopupShiftTooLongWarning");
	}


	void displayCallinGasTransferPopup()
	{
		GUIParserScript.createPopup("PopupCallinGasTransfer");
		
		int currentDay = gameControlScript.gameControlVariables.dayCount - 1;

		// In the call-in dialog, the customer bar tracks order progress rather than tank level:
		// its max is the ordered quantity and its value is what has already been delivered.
		customerCurrentGasLevel = nextOrderDue.gasDelivered();

		customerGasBar = GUIParserScript.getPopUpObjectPointer("customerGasBar") as VerticalBarChart;
		customerGasBar.maxValue = nextOrderDue.quantity;

		customerGasBar.currentValue = nextOrderDue.gasDelivered();

		int selectedIndex = gameControlScript.gameControlVariables.getSelectedVehicleIndex();
		selectedVehicle = gameControlScript.gameControlVariables.vehicles[selectedIndex];
		
		vehicleGasLevel = GUIParserScript.getPopUpObjectPointer("VehicleGasLevel") as HorizontalBarChart;
		
		vehicleGasLevel.maxValue = gameControlScript.getCorrectTankCapacity(selectedVehicle);
		
		vehicleGasLevel.currentValue = selectedVehicle.getInterimVehicleGasLevel();
		// Percentages use the "00" format. Example: 3700 of 5000 shows "74%", 250 of 5000 shows
		// "05%", and a full bar shows "100%".
		vehiclePercent = vehicleGasLevel.currentValue/vehicleGasLevel.maxValue * 100;
		customerPercent = customerGasBar.currentValue/customerGasBar.maxValue * 100;

		GUIParserScript.setPrimaryPopUpValueByID("vicPercentage", vehiclePercent.ToString("00") + "%");
		GUIParserScript.setPrimaryPopUpValueByID("custPercentage",customerPercent.ToString("00") + "%");
		
		// The slider baseline; gasDelivered is measured against it.
		currentMax = selectedVehicle.getInterimVehicleGasLevel();

		GUIParserScript.setPrimaryPopUpValueByID("unitDeliver", gasDelivered.ToString() + " " + gameControlScript.gameControlVariables.quantityUnit);
		setUpCallinGasTransferSlider(selectedVehicle, customerCurrentGasLevel);

		float timeInMins = controlData.setupTime;

		// setupTime is in minutes and is passed in hours. Example: 30 gives 0.5.
		GUIParserScript.setPrimaryPopUpValueByIDTime("deliveryTime", GUIParserScript.getLocalizedString("deliveryTime") + " ", timeInMins/60);
	}

	void displayGasTransferPopup()
	{
		GUIParserScript.createPopup("PopupCustomerGasTransfer");
		
		int currentDay = gameControlScript.gameControlVariables.dayCount;

		// Uses dayCount for the level, the day the map gauge follows through currentSampleDay.
		customerCurrentGasLevel = controlData.getGasLevel(currentDay) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject);

		customerGasBar = GUIParserScript.getPopUpObjectPointer("customerGasBar") as VerticalBarChart;
		customerGasBar.maxValue = controlData.capacity;

		customerGasBar.currentValue = customerCurrentGasLevel;

		// Colours the bar for the level before any gas is moved.
		setCustomerSliderTexture(0);

		int selectedIndex = gameControlScript.gameControlVariables.getSelectedVehicleIndex();
		selectedVehicle = gameControlScript.gameControlVariables.vehicles[selectedIndex];

		vehicleGasLevel = GUIParserScript.getPopUpObjectPointer("VehicleGasLevel") as HorizontalBarChart;

		vehicleGasLevel.maxValue = gameControlScript.getCorrectTankCapacity(selectedVehicle);

		currentMax = selectedVehicle.getInterimVehicleGasLevel();
		vehicleGasLevel.currentValue = selectedVehicle.getInterimVehicleGasLevel();

		vehiclePercent = vehicleGasLevel.currentValue/vehicleGasLevel.maxValue * 100;
		customerPercent = customerGasBar.currentValue/customerGasBar.maxValue * 100;
		GUIParserScript.setPrimaryPopUpValueByID("vicPercentage", vehiclePercent.ToString("00") + "%");
		GUIParserScript.setPrimaryPopUpValueByID("custPercentage",customerPercent.ToString("00") + "%");
		GUIParserScript.setPrimaryPopUpValueByID("unitDeliver", gasDelivered.ToString() + " " + gameControlScript.gameControlVariables.quantityUnit);
		// Called after the bars and currentMax are set, because the slider limit reads the vehicle
		// level again.
		setUpGasTransferSlider(selectedVehicle, customerCurrentGasLevel);

		float timeInMins = controlData.setupTime;
		GUIParserScript.setPrimaryPopUpValueByIDTime("deliveryTime", "Delivery Time : ", timeInMins/60);
	}

	void setUpGasTransferSlider(Vehicle selectedVehicle, float customerCurrentGasLevel)
	{
		gasSlider = GUIParserScript.getPopUpObjectPointer("gasSlider") as horizontalSlider;
		gasSlider.currentValue = 0;
		float rightValue;
				
		// The slider's upper bound is the smaller of free tank space and vehicle gas. Example:
		// capacity 10000, level 7000 and 5000 in the vehicle give 3000.
		float allowedIntoCustomer = (controlData.capacity - customerCurrentGasLevel);
		rightValue = allowedIntoCustomer < selectedVehicle.getInterimVehicleGasLevel() ? allowedIntoCustomer : selectedVehicle.getInterimVehicleGasLevel();
		
		gasSlider.rightValue = rightValue;
	}

	void setUpCallinGasTransferSlider(Vehicle selectedVehicle, float customerCurrentGasLevel)
	{
		gasSlider = GUIParserScript.getPopUpObjectPointer("callinGasSlider") as horizontalSlider;
		gasSlider.currentValue = 0;
		float rightValue;
		
		// For call-ins, the bound is the undelivered part of the order, still capped by the
		// vehicle's gas.
		float allowedIntoCustomer = (nextOrderDue.quantity - nextOrderDue.gasDelivered());
		rightValue = allowedIntoCustomer < selectedVehicle.getInterimVehicleGasLevel() ? allowedIntoCustomer : selectedVehicle.getInterimVehicleGasLevel();
		
		gasSlider.rightValue = rightValue;
	}

	void UI_CustomerTransferGas_confirm()
	{
		if(this.gameObject.GetInstanceID() == gameControlScript.objectIDXClicked)
		{
			// The slider amount is passed negated to destinationClicked.
			float transferValue = -gasSlider.currentValue;
			
			gameControlScript.destinationClicked(this.gameObject, transferValue);
			// Resetting gasDelivered makes the next popup show 0 units.
			currentMax = vehicleGasLevel.currentValue;
			gasDelivered = 0;
			GUIParserScript.closePopup();
		}
	}

	void UI_callinTransferGas_confirm()
	{
		if(this.gameObject.GetInstanceID() == gameControlScript.objectIDXClicked)
		{
			float transferValue = -gasSlider.currentValue;
			
			gameControlScript.destinationClicked(this.gameObject, transferValue);
			// Adds the positive slider amount to the order, so the next dialog's bar and slider
			// bound start from the new total.
			nextOrderDue.incrementGasDelivered(gasSlider.currentValue);
			currentMax = vehicleGasLevel.currentValue;
			gasDelivered = 0;
			GUIParserScript.closePopup();
		}
	}

	void UI_gasSlider(List<object> arguments)
	{
		if(this.gameObject.GetInstanceID() == gameControlScript.objectIDXClicked)
		{
			// arguments[1] must hold a boxed float; unboxing any other type throws
			// InvalidCastException.
			float newValueNeg = (float)arguments[1];

			// Moves the slider amount from the vehicle bar to the customer bar. Both start from
			// the levels cached when the popup opened.
			vehicleGasLevel.currentValue = selectedVehicle.getInterimVehicleGasLevel() - newValueNeg;
			customerGasBar.currentValue = customerCurrentGasLevel + newValueNeg;
			
			
			setCustomerSliderTexture(newValueNeg);
			// Equals the slider value, because currentMax is the same interim level. Example: 5000
			// minus 3800 gives 1200.
			gasDelivered = currentMax - vehicleGasLevel.currentValue;
			vehiclePercent = vehicleGasLevel.currentValue/vehicleGasLevel.maxValue * 100;
			customerPercent = customerGasBar.currentValue/customerGasBar.maxValue * 100;

			GUIParserScript.setPrimaryPopUpValueByID("vicPercentage", vehiclePercent.ToString("00") + "%");
			GUIParserScript.setPrimaryPopUpValueByID("custPercentage",customerPercent.ToString("00") + "%");
			GUIParserScript.setPrimaryPopUpValueByID("unitDeliver", gasDelivered.ToString() + " " + gameControlScript.gameControlVariables.quantityUnit);
		}
	}

	void UI_callinGasSlider(List<object> arguments)
	{
		if(this.gameObject.GetInstanceID() == gameControlScript.objectIDXClicked)
		{
			float newValueNeg = (float)arguments[1];
			
			vehicleGasLevel.currentValue = selectedVehicle.getInterimVehicleGasLevel() - newValueNeg;
			customerGasBar.currentValue = customerCurrentGasLevel + newValueNeg;
			
			vehiclePercent = vehicleGasLevel.currentValue/vehicleGasLevel.maxValue * 100;
			customerPercent = customerGasBar.currentValue/customerGasBar.maxValue * 100;
			
			gasDelivered = currentMax - vehicleGasLevel.currentValue;
			GUIParserScript.setPrimaryPopUpValueByID("vicPercentage", vehiclePercent.ToString("00") + "%");
			GUIParserScript.setPrimaryPopUpValueByID("custPercentage",customerPercent.ToString("00") + "%");
			GUIParserScript.setPrimaryPopUpValueByID("unitDeliver", gasDelivered.ToString() + " " + gameControlScript.gameControlVariables.quantityUnit);
		}
	}

	void setCustomerSliderTexture(float todaysValue)
	{
		Texture2D thisImage;
		Texture2D thisEmptyImage;
		// Adds the pending slider amount, so the colour previews the level after delivery.
		// Example: safety 2000, a level of 1500 and a slider of 600 give 2100, which leaves the
		// critical colour.
		float currentCustomerGasLevel = controlData.getGasLevel(gameControlScript.currentSampleDay) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject) + todaysValue;

		if(currentCustomerGasLevel < 0)
		{
			currentCustomerGasLevel = 0;
		}

		float currentNextDayLevel = controlData.getGasLevel(gameControlScript.currentSampleDay + 1) - gameControlScript.gameControlVariables.gasTransferredTodayToday(this.gameObject) + todaysValue;
		float currentPercentOfTank = controlData.capacity * 0.05f;

		// Call-in bars always use the safe colour.
		if(controlData.callIn == 1)
		{
			thisImage = barSafeTexture;
			thisEmptyImage = barEmptyTexture;
		}
		else if(currentCustomerGasLevel < controlData.safetyLevel)
		{
			thisImage = barCriticalTexture;
			thisEmptyImage = barEmptyCriticalTexture;
		}
		else if(currentNextDayLevel < controlData.safetyLevel)
		{
			thisImage = barWarningTexture;
			thisEmptyImage = barEmptyWarningTexture;
		}
		else
		{
			thisImage = barSafeTexture;
			thisEmptyImage = barEmptyTexture;
		}

		// Only the full-bar texture goes to the chart.
		customerGasBar.changeFullBarTexture(thisImage);

	}
}
