using UnityEngine;

/// <summary>
/// On the parking spot: tells whether the bus (tag "Bus") stands in it.
/// </summary>
public class Parking : MonoBehaviour {
    public bool VehicleParked;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bus")
        {
            VehicleParked = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Bus")
        {
            VehicleParked = false;
        }
    }

    /// <summary>
    /// Clears the state for a new level.
    /// </summary>
    public void variableResat()
    {
        VehicleParked = false;
    }
}
