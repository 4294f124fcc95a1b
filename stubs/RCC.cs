// Stand-in for the RCC vehicle asset: the members the scripts in src/ read and set, as plain
// state. The host drives the car by setting speed and engineRunning, as a driver would.
using UnityEngine;

namespace RCC { }

namespace UnityStandardAssets.Vehicles.Car { }

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float speed;
	public bool engineRunning;

	public void KillEngine ()
	{
		engineRunning = false;
	}
}

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
	public float TPSDistance = 6, TPSHeight = 2;
}

public class RCC_UIDashboardButton : MonoBehaviour
{
	public enum ButtonType { Start }

	public ButtonType _buttonType;
}

public class RCC_TruckTrailer : MonoBehaviour { }

public class RCC_Light : MonoBehaviour { }
