/*
 * Holds one truck's data and links it to the scene object that runs it. The level methods add the
 * gas moved today, as reported by that object's VehicleScript, to currentQuantity.
 * setVehicleObject must run first, because every level method reads the linked object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicle {
	
	public float Index;
	public string driverName;
	public float timeCost;
	public float distanceCost;
	public float loadingCost;
	public float deliveryCost;
	public float maxAmplitude;
	public float capacity;
	public float initialQuantity;
	public float tractorSpeed;
	/// <summary>
	/// Gas on board at the start of the day; today's loadings and deliveries stay in the
	/// VehicleScript until endDayTankLevel folds them in.
	/// </summary>
	public float currentQuantity;
	public float shiftDuration;
	public List<SerializableNode>[] SerializableNodeList;
	private GameObject vehicleObject;

public Vehicle(){
}
	
	/// <summary>
	/// Adds each destination's gasMoved into currentQuantity, so 1000 with moves of +500 and -300
	/// becomes 1200. Each call adds again, so it must run once per day.
	/// </summary>
	public void endDayTankLevel() {
		VehicleScript vs = getVehicleObject().GetComponent<VehicleScript>();
		if (vs.destinations != null) {
			foreach (DestinationNode dn in vs.destinations) {
				currentQuantity += dn.gasMoved;
			}
		}
	}
	
	public float gasTransferredToCustomerToday (GameObject go) {
		VehicleScript s = vehicleObject.GetComponent<VehicleScript>();
		return s.gasTransferredToCustomerToday(go);
	}

	/// <summary>
	/// Returns the same sum without storing it, so the level can be shown during the day without
	/// changing currentQuantity.
	/// </summary>
	public float getInterimVehicleGasLevel() {
		VehicleScript s = vehicleObject.GetComponent<VehicleScript>();
		return this.currentQuantity + s.GasMovedToday();
	}

	public void setVehicleObject (GameObject vehicleObject) {
		this.vehicleObject = vehicleObject;
	}
	
	public GameObject getVehicleObject () {
		return this.vehicleObject;
	}

	public void debugValues(){
		Debug.Log("Index "+ Index);			
		Debug.Log("driverName "+driverName);
		Debug.Log("timeCost "+ timeCost);
		Debug.Log("distanceCost " + distanceCost);
		Debug.Log("loadingCost " + loadingCost);
		Debug.Log("deliveryCost " + deliveryCost);
		Debug.Log("maxAmplitude " +maxAmplitude);
		Debug.Log("capacity " + capacity);
		Debug.Log("initialQuantity " +initialQuantity);
		Debug.Log("tractorSpeed " +tractorSpeed);		
	}
}
