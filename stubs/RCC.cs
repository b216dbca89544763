// Stand-in for the vehicle package (RCC): not rebuilt, only the members the game calls. The bus
// is driven and the camera moved by the host (example/), not here.
using System.Linq;
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;

    /// <summary>Takes the car in the scene as the camera's target.</summary>
    public void GetPlayerCar()
    {
        GameObject car = GameObject.All().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<RCC_CarControllerV3>() != null);
        if (car != null) playerCar = car.transform;
    }

    public void CameraSwitchCountReset() { }
}

public class RCC_Settings
{
    public static readonly RCC_Settings instance = new RCC_Settings();
    public bool useSteeringWheelForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float handbrakeInput;
}
