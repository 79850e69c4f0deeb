/*
 * Draws a clickable icon over this loading point during the real-time view and turns a click into
 * a route step for the currently selected vehicle. A click stores this object's instance ID in the
 * shared game control, then opens either an overtime warning or the gas-transfer popup. The popup
 * callbacks compare against that stored ID, so only the clicked source reacts. Refilling adds this
 * source as a destination with the quantity needed to top up the tank; the other paths add it with
 * zero quantity. Start must have run before any click, because it fetches the popup parser.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
public class SourceScript : MonoBehaviour {
	
	public Source controlData; //will be set from the initialization code
	public gameControl gameControlScript;
	public GUIStyle sourceStyle; 
	/// <summary>
	/// Set in displayGasTransferPopup and read later by the refill and slider callbacks, so those
	/// callbacks depend on the popup having been opened first.
	/// </summary>
	Vehicle selectedVehicle;
	horizontalSlider gasSlider;
	/// <summary>
	/// Bar chart inside the transfer popup, fetched when the popup is created and updated live by
	/// the slider.
	/// </summary>
	HorizontalBarChart vehicleGasLevel;
	GUIParser GUIParserScript;
	GameObject gameLogic;
		
	
	void Start () {
		// Expects an object named "gameLogic" in the scene; if it is absent, Find returns null and
		// the next line throws.
		gameLogic=GameObject.Find("gameLogic");
        GUIParserScript = (GUIParser)gameLogic.GetComponent("GUIParser");		
	}
	void Update () {
	}
	
	void OnGUI()
    {
		// Unity draws lower depths on top, so vehicle buttons at depth 1 appear over these source
		// icons.
		GUI.depth=2;
		
        if (gameControlScript.menuOpen=="RealTimeRoot")
        {
            if (gameControlScript.paused)
            {
                // While paused the icon is still drawn but cannot be clicked.
                GUI.enabled = false;
            }
            else
            {
                GUI.enabled = true;
            }
            drawScreenIcon();

        }
    }
	
	void drawScreenIcon()
    {

        float width = 63, height = 44;
        string VehicleName = controlData.name;

        //convert the World Space position of the vehicle to Screen space
        Vector3 screenPosition = gameControlScript.gameCamera.WorldToScreenPoint(transform.position);
        // GUI coordinates grow downward while screen coordinates grow upward, so y is flipped, and
        // the offsets lift the icon above the point. A screen point of (400, 300) on a
        // 600-pixel-high screen gives a rect at (375, 210).
        Rect buttonRect = new Rect(screenPosition.x - 25, Screen.height - screenPosition.y - 90, width, height);

        if (GUI.Button(buttonRect, string.Empty, sourceStyle))
        {
			// Every source instance receives the same popup callbacks, so this ID is what lets
			// each one tell whether it was the one clicked.
			gameControlScript.objectIDXClicked=this.gameObject.GetInstanceID();
            // Any positive overtime shows the warning instead; acknowledging it adds this source
            // with zero quantity and skips the transfer popup.
            if (gameControlScript.getCorrectOvertime(gameObject) > 0)
            {
                GUIParserScript.createPopup("PopupOvertimeWarning");
            }
            else
            {
                displayGasTransferPopup();
            }
		}
    }

    void UI_overTimeWarningAcknownledged()
    {
        GUIParserScript.closePopup();
        goToSource();
    }

	void displayGasTransferPopup()
	{
		int selectedIndex=gameControlScript.gameControlVariables.getSelectedVehicleIndex();
		selectedVehicle=gameControlScript.gameControlVariables.vehicles[selectedIndex];
		
		// The popup is offered only when the tank has room and the time check allows a return
		// here. For example, capacity 30 with an interim level of 30 has no room, so the source is
		// simply visited with zero load.
		if ((gameControlScript.getCorrectTankCapacity(selectedVehicle)>selectedVehicle.getInterimVehicleGasLevel()) && (selectedVehicle.getVehicleObject().GetComponent<VehicleScript>().canLoadTruckNew()))
		{
			GUIParserScript.createPopup("PopupSourceGasTransfer");
			vehicleGasLevel=GUIParserScript.getPopUpObjectPointer("VehicleGasLevel") as HorizontalBarChart;
			int dayCount=gameControlScript.gameControlVariables.dayCount;
			float arrivalTime=selectedVehicle.getVehicleObject().GetComponent<VehicleScript>().getArrivalTime(this.gameObject);
			GUIParserScript.setPrimaryPopUpValueByIDTime("arrivalTime",GUIParserScript.getLocalizedString("Arrival")+": ",arrivalTime);
		}else{
			goToSource();	
		}
	}
	
	public void  UI_SourceTransferGas_refill()
	{
		if (this.gameObject.GetInstanceID()==gameControlScript.objectIDXClicked)
		{
			// Fills the tank exactly: capacity 30 with an interim level of 12 loads 18.
			float GasQunatity=gameControlScript.getCorrectTankCapacity(selectedVehicle)-selectedVehicle.getInterimVehicleGasLevel();
			gameControlScript.destinationClicked(this.gameObject, GasQunatity);
			GUIParserScript.closePopup();
		}
	}
	
	public void  UI_SourceTransferGas_norefill()
	{		
		if (this.gameObject.GetInstanceID()==gameControlScript.objectIDXClicked)
		{
			goToSource();	
			GUIParserScript.closePopup();
		}
	}
	
	/// <summary>
	/// A zero quantity means the vehicle visits without loading, so no loading setup time or
	/// loading cost is added for this stop.
	/// </summary>
	void goToSource()
	{
		float RefillQuantity=0f;
		gameControlScript.destinationClicked(this.gameObject,RefillQuantity);
	}

    void UI_gasSlider(List<object> arguments)
    {
        if (this.gameObject.GetInstanceID() == gameControlScript.objectIDXClicked)
        {
            // arguments[1] is cast to float as the slider value. The bar previews the resulting
            // level, so an interim level of 12 plus a slider value of 5 shows 17.
            float value = (float)arguments[1];
            vehicleGasLevel.currentValue = selectedVehicle.getInterimVehicleGasLevel() + value;
        }

    }

}
