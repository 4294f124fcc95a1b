// Stand-in for the RCC vehicle asset: the members the scripts in src/ read and set, as plain
// state. The host drives the car by setting speed and engineRunning, as a driver would; the
// camera stands behind and above its car each frame while it is enabled.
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

	void Update ()
	{
		if (playerCar == null) return;
		transform.position = playerCar.position + Vector3.up * TPSHeight - playerCar.rotation * new Vector3 (0, 0, TPSDistance);
		transform.LookAt (playerCar);
	}
}

public class RCC_UIDashboardButton : MonoBehaviour
{
	public enum ButtonType { Start }

	public ButtonType _buttonType;
}

public class RCC_TruckTrailer : MonoBehaviour { }

public class RCC_Light : MonoBehaviour { }
