using UnityEngine;

/// <summary>
/// Fades a warning sprite in when the player is close and turns it to face the active camera.
/// </summary>
public class spriteLookAtPlayer : MonoBehaviour
{
	[SerializeField]
	GameObject player;
	Color Alpha;
	public bool isCollide;

	void Start()
	{
		if (Application.loadedLevelName != "menu")
		{
			player = gameManager.instance.Player;
		}
	}

	void Update()
	{
		RaycastHit hit;
		Vector3 direction = transform.position - player.transform.position;
		// Casts from the sprite toward the player up to 5 units; the sprite fades in only when the
		// player's surface is within 1.25 units, and fades out otherwise.
		if (Physics.Raycast(transform.position, -(direction), out hit, 5) && hit.collider.tag == "Player" && Vector3.Distance(hit.point, transform.position) < 1.25f && !isCollide)
		{
			Alpha = GetComponent<SpriteRenderer>().color;
			Alpha.a = Mathf.Lerp(Alpha.a, 1, Time.deltaTime * 2);
			GetComponent<SpriteRenderer>().color = Alpha;
		}
		else
		{
			Alpha = GetComponent<SpriteRenderer>().color;
			// Fades out twice as fast as it fades in.
			Alpha.a = Mathf.Lerp(Alpha.a, 0, Time.deltaTime * 4);
			GetComponent<SpriteRenderer>().color = Alpha;
		}

		// The menu scene has no game manager, so its camera comes from the main menu instead.
		if (Application.loadedLevelName != "menu")
		{
			if (gameManager.instance.CarCamera.activeSelf)
			{
				transform.LookAt(gameManager.instance.CarCamera.transform);
			}
			else
			{
				transform.LookAt(gameManager.instance.rccCamera.transform.GetChild(0).GetChild(0));
			}
		}
		else
			transform.LookAt(MainMenu.instance.RCCCamera.transform.GetChild(0).GetChild(0));
	}
}
