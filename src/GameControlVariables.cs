/*
 * Root game state, serialized to and from XML as a whole. It holds the loaded vehicles, sources,
 * orders, customers and forecasts together with day, cost and score counters. setUpForNextDay
 * drives each day in order: costs and emergency refills, then deliveries, then per-customer
 * prediction updates and vehicle end-of-day, then vehicle reset, a KPI snapshot and the day
 * increment, which ends the game once the day count passes playableDays. Most KPI methods sum
 * values read from each vehicle's VehicleScript component. getMapBounds must run before the
 * world-position methods, which measure from the minimum latitude and longitude it finds.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class GameControlVariables {

	public Unit unit;
	public Parameters parameters;
	public KPIS kpis;
	public Vehicle[] vehicles;
	public Source[] Sources;
	public Order[] orders;
	public Customer[] customers;
	public ForecastTank[] Forecast;
	public Vector3 worldSpaceMapCentre;
	public float worldSpaceMapWidth;
	public float worldSpaceMapHeight;
	private Rect mapDimensions;
	public int playableDays;
	private GameObject selectedVehicle;
	private GameObject gameObject;
	public int selectedVehicleIDX;
	/// <summary>
	/// The bounds start at infinity so the first point visited sets them. getMapBounds never resets
	/// them, so a later call can only widen them.
	/// </summary>
	private double visibleminLat = double.PositiveInfinity;
	private double visiblemaxLat = double.NegativeInfinity;
	private double visibleminLon = double.PositiveInfinity;
	private double visiblemaxLon = double.NegativeInfinity;
	/// <summary>
	/// Captured when the object is constructed. loadGame sets it again.
	/// </summary>
	private string _saveGamePath = Application.dataPath;
	private string _playerName = "None";
	
	public string helpTitle;
	public string helpUrl;
	
	//Diplay Packages
	public string region;
	public string currencyUnit;
	public string distanceUnit;
	public string quantityUnit;
	public string levelName = String.Empty;
	public string gameStatus = "NotCompleted";
	
	//GameControl Variables Filled In By Code
	public int _dayCount;
	private int _score;
	public float _totalCostToDate;
	public float _totalDeliveredToDate;
	public float _LScore;
	public float _LSumOfcustomerLevelsEnd;
	public float _LNumberSmallMediumTanks;
	public float _LNumberLargeTanks;
	public float _LNumberTrips;
	public float _LTotalNumberDeliveries;
	public float _LTotalDelivered;
	public float _LTotalLoadings;
	public float _LTotalDistance;
	public float _LTotalDistanceCost;
	public float _LTotalCost;
	public float _LAverageNumberDeliveriesPerTrip;
	public float _LAverageDeliveredPerTrip;
	public float _LAverageDeliveredPerDelivery;
	public float _LAverageDeliveredPerKilometre;
	public float _LAverageDistanceTrip;
	public float _LFullDropRatioForLT;
	public float _LAverageTankProportionDeliveredForSMT;
	public float _LAverageContainerDelivered;
	public string userID;
	public DateTime gameStart;
	public DateTime gameEnd;
	public List <int> sessions;
	
	/// <summary>
	/// Stores a snapshot of every KPI in the _L fields for display or saving. Several values are
	/// cast to int and so truncated, ratios are scaled by 100 into percentages, and the score is
	/// delivered divided by cost, left at 0 when the truncated cost is 0.
	/// </summary>
	public void LKpisRefresh(){
		_LSumOfcustomerLevelsEnd = 			SumEndDayCurrent();
		_LNumberSmallMediumTanks = 			NumberSmallMediumTanks();
		_LNumberLargeTanks = 				NumberLargeTanks();
		_LNumberTrips = 					NumberTrips(); 
		_LTotalNumberDeliveries = 			TotalNumberDeliveries();
		_LTotalDelivered = (int)			TotalDeliveredEntireGame();
		_LTotalLoadings = (int)				TotalNumberLoadedEntireGame();
		_LTotalDistance = (int)				TotalDistanceEntireGame() /1000;
		_LTotalDistanceCost = (int)			TotalDistanceCostEntireGame() /1000;
		_LTotalCost = (int) 				TotalCostEntireGame();
		_LAverageNumberDeliveriesPerTrip = 	AverageNumberDeliveriesPerTrip();
		_LAverageDeliveredPerTrip = (int)	AverageDeliveryPerTrip();
		_LAverageDeliveredPerDelivery = (int) AverageDeliveredPerDelivery();
		_LAverageDeliveredPerKilometre = 	AverageDeliveredPerKilometre();
		_LAverageDistanceTrip = (int) 		AverageDistanceTrip() / 1000;
		_LFullDropRatioForLT = 				FullDropRatioForLT() * 100;			
		_LAverageTankProportionDeliveredForSMT = FullDropRatioForSMT() * 100;
		_LAverageContainerDelivered =		AverageContainerDelivered() * 100;
		_LScore = 0;
		if (_LTotalCost != 0) {
			_LScore = _LTotalDelivered / _LTotalCost;
		}
	}
	
	/// <summary>
	/// Nulls the loaded arrays. Any method that loops over them will throw until they are assigned
	/// again.
	/// </summary>
	public void clearArrays(){
		kpis = null;
		vehicles = null;
		Sources = null;
		orders = null;
		customers = null;
		Forecast = null;
	}
	
	/// <summary>
	/// Returns the first source whose geoIndex matches, or null when none does.
	/// </summary>
	public GameObject findSourceForGeoIndex(int geoIndex){
		foreach (Source source in Sources) {
			if (source.geoIndex == geoIndex) {
				return source.getSourceObject();	
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first customer whose geoIndex matches (customer geoIndex is a float, compared
	/// with the int), or null when none does.
	/// </summary>
	public GameObject findCustomerForGeoIndex(int geoIndex){
		foreach (Customer customer in customers) {
			if (customer.geoIndex == geoIndex) {
				return customer.getCustomerObject();	
			}
		}
		return null;
	}
	
	public float SumOfCustomerLevelsBeginning(){
		float sumOfcustomerLevels = 0;
		foreach (Customer customer in customers){
			sumOfcustomerLevels+= customer.initialTankQuantity;
		}
		return sumOfcustomerLevels;
	}
	
	/// <summary>
	/// Sums each customer's level at the start of day playableDays.
	/// </summary>
	public float SumOfcustomerLevelsEnd(){
		float sumOfcustomerLevels = 0;
		foreach (Customer customer in customers){
			sumOfcustomerLevels+=customer.getGasLevel(playableDays);
		}
		return sumOfcustomerLevels;
	}
	
	/// <summary>
	/// Sums each customer's current-day start level minus today's transfers, with any negative
	/// result counted as 0.
	/// </summary>
	public float SumEndDayCurrent(){
		int playableHoursIndex = (int)(parameters.horizonPlanning) - 1;
		float sumOfcustomerLevels = 0;
		foreach (Customer customer in customers){
			// The conditional binds tighter than +=: a level of 300 with 50 transferred adds 250,
			// and 400 transferred adds 0.
			sumOfcustomerLevels+=customer.getGasLevel(dayCount) + -(gasTransferredTodayToday(customer.getCustomerObject())) >0?customer.getGasLevel(dayCount) + -(gasTransferredTodayToday(customer.getCustomerObject())):0;
		}
		return sumOfcustomerLevels;
	}
	
	/// <summary>
	/// A tank whose usable capacity equals the largest vehicle capacity counts here, not in
	/// NumberLargeTanks, so the two counts always add up to the customer count.
	/// </summary>
	public float NumberSmallMediumTanks(){
		float count = 0;
		foreach (Customer customer in customers){
			if (customer.getUsableCapacity() <=getLargestVehicleCapacity()) {
				count++;	
			}
		}
		return count;
	}
	
	public float NumberLargeTanks(){
		float count = 0;
		
		foreach (Customer customer in customers){
			if (customer.getUsableCapacity() > getLargestVehicleCapacity()) {
				count++;	
			}
		}
		return count;
	}
	
	/// <summary>
	/// Sums each vehicle's trip count from its VehicleScript. Several averages below reuse this as
	/// their divisor.
	/// </summary>
	public float NumberTrips(){
		float count = 0;
		foreach (Vehicle vehicle in vehicles) {
			VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
			count+= vehicleScript.getNumberTrips();
		}
		return count;
		
	}
	
	public float TotalNumberDeliveries(){
		float count = 0;
		foreach (Vehicle vehicle in vehicles) {
			VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
			count+= vehicleScript.getNumberDeliveries();
		}
		return count;
		
	}
	
	/// <summary>
	/// Passes 0, so today's destinations are not stored before the vehicles are reset.
	/// </summary>
	public void resetToDayStart(){
		resetVehicles(0);	
	}
	
	public void incrementTotalCostToDate(float increment){
		_totalCostToDate+= increment;
	}
	
	public void incrementTotalDeliveredToDate(float increment){
		_totalDeliveredToDate+= increment;	
	}
	
	private void incrementDelivered(){
		float dailyDelivered = totalGasDelivered();
		incrementTotalDeliveredToDate(dailyDelivered);
	}
	
	/// <summary>
	/// Adds the day's emergency, overtime and standard costs to the running total. On every day
	/// except 0, it then runs each customer's emergency refill.
	/// </summary>
	private void incrementCosts(){
		//We must reset the customers levels, should the vehicles not make it in time
		float emCost = getEmergencyTripPenaltyCost();
		float otCost = getOvertimePenaltyCost();
		float stCost = getStandardCost();
		incrementTotalCostToDate(emCost);
		incrementTotalCostToDate(otCost);
		incrementTotalCostToDate(stCost);
		
		
		if (_dayCount != 0) {
			foreach (Customer customer in customers){
				    customer.doEmergencyTrip(this,_dayCount);
			   }	
		}
		
		 
		
	}
	
	/// <summary>
	/// Today's deliveries per vehicle. TotalDeliveredEntireGame below reads each vehicle's
	/// whole-game total instead.
	/// </summary>
	public float totalGasDelivered(){
		float sumOfGasDelivered = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfGasDelivered+=vehicleScript.getGasDelivered();
		}
		return sumOfGasDelivered;
	}
	
	public float TotalDeliveredEntireGame(){
		float sumOfGasDelivered = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfGasDelivered+=vehicleScript.getTotalGasDelivered();
		}
		return sumOfGasDelivered;
	}
	
	public float TotalLoadedEntireGame(){
		float sumOfGasDelivered = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfGasDelivered+=vehicleScript.getTotalLoaded();
		}
		return sumOfGasDelivered;
	}
	
	public float TotalDistanceEntireGame(){
		float distance = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				distance+= vehicleScript.getTotalDistance();
		}
		return distance;
	}
	
	/// <summary>
	/// Weights each vehicle's distance by its own per-unit distanceCost before summing.
	/// </summary>
	public float TotalDistanceCostEntireGame(){
		float distance = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				distance+= vehicleScript.getTotalDistance() * vehicle.distanceCost;
		}
		return distance;
	}
	
	/// <summary>
	/// count is passed by ref, so every vehicle adds its number of drops to one shared total. The
	/// result is the summed ratios over all drops, or 0 when there are none. FullDropRatioForLT and
	/// AverageContainerDelivered follow the same pattern.
	/// </summary>
	public float FullDropRatioForSMT(){
		float ratios = 0;
		int count = 0;
		
		foreach (Vehicle vehicle in vehicles) {
				int localCount = 0;
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				ratios+= vehicleScript.getDropEfficiencySMT(ref count);
		}
			if (count == 0) {
			return 0;	
		}
		Debug.Log("SMT DROP >> " + count);
		return ratios/count;
	}
	
	public float FullDropRatioForLT(){
		float ratios = 0;
		int count = 0;
		
		foreach (Vehicle vehicle in vehicles) {
				int localCount = 0;
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				ratios+= vehicleScript.getDropEfficiencyLT(ref count);
				Debug.Log("FullDropRatioForTL>>" + ratios);
		}
		if (count == 0) {
			return 0;
		}
		Debug.Log("LT DROP >> " + count);
		return ratios/count;
	}
	
	public float AverageContainerDelivered(){
		float ratios = 0;
		int count = 0;
		
		foreach (Vehicle vehicle in vehicles) {
				int localCount = 0;
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				ratios+= vehicleScript.averageContainerDelivered(ref count);
		}
		if (count == 0)
			return 0;
		return ratios/count;
	}
	
	/// <summary>
	/// Each average below returns 0 instead of dividing when its divisor is 0.
	/// </summary>
	public float AverageDistanceTrip(){
		float count = NumberTrips();
		if (count == 0) {
			return 0;	
		}
		return TotalDistanceEntireGame() / count;
	}
	
	public float TotalCostEntireGame(){
		return _totalCostToDate; 
	}
	
	public float AverageNumberDeliveriesPerTrip(){
		float count = NumberTrips();
		if (count == 0) {
			return 0;	
		}
		return TotalNumberDeliveries() / count;
	}
	
	public float AverageDeliveryPerTrip(){
		float count = NumberTrips();
		if (count == 0) {
			return 0;	
		}
		return TotalDeliveredEntireGame()  / count;
	}
	
	public float AverageDeliveredPerDelivery(){
		float count = TotalNumberDeliveries();
		if (count == 0) {
			return 0;	
		}
		return TotalDeliveredEntireGame()  / count;
	}
	
	/// <summary>
	/// Converts metres to kilometres before dividing: 2,000 delivered over 4000 m gives 500 per km.
	/// </summary>
	public float AverageDeliveredPerKilometre(){
		float count = (TotalDistanceEntireGame() / 1000.0F);
		if (count == 0) {
			return 0;	
		}
		return TotalDeliveredEntireGame()  / count;
	}
	
	public float TotalNumberLoadedEntireGame(){
		float sumOfGasDelivered = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfGasDelivered+= vehicleScript.getTotalNumberLoadings();
		}
		return sumOfGasDelivered;
	}
	
	/// <summary>
	/// Running score from the day-by-day totals. getTenorScore computes the same ratio from the
	/// kpis record instead.
	/// </summary>
	public float getScore(){
		if (_totalCostToDate == 0) {
			return 0;
		}
		return _totalDeliveredToDate / _totalCostToDate;
	}
	
	public float getTenorScore(){
		float totaldelivered = kpis.Totaldelivered;
		float cost = kpis.TotalCost;
		if (cost == 0) {
			return 0;	
		}
		return totaldelivered/cost;
	}
	
	
	
	/// <summary>
	/// Sums each customer's penalty for the current _dayCount.
	/// </summary>
	public float getEmergencyTripPenaltyCost(){
		//foreach custromer compute the sum of the emerg costs
		float sumOfEmergCosts = 0;
		foreach (Customer customer in customers) {
			    sumOfEmergCosts+= customer.getEmergencyTripPenaltyCost(this,_dayCount);
		}
		return sumOfEmergCosts;
	}
	
	public float getOvertimePenaltyCost(){
		float sumOfOtCosts = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfOtCosts+=vehicleScript.getOvertimePenaltyCost();
			
		}
		return sumOfOtCosts;
	}
	
	public float getStandardCost(){
		float sumOfStandardCosts = 0;
		foreach (Vehicle vehicle in vehicles) {
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				sumOfStandardCosts+=vehicleScript.getStandardCost();
		}
		return sumOfStandardCosts;
	}
	
	/// <summary>
	/// Returns the first order, in array order, that still has quantity remaining, belongs to the
	/// given geoIndex and has earliestTime before the current day's start hour plus 48. On day 2
	/// that limit is 96, so an order with earliestTime 90 matches. Returns null when nothing
	/// matches.
	/// </summary>
	public Order findNextOrderTime(float geoIndex){
		foreach (Order order in orders) {
			if (order.orderRemaining() > 0) {
				int dayOffset = 48;
				if (dayCount * 24 + dayOffset > order.earliestTime && order.geoIndex == geoIndex) {
				 return order;
				}
			}
         }
		return null;
	}
	
	/// <summary>
	/// Same test as the overload above, but matches orders for any customer.
	/// </summary>
	public Order findNextOrderTime(){
		foreach (Order order in orders) {
			if (order.orderRemaining() > 0) {
				int dayOffset = 48;
				if (dayCount * 24 + dayOffset > order.earliestTime){
					return order;
				}
			}
         }
		return null;
	}
	
	/// <summary>
	/// Returns the first open order whose earliestTime falls in the hour window ((day-1)*24,
	/// day*24]. For day 3 that means 48 &lt; earliestTime &lt;= 72.
	/// </summary>
	public Order anyOrdersToday(int day){
		foreach (Order order in orders) {
			if (order.orderRemaining() > 0) {
				if ((day) * 24 >= order.earliestTime && (day-1) * 24 < order.earliestTime){
		          return order;
				}
			}
         }
		return null;
	}
	
	/// <summary>
	/// Sums what every vehicle reports as transferred to the given customer object today.
	/// </summary>
	public float gasTransferredTodayToday(GameObject go){
		//Output of gas transferred today
		float gasMoved = 0;
		foreach (Vehicle vehicle in vehicles) {
			gasMoved+= vehicle.gasTransferredToCustomerToday(go);
		}
		return gasMoved;
	}
	
	/// <summary>
	/// Calls startOfDay on each customer's CustomerScript component.
	/// </summary>
	public void setUpCustomersForNewDay(){
		foreach (Customer customer in customers){
			CustomerScript customerScript = customer.getCustomerObject().GetComponent(typeof(CustomerScript)) as CustomerScript;
			customerScript.startOfDay();
		}
	}

	public GameObject getSelectedVehicle(){
		return selectedVehicle;
	}
	
	public int getSelectedVehicleIndex(){
		return selectedVehicleIDX;
	}
	
	/// <summary>
	/// Selects by array index and marks exactly that vehicle as selected and every other as not. An
	/// out-of-range index throws.
	/// </summary>
	public void changeSelectedVehicle(int selectedVehicleIDX){
		selectedVehicle = vehicles [selectedVehicleIDX].getVehicleObject();
		this.selectedVehicleIDX = selectedVehicleIDX;
		for (int i=0;i<vehicles.Length;i++){
		bool toSelect;
		if (selectedVehicleIDX == i) {
			toSelect=true;	
		}
		else {
			toSelect=false;	
		}

		vehicles[i].getVehicleObject().GetComponent<VehicleScript>().setSelected(toSelect);
        }
	}
	
	/// <summary>
	/// Selects by object. The index comes from the object's VehicleScript IDX rather than its
	/// position in the array.
	/// </summary>
	public void changeSelectedVehicle(GameObject vehicle){
		selectedVehicle = vehicle;
		selectedVehicleIDX = vehicle.GetComponent<VehicleScript>().IDX;
		
		for (int i=0;i<vehicles.Length;i++){
		bool toSelect;
		if (vehicles[i].getVehicleObject() == vehicle) {
			toSelect=true;	
		}
		else{
			toSelect=false;	
		}
		vehicles[i].getVehicleObject().GetComponent<VehicleScript>().setSelected(toSelect);
        }
	}
	
	/// <summary>
	/// Returns 0 when there are no vehicles or every vehicle's capacity is 0 or less.
	/// </summary>
	public float getLargestVehicleCapacity() {
		float maxCapacity = 0;
		foreach (Vehicle vehicle in vehicles) {
  			if (vehicle.capacity>maxCapacity) {
				maxCapacity = vehicle.capacity;	
			}
		}
		return maxCapacity;
	}
	
	public string saveGamePath {
		get { return _saveGamePath; }
	}
	
	
	public int dayCount{
		get { return _dayCount; }
	}
	
	/// <summary>
	/// Is true only once dayCount exceeds playableDays, so the last playable day itself still
	/// plays. Each true call also stamps gameEnd and sets gameStatus.
	/// </summary>
	public bool gameComplete() {
		if (dayCount > playableDays) {
			gameEnd = new DateTime();
			gameEnd = DateTime.Now;
			gameStatus = "Completed";
			return true;
		}
		return false;
	}
	
	public string playerName{
		get { return _playerName; }
		set{ _playerName = value; }
	}
	

		
	
	/// <summary>
	/// Advances the day. If that completes the game, it stores each vehicle's destinations,
	/// refreshes the KPIs and tells the controller found on the object named gameLogic to end the
	/// game and switch to the EndGame menu.
	/// </summary>
	public void incDaysAndResetTime(int dayIncrement){
		//Check if the game has completed
		
		gameControl gContol = (gameControl)GameObject.Find("gameLogic").GetComponent("gameControl");
        _dayCount += dayIncrement;
		if (gameComplete())
		{
			foreach (Vehicle vehicle in vehicles)
			{
				VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
				vehicleScript.storeTodaysDestinations();
			}
			LKpisRefresh();
			gContol.EndGame();
			gContol.BroadcastMessage("changeMenu", "EndGame");
		}
	}
	
	public void incrementScore(int increment){
		_score+=increment;
	}
	
	public void addSession(){
		sessions.Add(getSessionTime());
	}
	
	/// <summary>
	/// Whole seconds since the fixed reference moment built here. A tick is 100 ns, so dividing by
	/// 10,000,000 converts ticks to seconds.
	/// </summary>
	private int getSessionTime(){
		DateTime year2011Start = new DateTime(2011,1,1);
		DateTime now = DateTime.Now;
		//Now calculate the variance
		long elapsedTicks = now.Ticks - year2011Start.Ticks;
		return (int)(elapsedTicks/10000000);
	}
	
	
	/// <summary>
	/// Picks display units from region: "us", "europe", and anything else each give their own set.
	/// It then restores vehicle quantities, resets the counters and timestamps, opens the first
	/// session, resets the customers and links orders to customers.
	/// </summary>
	public void newGame(){
		if (region =="us")
		{
			currencyUnit = "$";
			distanceUnit = "miles";
			quantityUnit = "scf";
		}
		else if (region == "europe")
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


		foreach(Vehicle vehicle in vehicles) {
			vehicle.currentQuantity = vehicle.initialQuantity;
		}
		
		resetVehicles(0);
		_score = 0;
		_dayCount = 0;
		_playerName = "Test Name";
		_totalCostToDate = 0;
		_totalDeliveredToDate = 0;
		gameStart = new DateTime();
		gameStart = DateTime.Now;
		gameEnd = gameStart;
		
		sessions = new List<int>();
		DateTime sessionStart = new DateTime();
		sessionStart = DateTime.Now;
		sessions.Add(getSessionTime());
		
		foreach (Customer customer in customers){
			customer.newGame();
		}
		foreach (Vehicle vehicle in vehicles){
			vehicle.currentQuantity = vehicle.initialQuantity;
		}
		// Must run after customers have their GameObjects, because each order copies its
		// customer's object.
		setOrderPointerUp();
	}
	
	public void setOrderPointerUp() {
		foreach (Customer customer in customers) {
			setOrdersUp(customer);
		}
	}
	
	/// <summary>
	/// Runs the day cycle. A dayIncrement of 0 skips costs, deliveries and prediction updates, and
	/// only resets vehicles, refreshes KPIs and applies the increment.
	/// </summary>
	public void setUpForNextDay(int dayIncrement){
		//Firstly set costs
		if (dayIncrement>0){
			incrementCosts();
			//Thisneeds to go stright away
			incrementDelivered();
			//Now update each
			if (dayCount <= playableDays){
				foreach (Customer customer in customers) {
			    		customer.updateTankLevelPredictionTable(vehicles,_dayCount);
				}
				//End of day - survive the night by setting night time fuel
				foreach (Vehicle vehicle in vehicles){
					vehicle.endDayTankLevel();
				}
			}
		}
		resetVehicles(dayIncrement);
		LKpisRefresh();
		incDaysAndResetTime(dayIncrement);
	}
	
	/// <summary>
	/// Every order whose geoIndex equals the customer's geoIndex is linked to that customer. An
	/// order that matches no customer keeps its previous object.
	/// </summary>
	private void setOrdersUp(Customer customer) {
		foreach (Order order in orders) {
			if (order.geoIndex == customer.geoIndex) {
				order.setUpForGame(customer);	
			}
		}
	}
	
	/// <summary>
	/// Moves every vehicle to the first source and zeroes its shift duration. Only when
	/// dayIncrement is nonzero does it store today's destinations before setUpForDay clears the
	/// vehicle for the new day. It always finishes with the first vehicle selected.
	/// </summary>
	public void resetVehicles(int dayIncrement){
		foreach(Vehicle vehicle in vehicles) {
			Vector3 position = Sources[0].getSourceObject().transform.position;
			
			vehicle.getVehicleObject().transform.position = position;
			vehicle.shiftDuration = 0;
		    VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
			if (dayIncrement != 0) {
				vehicleScript.storeTodaysDestinations();	
			}
			vehicleScript.setUpForDay();
		}
		changeSelectedVehicle(vehicles[0].getVehicleObject());
	}
	
	/// <summary>
	/// Lets each vehicle prepare its serializable data, then writes the whole object as XML.
	/// XmlSerializer writes only public fields and properties, so private references such as
	/// GameObjects are not saved. FileMode.Create overwrites an existing file.
	/// </summary>
	public void saveGame(string fileName) {
		prep4VehiclesForSerialization();
		string theFilePath =saveGamePath + "/" + fileName;
		FileStream fs = new FileStream(theFilePath, FileMode.Create, FileAccess.Write);
		XmlSerializer xs = new XmlSerializer(this.GetType());
		xs.Serialize(fs, this);
		Debug.Log("saved Game and Serialized: " + theFilePath);
		fs.Close();
	}
	
	public void prep4VehiclesForSerialization() {
		foreach (Vehicle vehicle in vehicles) {
			VehicleScript vehicleScript = vehicle.getVehicleObject().GetComponent(typeof(VehicleScript)) as VehicleScript;
			vehicleScript.prep4ForSerialization();
		}
	}
	
	public void debugVariables(){
		parameters.debugValues();
		kpis.debugValues();
		
		foreach (Vehicle vehicle in vehicles){
			vehicle.debugValues();
		}
		
		foreach (Source source in Sources){
			source.debugValues();
		}
		
		foreach (Order order in orders){
			order.debugValues();
		}
		
		foreach (Customer customer in customers){
			customer.debugValues();
		}
		
		foreach (ForecastTank forecast in Forecast) {
			forecast.debugValues();
		}
		
		
    }
	
	/// <summary>
	/// Returns a new deserialized instance and leaves this one unchanged. The as-cast gives null if
	/// the root is not a GameControlVariables. The file stream is closed even when deserialization
	/// throws.
	/// </summary>
	public GameControlVariables loadGame(string fileName,gameControl controller) {
		_saveGamePath = Application.dataPath;
		string theFilePath =saveGamePath + "/" + fileName;
		GameControlVariables gameControlInput;
		FileStream fs = new FileStream(theFilePath, FileMode.Open, FileAccess.Read);
		try {
			XmlSerializer xs = new XmlSerializer(this.GetType());
			gameControlInput = xs.Deserialize(createSafeReader(fs)) as GameControlVariables;
		} finally {
			fs.Close();
		}
		return gameControlInput;
	}
	
	private static XmlReader createSafeReader(Stream stream) {
		XmlReaderSettings settings = new XmlReaderSettings();
		// A null resolver stops the reader from fetching external resources such as external
		// entities or DTDs referenced by the document.
		settings.XmlResolver = null;
		return XmlReader.Create(stream, settings);
	}
	
	public static byte[] ToByteArray(String StringToConvert)
	{
	    return System.Text.Encoding.UTF8.GetBytes(StringToConvert);
	}
	
	
	
	/// <summary>
	/// Does the same as loadGame, but reads from an XML string that is encoded to UTF-8 bytes
	/// first.
	/// </summary>
	public GameControlVariables completeWebLoad(string webFileLoadContent, gameControl controller){
		MemoryStream ms = new MemoryStream(ToByteArray(webFileLoadContent));
		GameControlVariables gameControlInput;
		XmlSerializer xs = new XmlSerializer(this.GetType());
		gameControlInput = xs.Deserialize(createSafeReader(ms)) as GameControlVariables;
		return gameControlInput;
	}
	
	/// <summary>
	/// Places each customer on the ground plane in metres from the map's minimum corner.
	/// getMapBounds must have set the bounds first.
	/// </summary>
	public void calculateCustomerWorldPos() {
		//base the logic on both the "width" - maxLon - minLon - and heigh maxLat-minlat
		//center on the middle - take addition of min and max divide by two for B
		//subtract from point if to the left, or min if width
		foreach (Customer customer in customers) {
			// x is the distance along the customer's own latitude from the minimum longitude to
			// the customer's longitude.
			customer.worldSpace.x = calulateDistance(customer.latitude,customer.latitude,visibleminLon,customer.longitude);
			customer.worldSpace.y = 0;
			// z is the distance along the customer's longitude from the minimum latitude to its
			// latitude. Distances are never negative, so every point lies at or beyond the origin.
			customer.worldSpace.z = calulateDistance(visibleminLat,customer.latitude,customer.longitude,customer.longitude);
			customer.getCustomerObject().transform.position = customer.worldSpace;
		}
	}
	
	public void calculateSourceWorldPos() {
		foreach (Source source in Sources) {
			source.worldSpace.x = calulateDistance(source.latitude,source.latitude,visibleminLon,source.longitude);
			source.worldSpace.y = 0;
			source.worldSpace.z = calulateDistance(visibleminLat,source.latitude,source.longitude,source.longitude);
			source.getSourceObject().transform.position = source.worldSpace;
		}
	}

	/// <summary>
	/// Haversine great-circle distance in metres on a sphere of radius 6,371,000 m. One degree of
	/// latitude is about 6371000 * pi / 180, or roughly 111,195 m.
	/// </summary>
	public static float calulateDistance(double lat1, double lat2, double lon1, double lon2)
	{
	    double R = 6371000; // m
    	lat1 = lat1 * (Mathf.PI / 180);
	    lon1 = lon1 * (Mathf.PI / 180);
	    lat2 = lat2 * (Mathf.PI / 180);
	    lon2 = lon2 * (Mathf.PI / 180);
	    double dLat = lat2-lat1;
	    double dLon = lon2-lon1;
	    double a = Math.Sin(dLat/2) * Math.Sin(dLat/2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon/2) * Math.Sin(dLon/2);
	    double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1-a));
	    double d = R * c;
		return (float)d;
	}
	
	/// <summary>
	/// Widens the bounds to cover every customer and source. Width is measured along the middle
	/// latitude and height along the middle longitude. The centre is placed at half of each, and
	/// the map rectangle starts at the origin.
	/// </summary>
	public void getMapBounds() {
		foreach (Customer customer in customers){
			if (customer.latitude< visibleminLat){
				visibleminLat= customer.latitude;	
			}
			if (customer.latitude> visiblemaxLat){
				visiblemaxLat= customer.latitude;	
			}
			if (customer.longitude< visibleminLon){
				visibleminLon= customer.longitude;	
			}
			if (customer.longitude> visiblemaxLon){
				visiblemaxLon= customer.longitude;	
			}
		}
		foreach (Source source in Sources){
			if (source.latitude< visibleminLat){
				visibleminLat= source.latitude;	
			}
			if (source.latitude > visiblemaxLat){
				visiblemaxLat= source.latitude;	
			}
			if (source.longitude< visibleminLon){
				visibleminLon= source.longitude;	
			}
			if (source.longitude> visiblemaxLon){
				visiblemaxLon= source.longitude;	
			}
		}
		//Setup middle
		double middleLon = (visiblemaxLon + visibleminLon) / 2;
		double middleLat = (visiblemaxLat + visibleminLat) / 2;
		//Calc the distance of the size
		worldSpaceMapWidth = calulateDistance(middleLat,middleLat,visibleminLon,visiblemaxLon);
		worldSpaceMapHeight = calulateDistance(visibleminLat,visiblemaxLat,middleLon,middleLon);	
		worldSpaceMapCentre.x = (worldSpaceMapWidth / 2);
		worldSpaceMapCentre.z = (worldSpaceMapHeight / 2);
		mapDimensions = new Rect(0,0,worldSpaceMapWidth,worldSpaceMapHeight);

	}
}
