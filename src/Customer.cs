/*
 * Holds one customer's tank data and an hourly forecast of its tank level.
 * setUpTankLevelPredictionTable must run first: it builds the predicatedTankLevels array from
 * forcastUsage, and every level query reads that array. Deliveries from vehicle routes and
 * emergency refills then rewrite the array from midday of a given day onward. The day logic in
 * GameControlVariables calls the emergency-trip methods and the table updates.
 * setGameControlPointer must be called before getTableElementColour, and setCustomerObject before
 * any method that looks up this customer's transfers or position.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Customer {
	/// <summary>
	/// Hourly samples per day, so day d starts at array index d*24; day 2 starts at index 48.
	/// </summary>
	private const Int32 SampleInDay = 24;
	public string objectId;
	public float geoIndex;
	public string name;
	public float callIn;
	public float capacity;
	public float initialTankQuantity;
	public float setupTime;
	public float safetyLevel;
	public float latitude;
	public float longitude;
	public Vector3 worldSpace;
	private GameObject customerObject;
	public float currentTankQuantity;
	
	/// <summary>
	/// Hourly usage amounts. Each one is subtracted in turn from the previous hour's predicted
	/// level.
	/// </summary>
	public float[] forcastUsage;
	/// <summary>
	/// Has one more entry than forcastUsage. Index 0 holds the initial quantity and index h holds
	/// the level after h hours of usage.
	/// </summary>
	public float[] predicatedTankLevels;
	
	private gameControl gameControlPointer;
	
	public void setGameControlPointer(gameControl gameControlPointer){
		this.gameControlPointer = gameControlPointer;
	}
	
	/// <summary>
	/// Returns a reddish colour when the value is at or below safetyLevel, otherwise
	/// originalColour. With the percentage toggle on, the value is first read as a percent of
	/// capacity: capacity 2000 and value 10 gives 200, which is then compared with safetyLevel.
	/// </summary>
	public Color getTableElementColour(float value,Color originalColour) {
		var CriticalOccurrence = new Color (0.8f,0.2f,0.2f);
		if (gameControlPointer.percentageToggle){
			var convertedValue = value*capacity/100;
			if (convertedValue <= safetyLevel) {
				return CriticalOccurrence;
			}
			else {
				return originalColour;
			}
		}
		else {
			if (value <= safetyLevel) {
				return CriticalOccurrence;
			}
			else {
				return originalColour;
			}
			
		}

	}
	
	/// <summary>
	/// Steps forward one whole day at a time while the day-start level stays at or above
	/// safetyLevel. It stops at the first day below it, or at the last day whose start index fits
	/// the table: 169 entries give a limit of (169-1)/24 = 7.
	/// </summary>
	public int getProjectedBelowSafetyDay(int today,float maxVehicleCapacity){
		int i = today;
		 while ((i < (predicatedTankLevels.Length-1)/SampleInDay) && (getGasLevel(i)  >= safetyLevel)) {
                i++;
		 }
		return i;
		
	}
	
	
	
	
	/// <summary>
	/// The penalty applies only when callIn is 0 and the day-start level minus today's transfers
	/// falls below safetyLevel. All rates come from the first vehicle.
	/// </summary>
	public float getEmergencyTripPenaltyCost(GameControlVariables gameControlVariables, int dayCount) {
		float cost = 0;
		float tankLevelAtEndOfDay = getGasLevel(dayCount) - gameControlVariables.gasTransferredTodayToday(customerObject);
		if (callIn==0 && tankLevelAtEndOfDay<safetyLevel) {
			Vehicle vehicle = gameControlVariables.vehicles[0];
			float fuelCostPerKm = vehicle.distanceCost;
			float loadingCost = vehicle.loadingCost;
			float tractorSpeed = vehicle.tractorSpeed;
			float deliveryCost = vehicle.deliveryCost;
			
			// Round trip to the first source. World positions are in metres, so doubling and
			// dividing by 1000 gives kilometres: 15000 m one way gives 30 km.
			float totalDistance = Vector3.Distance(customerObject.transform.position, gameControlVariables.Sources[0].getSourceObject().transform.position) * 2 / 1000;
			float totalDistanceCost = totalDistance * fuelCostPerKm;
			// Driving hours at tractorSpeed. For example, 30 km at 60 gives 0.5 hours, which is
			// then charged at the extra-hours rate.
			float totalTime = totalDistance / tractorSpeed;
			float extraHours = gameControlVariables.parameters.extraHoursCost;
			float totalTimeCost = totalTime * extraHours;
			
			cost = totalDistanceCost + totalTimeCost + loadingCost + deliveryCost;
	
		}
		
		return cost;
	}
	
	/// <summary>
	/// Uses the same trigger condition as getEmergencyTripPenaltyCost. When it holds, the first
	/// vehicle's full capacity is added to every predicted hour after noon of the previous day.
	/// </summary>
	public void doEmergencyTrip(GameControlVariables  gameControlVariables, int today){
		float tankLevelAtEndOfDay = getGasLevel(today) - gameControlVariables.gasTransferredTodayToday(customerObject);
		if (callIn==0 && tankLevelAtEndOfDay < safetyLevel) {
			//If trip not done sort out customer tanks levels and transfer to vehicle.
			//Vehicle emgerency
			Debug.Log("doEmergencyTrip ");

			Vehicle vehicle = gameControlVariables.vehicles[0];
			float tankAddition = vehicle.capacity;
			const int startOffSetHourForDayUsage = 12;
			// Midday of the day before today: for today = 3 this is index 2*24+12 = 60, so the
			// refill starts at hour 61.
			int midHourOfDay = (today-1) * SampleInDay + startOffSetHourForDayUsage; //At moment just this time
			//update predicted values
			for (int j=midHourOfDay + 1;j<predicatedTankLevels.Length;j++) {
				var valueBeforeAddition = predicatedTankLevels[j];
				predicatedTankLevels[j]+=tankAddition;
				// Caps the level at capacity. When the cap is hit, tankAddition shrinks to the
				// amount actually added, so later hours get that smaller top-up. With capacity
				// 1000, an addition of 800 and a level of 400, the hour is set to 1000 and later
				// hours get +600.
				if 	(predicatedTankLevels[j]>capacity) {
					predicatedTankLevels[j] = capacity;
					tankAddition = predicatedTankLevels[j] - valueBeforeAddition;
				}				
				
			}	
		}
	}
	
	/// <summary>
	/// Builds the table by running subtraction: an initial quantity of 500 with usage [10, 20]
	/// gives [500, 490, 470]. Calling it again rebuilds the table and discards all earlier delivery
	/// and emergency adjustments.
	/// </summary>
	public void setUpTankLevelPredictionTable(){
		//Determine the # of hours and init an array
		predicatedTankLevels = new float[forcastUsage.Length + 1];
		predicatedTankLevels [0] = initialTankQuantity;
		for (int i=0;i<forcastUsage.Length;i++){
			float deliveries = forcastUsage[i];
			predicatedTankLevels [i + 1] = predicatedTankLevels[i] - deliveries;
		}
	}
	
	/// <summary>
	/// For each vehicle destination that points at this customer's GameObject, subtracts that
	/// destination's gasMoved from every hour after noon of day today.
	/// </summary>
	public void updateTankLevelPredictionTable(Vehicle[] vehicles,int today) {
		foreach (Vehicle vehicle in vehicles) {
			//Go through the destinations - if same as  me update
			VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
			 
			if (vehicleScript.destinations != null) {
				foreach (DestinationNode destination in vehicleScript.destinations) {
			    	if (destination.destinationObject == customerObject) {
						//First lets determine the index of the day, with setup time.
			            const int startOffSetHourForDayUsage = 12;
			            // Noon of day today itself: today = 2 gives index 60. doEmergencyTrip uses
			            // noon of the previous day instead.
			            int midHourOfDay = today * SampleInDay + startOffSetHourForDayUsage;
						float delivery = destination.gasMoved;
						//From this time onwards adjust the array
						for (int j=midHourOfDay + 1;j<predicatedTankLevels.Length;j++) {
							predicatedTankLevels[j]-=delivery;
						}
		         }
		
			}
			}
			
		}
	}
	
	public GameObject getCustomerObject(){
		return customerObject;
	}
	
	/// <summary>
	/// Resets only currentTankQuantity. The prediction table is left as it is.
	/// </summary>
	public void newGame(){
		currentTankQuantity = initialTankQuantity;
	}

	public void setCustomerObject(GameObject customerObject){
		this.customerObject = customerObject;
	}
	
	/// <summary>
	/// Space above the safety level. GameControlVariables compares it with the largest vehicle
	/// capacity to class tanks as large or small/medium.
	/// </summary>
	public float getUsableCapacity(){
		return capacity - safetyLevel;
	}
	
	public void debugValues(){
		Debug.Log("objectId " + objectId);
		Debug.Log("geoIndex " + geoIndex);
		Debug.Log("name " + name);
		Debug.Log("callIn " + callIn);
		Debug.Log("capacity " + capacity);
		Debug.Log("initialTankQuantity " + initialTankQuantity);
		Debug.Log("setupTime " + setupTime);
		Debug.Log("safetyLevel " + safetyLevel);
		Debug.Log("latitude " + latitude);
		Debug.Log("longitude " + longitude);
    }
	
	/*
	 * 0 Index >> 0 is 00:00:00>> Total Samples in day is 24 hours.
	 * */
	public float getGasLevel(int day){
		// Reads the level at hour 0 of the day. Negative days clamp to index 0, and a day past the
		// end of the table throws IndexOutOfRangeException.
		int index = day*SampleInDay;
		if (index < 0) {
			index = 0;
		}
		
		return predicatedTankLevels[index];
	}
	
	/// <summary>
	/// Raw hour index with no clamping.
	/// </summary>
	public float getGasLevelHour(int hour){
		return predicatedTankLevels[hour];
	}
	
	
}  
