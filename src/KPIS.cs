/*
 * Holds the results of a played scenario as public floats, with counts stored as floats too, and
 * logs them to the Unity console for debugging. Nothing here computes a value, so every total,
 * average and ratio is only what other code assigns.
 */
using UnityEngine;

public class KPIS {

	public float SumCurrentLevelsAtEnd;
	public float NumberSmallAndMediumTanks;
	public float NumberOfLargeTanks;
	public float NumberOfTrips;
	public float TotalNumberOfDeliveries;
	public float Totaldelivered;
	public float TotalNumberOfLoadings;
	public float TotalDistance;
	public float TotalDistanceCost;
	public float TotalCost;
	public float AverageNumberOfDeliveriesPerTrip;
	public float AverageDeliveredPerTrip;
	public float AverageDeliveredPerDelivery;
	public float AverageDeliveredPerDistanceUnit;
	public float AverageDistanceTrip;
	public float AverageCostPerUnitDelivered;
	public float VesselDropEfficiencyForLT;
	public float VesselDropEfficiencyForSMT;
	public float VehicleFillRatio;

/// <summary>
/// The constructor sets nothing, so each field stays 0 until it is assigned, and calling
/// debugValues before then logs zeros.
/// </summary>
public KPIS(){
}
	/// <summary>
	/// Writes one console line per field as its name followed by its value, which makes it easy to
	/// compare runs in the log.
	/// </summary>
	public void debugValues(){
		Debug.Log("NumberSmallAndMediumTanks "+ NumberSmallAndMediumTanks);			
		Debug.Log("NumberOfLargeTanks "+NumberOfLargeTanks);
		Debug.Log("NumberOfTrips "+ NumberOfTrips);
		Debug.Log("TotalNumberOfDeliveries " + TotalNumberOfDeliveries);
		Debug.Log("Totaldelivered " + Totaldelivered);
		Debug.Log("TotalNumberOfLoadings " +TotalNumberOfLoadings);
		Debug.Log("TotalDistance " + TotalDistance);
		Debug.Log("TotalDistanceCost " +TotalDistanceCost);
		Debug.Log("TotalCost " + TotalCost);
		Debug.Log("AverageNumberOfDeliveriesPerTrip " + AverageNumberOfDeliveriesPerTrip);
		Debug.Log("AverageDeliveredPerTrip " + AverageDeliveredPerTrip);
		Debug.Log("AverageDeliveredPerDelivery "+ AverageDeliveredPerDelivery);
		Debug.Log("AverageDeliveredPerDistanceUnit "+AverageDeliveredPerDistanceUnit);
		Debug.Log("AverageDistanceTrip "+AverageDistanceTrip);
		Debug.Log("AverageCostPerUnitDelivered "+AverageCostPerUnitDelivered);
		Debug.Log("VesselDropEfficiencyForLT "+ VesselDropEfficiencyForLT);			
		Debug.Log("VesselDropEfficiencyForSMT "+VesselDropEfficiencyForSMT);
		Debug.Log("VehicleFillRatio "+VehicleFillRatio);
	}

}
