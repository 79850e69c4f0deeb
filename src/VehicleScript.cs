/*
 * Keeps a vehicle's route as a list of destination nodes and derives time, cost, distance and
 * delivery figures from it. Each node pairs a customer or source object with a signed gas amount:
 * positive for loading at a source, negative for delivery. Today's route lives in destinations,
 * and storeTodaysDestinations files it by day into storedDestinations, which the summary
 * statistics scan across all days. For saving, nodes are reduced to geo-index records, and on
 * loading they are rebuilt by looking the objects up again. Each frame the vehicle draws its
 * route, slides toward its newest stop and picks a sprite from its heading.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// Plain record for XML serialization, which needs the parameterless constructor. isDepot decides
/// whether geoIndex is looked up among sources or among customers.
/// </summary>
public class SerializableNode{

    public int geoIndex;
    public float gasMoved;
    public bool isDepot;

    public SerializableNode(){}

    public SerializableNode(int geoIndex,float gasMoved, bool isDepot)
	{
		this.geoIndex=geoIndex;
		this.gasMoved=gasMoved;
        this.isDepot = isDepot;
	}
}

/// <summary>
/// One stop on a route. gasMoved is positive when loading and negative when delivering, and zero
/// means a visit with no transfer.
/// </summary>
public class DestinationNode{
	
	 public GameObject destinationObject;
     public float gasMoved;
	
	public DestinationNode(GameObject destinationObject, float gasMoved)
	{
		this.destinationObject=destinationObject;
		this.gasMoved=gasMoved;
	}
	 /// <summary>
	 /// True only for a customer whose usable capacity is at least the vehicle capacity, so it can
	 /// take a full load. For a source it is always false.
	 /// </summary>
	 public bool IsLT(Vehicle vehicleControlData)
     {
         CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
         if (customer != null && customer.controlData.getUsableCapacity() >= vehicleControlData.capacity)
             return true;
         else
             return false;
     }

	 /// <summary>
	 /// Returns 0 for sources and for customers without a positive capacity.
	 /// </summary>
	 public float GetTankCapacity()
	 {
        CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
        if (customer != null && customer.controlData.capacity > 0 )
            return customer.controlData.capacity;
        else
            return 0;
	 }

    /// <summary>
    /// The complement of IsLT among customers; for a source, neither IsLT nor IsNotLT is true.
    /// </summary>
    public bool IsNotLT(Vehicle vehicleControlData)
    {
        CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
        if (customer != null && customer.controlData.getUsableCapacity() < vehicleControlData.capacity)
            return true;
        else
            return false;
    }
	
	/// <summary>
	/// Any visit to a source counts, even one with zero gasMoved.
	/// </summary>
	public bool isDepot()
	{
        SourceScript customer = destinationObject.GetComponent<SourceScript>();
        if (customer != null)
            return true;
        else
            return false;
	}

    public bool isDelivery()
    {
        CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
        if (customer != null && gasMoved != 0)
            return true;
        else
            return false;
    }

	/// <summary>
	/// Returns the delivered magnitude, so a gasMoved of -8 gives 8 and any load gives 0.
	/// </summary>
	public float getGasDelivered()
	{
        if (gasMoved < 0) //Delivery
        {
            return -gasMoved;            
        }
        return 0;
	}

    public float getGasLoaded()
    {
        if (gasMoved > 0)
        {
            return gasMoved;
        }
        return 0;
    }	

    /// <summary>
    /// Assumes the object carries either a CustomerScript or a SourceScript; with neither, source
    /// is null and the access throws.
    /// </summary>
    public int getGeoIndex()
    {
        CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
        if (customer != null)
        {
            return (int)customer.controlData.geoIndex;
        }
        SourceScript source = destinationObject.GetComponent<SourceScript>();
        return (int)source.controlData.geoIndex;
    }

    /// <summary>
    /// Divides distance by 1000 and then by speed, and callers treat the result as hours: 15000
    /// units at speed 50 gives 0.3, which is 18 minutes.
    /// </summary>
    public float calculateJourneyTiime(GameObject nextNode, float vehicleSpeed)
    {
        float distanceTravelled = Vector3.Distance(nextNode.transform.position, destinationObject.transform.position);
      return distanceTravelled / 1000 / vehicleSpeed;
    }
                     
 	/// <summary>
 	/// Adds setupTime / 60 only for a nonzero transfer of the matching kind, meaning a delivery at
 	/// a customer or a load at a source. For example, 10000 units at speed 40 is 0.25 plus a setup
 	/// of 30 gives 0.75 in total.
 	/// </summary>
 	public float calculateNodeTime(GameObject previousNode, float vehicleSpeed)
	{	
		float distanceTravelled=Vector3.Distance(previousNode.transform.position, destinationObject.transform.position);
		float nodeTime=distanceTravelled/1000/vehicleSpeed;

        if (gasMoved < 0) //Delivery
        {
            CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
            if (customer != null && gasMoved != 0)
                nodeTime += customer.controlData.setupTime / 60;

        }
        else
        {
            SourceScript source = destinationObject.GetComponent<SourceScript>();
            if (source != null && gasMoved != 0)
                nodeTime += source.controlData.setupTime / 60;

        }

		return nodeTime;
	}
	
	public float getDistanceTravelled(GameObject previousNode)
	{	
		float distanceTravelled=Vector3.Distance(previousNode.transform.position, destinationObject.transform.position);
		
		return distanceTravelled;
	}
	
	/// <summary>
	/// Cost is kilometres times distanceCost, plus a flat deliveryCost or loadingCost for a nonzero
	/// transfer. A 12000-unit leg at distanceCost 2 that ends in a delivery costs 24 +
	/// deliveryCost.
	/// </summary>
	public float calculateDestinationCosts(GameObject previousNode, Vehicle controlData)
	{
		float distanceTravelled=Vector3.Distance(previousNode.transform.position, destinationObject.transform.position);
		float nodeCost=distanceTravelled/1000*controlData.distanceCost;

        if (gasMoved < 0) //Delivery
        {
            CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
            if (customer != null && gasMoved != 0)
                nodeCost += controlData.deliveryCost;

        }
        else
        {
            SourceScript source = destinationObject.GetComponent<SourceScript>();
            if (source != null && gasMoved != 0)
                nodeCost += controlData.loadingCost;

        }		

		return nodeCost;
		
	}

	
}

public class VehicleScript : MonoBehaviour
{
	
    public Texture2D[] vehicleSprites;		//the attached 'mesh' with its sprites in a '90 degree stack' of sprites
    /// <summary>
    /// Stored as a float but used as an array index into vehicleSprites; rotateVehicle keeps it
    /// between 0 and count-1.
    /// </summary>
    float spriteRotation;   				//which of the 8 sprites is being used
	
    public Vehicle controlData; 			//will be set from the initialization code
    public gameControl gameControlScript;	//a reference to the Gamecontrol script
    public GUIStyle vehicleStyle;
	public Quaternion vehicleRotation;		
    Transform[] children;
	/// <summary>
	/// Used both to spread parked vehicles apart on screen and to tag this vehicle's route lines.
	/// </summary>
	public int IDX;
	[NonSerialized]
	public List<DestinationNode> destinations;
	/// <summary>
	/// Indexed by day count, with playableDays+2 slots; each slot holds the list that was current
	/// on that day.
	/// </summary>
	public List<DestinationNode>[] storedDestinations=null;
	GLLineRenderer lineRenderer;
	public Color arrowColor;
	Vector3 startPoint;
	Vector3 endPoint;
	/// <summary>
	/// Negative means no movement animation is running; lerpVehicle and rotateVehicle act only when
	/// it is positive.
	/// </summary>
	float animationStart=-1f;
	
	/// <summary>
	/// Static, so a single flag turns sprite drawing on or off for every vehicle.
	/// </summary>
	public static bool doDraw=false;

	
	/// <summary>
	/// Estimates the shift length in minutes if the vehicle goes back to load: today's route time,
	/// plus the source's setup, plus the trip back from the last stop when that stop is not a
	/// source. Loading is allowed only when the total stays strictly below maxAmplitude. For
	/// example, 360 + 30 + 30 = 420 against 480 is allowed.
	/// </summary>
	public bool canLoadTruckNew()
	{
		
		if(destinations.Count==0)
			return true; //No Destinations therefore its ok
		
		Source source= gameControlScript.gameControlVariables.Sources[0]; //should be refered to in a more general way but for this project its OK.
		float prospectiveTripTime=((getStoredRouteDuration())*60); //calc time in minutes
        prospectiveTripTime += source.setupTime;

		if ((destinations[destinations.Count-1].isDepot()==false))
		{	
            prospectiveTripTime += destinations[destinations.Count - 1].calculateJourneyTiime(source.getSourceObject(), controlData.tractorSpeed) * 60;
			
		
		}
		
		float amplitudeDifference=prospectiveTripTime-controlData.maxAmplitude;

        if (amplitudeDifference < 0)
			return true;		
		else
			return false;
	}
    /// <summary>
    /// Rebuilds storedDestinations from the saved records. The array is reallocated before the null
    /// check, so earlier stored days are cleared even when nothing was saved. Saved lists fill the
    /// slots from index 0, and a null saved list becomes an empty one. Each geo index must resolve
    /// to an object, otherwise go.name throws.
    /// </summary>
    public void deserializeSerializableNodeList()
    {
        storedDestinations = new List<DestinationNode>[gameControlScript.gameControlVariables.playableDays+2];
        int i = 0;
        if (controlData.SerializableNodeList == null)
        {
            return;
        }
        foreach (List<SerializableNode> list in controlData.SerializableNodeList)
        {

            List<DestinationNode> tempd = new List<DestinationNode>();

            if (list != null)
            {
                foreach (SerializableNode s in list)
                {
                    GameObject go;
                    if (s.isDepot)
                    {
                        go = gameControlScript.gameControlVariables.findSourceForGeoIndex(s.geoIndex);
                    }
                    else
                    {
                        go = gameControlScript.gameControlVariables.findCustomerForGeoIndex(s.geoIndex);
                    }
                    Debug.Log(go.name+" "+s.gasMoved+" "+s.isDepot);
                    DestinationNode temp = new DestinationNode(go, s.gasMoved);
                    tempd.Add(temp);
                }
            }
            storedDestinations[i++] = tempd;
            
        }
    }

    public void prep4ForSerialization()
    {
        // Only the first playableDays slots are saved, not the two extra ones. A day whose list is
        // null stays null in the saved array.
        List<SerializableNode>[] temp = new List<SerializableNode>[gameControlScript.gameControlVariables.playableDays];
        for (int i = 0; i < gameControlScript.gameControlVariables.playableDays; i++)
        {
            List<DestinationNode> tempsn = storedDestinations[i];
            List<SerializableNode> tempd = new List<SerializableNode>();
            if (tempsn != null)
            {
                foreach (DestinationNode d in tempsn)
                {
                    int geo = d.getGeoIndex();
                    SerializableNode node = new SerializableNode(geo, d.gasMoved,d.isDepot());
                    tempd.Add(node);
                }
                temp[i] = tempd;
            }
        }
        controlData.SerializableNodeList = temp;
        DebugSerializableList();
    }

    void DebugSerializableList()
    {
        foreach (List<SerializableNode> temp in controlData.SerializableNodeList)
        {
            if (temp != null)
            {
                foreach (SerializableNode t in temp)
                {
                    Debug.Log(t.geoIndex);
                }
            }
        }
    }
	/// <summary>
	/// Keeps storedDestinations if deserialization already filled it, and always starts today with
	/// an empty route.
	/// </summary>
	void Start ()
	{
		lineRenderer=gameControlScript.gameCamera.GetComponent<GLLineRenderer>();
		arrowColor=new Color(1,1,1,0.5f);
				
		if (storedDestinations==null)
			storedDestinations=new List<DestinationNode>[gameControlScript.gameControlVariables.playableDays+2];
		destinations=new List<DestinationNode>();
	}
	/// <summary>
	/// Counts source visits across all stored days, including visits that loaded nothing.
	/// </summary>
	public int getNumberTrips()
	{
		int count=0;
		 foreach (List<DestinationNode> list in storedDestinations)
		{
			
			if (list != null)
			{

				foreach (DestinationNode destinationNode in list)
				{
					if (destinationNode.isDepot())
					{
						count++;
						Debug.Log("atDepot Count>>"+count);
					}
				}
			}
			
        }
		return count;
	}

    public float getTotalLoaded()
    {
        float total = 0;
        foreach (List<DestinationNode> list in storedDestinations)
        {

            if (list != null)
            {
                foreach (DestinationNode d in list)
                {
                    total += d.getGasLoaded();
                }
            }

        }
        return total;
    }

    /// <summary>
    /// Sums positive amounts at sources, meaning loads, and divides by vehicle capacity to express
    /// them in full tanks. numberDelivered accumulates onto the caller's value rather than being
    /// reset. For example, loads of 30 and 15 with capacity 30 give 1.5 and add 2 to the counter.
    /// </summary>
    public float averageContainerDelivered(ref int numberDelivered)
    {
        float total = 0;
        foreach (List<DestinationNode> list in storedDestinations)
        {

            if (list != null)
            {

                    foreach (DestinationNode destinationNode in list)
                    {
                        if (destinationNode.isDepot() && destinationNode.gasMoved > 0)
                        {
                            total+=destinationNode.gasMoved;
                            numberDelivered += 1;
                        }
                    }
                }

            }
                // Returns 0 when the counter is still zero after the scan or the capacity is zero,
                // so no division by zero occurs.
                if ((numberDelivered==0)||(this.controlData.capacity==0))
                    return 0;

        Debug.Log("AVGConQTYDelivered>> " + total+ " /  controlData.capacity >>> " + this.controlData.capacity +" = ");
        Debug.Log(  total/ this.controlData.capacity );
        return total/ this.controlData.capacity;
    }
	
	/// <summary>
	/// Sums the delivered quantities at customers that can take a full load and divides by vehicle
	/// capacity. Zero-quantity visits to such customers still raise the counter. For example,
	/// deliveries of 20 and 10 with capacity 30 give 1.0.
	/// </summary>
	public float getDropEfficiencyLT(ref int numberDelivered)
	{
	    float total = 0;
        foreach (List<DestinationNode> list in storedDestinations)
        {

            if (list != null)
            {



                    foreach (DestinationNode destinationNode in list)
                    {
                        if (destinationNode.IsLT(this.controlData))
                        {
                            total+=-destinationNode.gasMoved;
                            numberDelivered += 1;
                        }
                    }
                }

            }
                if ((numberDelivered==0)||(this.controlData.capacity==0))
                    return 0;

        Debug.Log("LTQTYDelivered>> " + total+ " /  controlData.capacity >>> " + this.controlData.capacity +" = ");
        Debug.Log(  total/ this.controlData.capacity );
		return total/this.controlData.capacity;
	}
	

	/// <summary>
	/// Adds up the fill fraction of each delivery to a smaller customer, quantity over that
	/// customer's tank capacity, and returns the sum rather than an average. For example, 5 of 20
	/// and 10 of 40 give 0.25 + 0.25 = 0.5.
	/// </summary>
	public float getDropEfficiencySMT(ref int numberDelivered)
	{
		float total=0;
		float num=0; 
		float den=0;
		
		foreach (List<DestinationNode> list in storedDestinations)
        {
			if (list != null)
            {
				foreach (DestinationNode destinationNode in list)
                {
                    if (destinationNode.IsNotLT(this.controlData))
                    {
                		
						num=-destinationNode.gasMoved;//quantity transfered
						den=destinationNode.GetTankCapacity();//capacity
						total+=num/den;
		                numberDelivered += 1;
                    }
                }
				
			}
		}
		
        if ((numberDelivered==0)||(total==0))
            return 0;
		
		return total;	

	}
	
	public float getTotalDistance()
	{
		float total=0;
		
		foreach (List<DestinationNode> list in storedDestinations)
        {
			if (list != null)
            {
			   // Each stored day is measured from the depot. There is no closing leg back unless
			   // the route itself ends at the depot.
			   GameObject tempGO=gameControlScript.getVehicleDepot();
               foreach (DestinationNode destinationNode in list)
               {
				   total+=destinationNode.getDistanceTravelled(tempGO);
				   
				   tempGO=destinationNode.destinationObject;
               }
			
			}
			
		}
		return total;		
    }
	
	/// <summary>
	/// Counts stops with a positive load across all stored days.
	/// </summary>
	public float getTotalNumberLoadings()
	{
		float numberLoadings=0;
		
		foreach (List<DestinationNode> list in storedDestinations){

			if (list != null){
               foreach (DestinationNode destinationNode in list)
               {
				   if (destinationNode.getGasLoaded()>0)					  
				   		numberLoadings+=1;
               }
			
			}
			
		}
		return numberLoadings;		
		
	}


    /// <summary>
    /// Total delivered magnitude across all stored days; getGasDelivered below does the same for
    /// today only.
    /// </summary>
    public float getTotalGasDelivered()
    {
        float total = 0;
        foreach (List<DestinationNode> list in storedDestinations)
        {

            if (list != null)
            {
                foreach (DestinationNode d in list)
                {
                    total += d.getGasDelivered();
                }
            }

        }
        return total;
    }

    /// <summary>
    /// Counts customer visits with any nonzero transfer, whatever its sign.
    /// </summary>
    public int getNumberDeliveries()
    {
        int count = 0;
        foreach (List<DestinationNode> list in storedDestinations)
        {

            if (list != null)
            {

                foreach (DestinationNode destinationNode in list)
                {
                    if (destinationNode.isDelivery())
                    {
                        count++;

                    }
                }
            }

        }
        return count;
    }
	
	/// <summary>
	/// An empty route counts as being at the depot; otherwise the last stop must be that exact
	/// object.
	/// </summary>
	public bool atDepot(GameObject depot)
	{
		if(destinations.Count==0)
			return true;
		
		
		DestinationNode dn = destinations[destinations.Count-1];
		if (depot==dn.destinationObject)
			return true;
		else
			return false;
	}
	
	public float countRouteElements()
	{	
		return destinations.Count;
	}
	
	/// <summary>
	/// Returns the object's name for customers and sources alike.
	/// </summary>
	public string getCustomerName(DestinationNode destinationNode)
	{
		CustomerScript customer = destinationNode.destinationObject.GetComponent<CustomerScript>();
		if (customer != null)	
		{					
			return destinationNode.destinationObject.name;			
		}			 
			
		SourceScript src = destinationNode.destinationObject.GetComponent<SourceScript>();
		return  destinationNode.destinationObject.name;	
	}
	
	public string getLastCustomerName()
	{
		if(destinations.Count==0)
			return string.Empty;
		
		
		return getCustomerName(destinations[destinations.Count-1]);
	}
	
	/// <summary>
	/// Today's route time in hours, from the depot through each stop with its setup, without a
	/// return leg.
	/// </summary>
	public float getStoredRouteDuration()
	{
		GameObject previousNode=gameControlScript.getVehicleDepot();
		float runningTotal=0.0f;
		if (destinations!=null)
		{
			
			foreach (DestinationNode destinationNode in destinations)
			{
				runningTotal+=destinationNode.calculateNodeTime(previousNode, controlData.tractorSpeed);
				previousNode=destinationNode.destinationObject;
			}
		}
		return runningTotal;
	}
	
	public float getOvertimePenaltyCost()
	{
		float costPenalty=0;
		
                
		float shiftDuration=getStoredRouteDuration();
		// Minutes beyond maxAmplitude. The penalty charges those minutes at extraHoursCost plus
		// the last leg's distance cost once more. For example, 500 minutes against 480 gives 20 ×
		// extraHoursCost.
		float dif=(shiftDuration*60)-controlData.maxAmplitude; //in minutes	
        if (dif > 0)
		{
			GameObject p1=destinations[destinations.Count-1].destinationObject; //actual last Node
			// With a single stop, the "previous" point is the depot.
			GameObject p2=destinations.Count>1 ? destinations[destinations.Count-2].destinationObject : gameControlScript.getVehicleDepot(); //Node before
			float dist=Vector3.Distance(p1.transform.position, p2.transform.position);
			float dist_cost=dist/1000*controlData.distanceCost;
			float otim_cost=dif*gameControlScript.gameControlVariables.parameters.extraHoursCost;
			costPenalty+=dist_cost+otim_cost;
			
		}
	
		return costPenalty;

	}
	
	 /// <summary>
	 /// Sums the per-stop travel and transfer costs of today's route, starting from the depot.
	 /// </summary>
	 public float getStandardCost()
	{
		float standardCost=0;
		GameObject previousNode=gameControlScript.getVehicleDepot();
		
		if (destinations!=null)
		{
			
			foreach (DestinationNode destinationNode in destinations)
			{
				standardCost+=destinationNode.calculateDestinationCosts(previousNode,controlData);
				
				previousNode=destinationNode.destinationObject;
			}
		}
		
		return standardCost;		
	}
	
	public float getGasDelivered()
	{
		float gasDelivered=0;
		
		
		GameObject previousNode=gameControlScript.getVehicleDepot();
		
		if (destinations!=null)
		{
			
			foreach (DestinationNode destinationNode in destinations)
			{
				gasDelivered+=destinationNode.getGasDelivered();				
				
			}
		}
		
		return gasDelivered;		
	}
	
	 /// <summary>
	 /// Time to reach lastNode after finishing today's route: every stop with its setup, then a
	 /// straight leg to lastNode with no setup there.
	 /// </summary>
	 public float getArrivalTime(GameObject lastNode)
	{
		
		float arrivalTime=0;
		
		GameObject previousNode=gameControlScript.getVehicleDepot();
		
		//Destinations gets populated as the driver selects new destinations
			foreach(DestinationNode destinationNode in destinations)
			{
				arrivalTime+=destinationNode.calculateNodeTime(previousNode, controlData.tractorSpeed);				
				previousNode=destinationNode.destinationObject;
			}
		
		float distanceTravelled=Vector3.Distance(previousNode.transform.position, lastNode.transform.position);
		float nodeTime=distanceTravelled/1000/controlData.tractorSpeed; 
		
		return arrivalTime+nodeTime; //in hours with decimals
		
	}
	

	
	/// <summary>
	/// Adds setup time only when the target is a customer; a source adds none.
	/// </summary>
	public float getDepartureTime(GameObject destinationObject)
	{
		float departureTime=getArrivalTime(destinationObject);
		
		CustomerScript customer = destinationObject.GetComponent<CustomerScript>();
		if (customer!=null)	
			departureTime+=customer.controlData.setupTime/60;
		
		return departureTime;		
	}
	
	/// <summary>
	/// Restarts the movement animation from the previous end point toward the new last stop. When
	/// the route is empty, it heads to the first source.
	/// </summary>
	public void removeNode(DestinationNode thisNode)
	{
		destinations.Remove(thisNode);
		GameObject previousObjectTransformPosition;
		if(destinations.Count>0)
		{
			previousObjectTransformPosition=destinations[destinations.Count-1].destinationObject;

            
		}
		else
        {
            previousObjectTransformPosition = gameControlScript.gameControlVariables.Sources[0].getSourceObject();
		}
		 //Setup to Animate the Truck
		 startPoint=endPoint;
		 endPoint=previousObjectTransformPosition.transform.position;
		 animationStart=Time.timeSinceLevelLoad;
	}
	
	public void removeLastDestination()
	{ 
		
		if (destinations.Count > 0)
		{
			DestinationNode lastNode=destinations[destinations.Count-1];
			removeNode(lastNode);
			
			// Shift duration is a cached copy, so it has to be refreshed after every route change.
			controlData.shiftDuration=getStoredRouteDuration();
		}	
		
	}
	
	 /// <summary>
	 /// Appends the stop without checking capacity or time. The animation runs from the previous
	 /// stop, or from the depot for the first stop.
	 /// </summary>
	 public void addDestination(GameObject destinationObject, float RefillQuantity)
	{
		
		
		DestinationNode destinationNode=new DestinationNode(destinationObject, RefillQuantity);
		
	
		
		destinations.Add(destinationNode);
		controlData.shiftDuration=getStoredRouteDuration();
		
        //Setup to Animate the Truck
        animationStart = Time.timeSinceLevelLoad;
        endPoint = destinationObject.transform.position;

        if (destinations.Count>1)
        {
            startPoint = destinations[destinations.Count-2].destinationObject.transform.position;
            
        }
        else
        {
            startPoint = gameControlScript.getVehicleDepot().transform.position;
        }
	}
	
	public void lerpVehicle()
	{
		// t counts seconds since the animation started, so each move takes about one second.
		float t = Time.timeSinceLevelLoad - animationStart;
		if (animationStart > 0 && t < 0.99f)
		{
			if (t > 1) t = 1;
			transform.position = Vector3.Lerp(startPoint, endPoint, t);
		}
		else if (atDepot(gameControlScript.vehicleDepot))
		{
			// When parked, the vehicle is placed 10 pixels up and 40 pixels right per IDX in
			// screen space, so several vehicles do not overlap.
			Vector3 currentPosition = gameControlScript.vehicleDepot.transform.position;
			Vector3 offsetPosition = Camera.main.WorldToScreenPoint(currentPosition);
			offsetPosition.y += 10;
			offsetPosition.x += IDX*40;
			transform.position = Camera.main.ScreenToWorldPoint(offsetPosition);
		}
	}

    public void rotateVehicle()
    {
        float t = Time.timeSinceLevelLoad - animationStart;
        if (animationStart > 0 && t < 0.99f && endPoint != startPoint)
        {
            Vector3 end, start;
            end = Camera.main.WorldToScreenPoint(endPoint);
            start = Camera.main.WorldToScreenPoint(startPoint);
            // Atan2 of (dx, dy) gives the screen heading clockwise from up. It is normalised to
            // 0–1, scaled to the sprite count, shifted by 7 and wrapped. With 8 sprites, heading
            // right gives 0.25 → 2 → -5 → 3, and heading up gives 0 → -7 → 1.
            spriteRotation = Mathf.Atan2(end.x - start.x, end.y - start.y);
            if (spriteRotation < 0) spriteRotation += Mathf.PI * 2;
            spriteRotation /= Mathf.PI * 2;
            int count = vehicleSprites.Length;
            spriteRotation = (int)(spriteRotation * count)-7;
            if (spriteRotation < 0) spriteRotation += count;
        }
        else if (atDepot(gameControlScript.vehicleDepot))
        {
            // Uses the same index that a straight-up heading yields.
            spriteRotation = 1;
        }
    }
	
	public void setUpForDay()
	{
		// Starts a fresh list rather than clearing the old one, so the list already filed in
		// storedDestinations is kept.
		destinations=new List<DestinationNode>();
		transform.position = gameControlScript.getVehicleDepot().transform.position;
	}
	
	public void storeTodaysDestinations()
	{
		int currentDay=gameControlScript.gameControlVariables.dayCount;
		// Stores the list by reference; a day outside the array is silently not stored.
		if(currentDay>=0 && currentDay<storedDestinations.Length)
			storedDestinations[currentDay]=destinations;

        //We hide the Vehicle
        animationStart = -1;
	}

    void Update()
    {
        // The route lines are drawn before the vehicle is moved and rotated for this frame.
        drawRoute();
        lerpVehicle();
        rotateVehicle();
    }
	
	void mouseOverCheck()
	{
		
		Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Raycasts only against this vehicle's own collider and makes it the selected vehicle on a
		// hit.
		if (collider.Raycast(ray,out hit, Mathf.Infinity))
		{
			gameControlScript.changeSelectedVehicle(this.gameObject);
			Debug.Log("MouseOverOnTruck!!");
		}
		
		
		
	}


    public void setSelected(bool selected)
    {
        // Only the direct children change layer; the vehicle's own object keeps its layer.
        foreach (Transform trans in transform)
        {
            if (selected)
                trans.gameObject.layer = LayerMask.NameToLayer("SelectedVehicle");
            else
                trans.gameObject.layer = 0;
        }
    }


	

	void OnGUI()
    {
		// Vehicle buttons draw above source icons, which use depth 2.
		GUI.depth=1;//default is 0
				
		float width=70, height=20;		
		
		//convert the World Space position of the vehicle to Screen space
        Vector3 screenPosition = gameControlScript.gameCamera.WorldToScreenPoint(transform.position);

		if (VehicleScript.doDraw)
		{
		    drawTruckSprite(screenPosition);	
		}	
    }

    void drawRoute()
    {
        // Route lines start at the first source rather than at getVehicleDepot, and each line
        // carries IDX.
        if(gameControlScript.gameControlVariables.Sources.Length>0 && gameControlScript.gameControlVariables.Sources[0].getSourceObject()!=null)
        {
          //Render route
          Vector3 prevMarkerPosition = gameControlScript.gameControlVariables.Sources[0].getSourceObject().transform.position;
		  foreach (DestinationNode dest in destinations)
          {
			  Vector3 nextMarkerPosition = dest.destinationObject.transform.position;
		  lineRenderer.addLine(prevMarkerPosition, nextMarkerPosition, arrowColor, IDX);
          prevMarkerPosition = nextMarkerPosition;
          
        }
          
      
        }

    }

    /// <summary>
    /// Signed sum, loads minus deliveries: +30, -20 and -10 give 0.
    /// </summary>
    public float GasMovedToday()
    {
        float gasMovedToday = 0;

        foreach (DestinationNode destinationNode in destinations)
        {
           gasMovedToday += destinationNode.gasMoved;
        }
        return gasMovedToday;
    }

    /// <summary>
    /// Signed sum over every visit to that object today, so repeated visits add up.
    /// </summary>
    public float gasTransferredToCustomerToday(GameObject go)
    {
        float gasTransferredToday = 0;

        if (destinations != null)
        {
            foreach (DestinationNode destinationNode in destinations)
            {
                if (destinationNode.destinationObject == go)
                {
                    gasTransferredToday += destinationNode.gasMoved;
                }
            }
        }
        return gasTransferredToday;
    }

    public void UI_LoadTruck()
    {

        // Tops the vehicle up to capacity. With an empty route it adds the source; otherwise it
        // sets the amount on the last stop, whatever kind of stop that is.
        float quantityToLoad = controlData.capacity - controlData.getInterimVehicleGasLevel();

        if (destinations.Count == 0)
        {
            GameObject source = gameControlScript.gameControlVariables.Sources[0].getSourceObject();

            addDestination(source, quantityToLoad);
        }
        else
        {
            DestinationNode lastNode=destinations[destinations.Count-1];
            lastNode.gasMoved = quantityToLoad;
            
            controlData.shiftDuration = getStoredRouteDuration();
        }
    }

    /// <summary>
    /// Draws the heading sprite at 10% size, centred on the vehicle with y flipped for GUI
    /// coordinates. The sprite is itself a button that selects the vehicle.
    /// </summary>
    void drawTruckSprite(Vector3 screenPosition) { 
        GUIStyle style = new GUIStyle();
		Texture2D sprite=vehicleSprites[(int)spriteRotation];
		const float scale=0.1f; //texcture is a bit small
		Rect position;
		position = new Rect();
		position.width = sprite.width * scale;
		position.height = sprite.height * scale;
		position.x = screenPosition.x-position.width*0.5f;
		position.y = Screen.height - (screenPosition.y + position.height*0.5f);
		style.normal.background = sprite;
        if (GUI.Button(position, string.Empty, style))
            gameControlScript.changeSelectedVehicle(this.gameObject);
    }
}
