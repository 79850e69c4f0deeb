/*
 * Holds the scenario's time and cost settings plus the map image file name, which the loader
 * fetches from the web server.
 */
using UnityEngine;

public class Parameters {

	public float horizon;
	/// <summary>
	/// Read as hours: the loader takes (int)(horizonPlanning/24) playable days, so 168 gives 7.
	/// </summary>
	public float horizonPlanning;
	public float extraHoursCost;
	public float orderNotification;
	public string mapFileName;

public Parameters(){

}

	public void debugValues(){
		Debug.Log("horizon "+ horizon);			
		Debug.Log("horizonPlanning "+horizonPlanning);
		Debug.Log("extraHoursCost "+ extraHoursCost);
		Debug.Log("orderNotification " + orderNotification);
	}

}
