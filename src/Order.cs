/*
 * Holds an order loaded from XML: a quantity for the customer at geoIndex, an earliest and latest
 * time, and a running delivered amount. GameControlVariables links each order to its customer's
 * GameObject through setUpForGame, matching on geoIndex.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Order { 
	public float geoIndex;
	public float quantity;
	public float earliestTime;
	public float latestTime;
	public bool _alertMessageGiven;
	
	public float _gasDelivered;
	
	
	private GameObject customerObject;

	
	public void debugValues(){
		Debug.Log("geoIndex " + geoIndex);
		Debug.Log("quantity " + quantity);
		Debug.Log("earliestTime " + earliestTime);
		Debug.Log("latestTime " + latestTime);
    }
	
	public GameObject getCustomerObject(){
		return customerObject;
	}
	
	public void setUpForGame(Customer customer) {
		customerObject = customer.getCustomerObject();
	}
	
	/// <summary>
	/// Goes negative if more is delivered than ordered. The order searches in GameControlVariables
	/// treat only values above 0 as open.
	/// </summary>
	public float orderRemaining(){
		return quantity - _gasDelivered;
	}
	
	public float gasDelivered(){
		return _gasDelivered;
	}
	
	public void incrementGasDelivered(float quantity) {
		_gasDelivered+= quantity;
	}
}
