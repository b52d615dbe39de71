using UnityEngine;

/// <summary>
/// Tracks the player sideways, and vertically when followY is set, stopping at the limits.
/// </summary>
public class CameraFollow : MonoBehaviour {

    public float topLimit;   //Limit to move camera on top
    public float bottomLimit;   //Limit to move camera on bottom
    public float leftLimit;    //Limit to move camera on left
    public float rightLimit;   //Limit to move camera on right
    GameObject player;    //Player to follow

	//Check if camera follow to player on Y axes
	public bool followY;
	
	//Initial position of game
	private Vector3 firstPosition;
	
	void Start () 
	{
		//Player find
		player = GameObject.FindGameObjectWithTag("Player");
		firstPosition = transform.position; 
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Initial point where camera is set
		float positionX = player.transform.position.x;
		float positionY = player.transform.position.y;
		float positionZ = gameObject.transform.position.z;
		
		//Check if on left limit
		if (player.transform.position.x < gameObject.transform.position.x)
		{
			// Limits are tested against the player, not the camera. Once the player passes one,
			// the camera holds where it is and is not moved up to the limit.
			if (player.transform.position.x < leftLimit)
			{
				positionX = gameObject.transform.position.x;
			}
		}

		//Check if on right limit
		if (player.transform.position.x > gameObject.transform.position.x)
		{
			if (player.transform.position.x > rightLimit)
			{
				positionX = gameObject.transform.position.x;
			}
		}

		//Check if follow y axes
		if (followY)
		{
			//Check if on bottom
			if (player.transform.position.y < gameObject.transform.position.y)
			{
				if (player.transform.position.y < bottomLimit)
				{
					positionY = gameObject.transform.position.y;
				}
			}
			
			//Check if on top
			if (player.transform.position.y > gameObject.transform.position.y)
			{
				// Vertical limits only apply when followY is set; otherwise y never changes here.
				if (player.transform.position.y > topLimit)
				{
					positionY = gameObject.transform.position.y;
				}
			}
		}
		
		//Camera position
		if (followY)
		{
			gameObject.transform.position = new Vector3(positionX,positionY,positionZ);
		}
		else
		{
			gameObject.transform.position = new Vector3(positionX,gameObject.transform.position.y,positionZ);
		}

		//Check if player is dead, camera stop 
		if (player.GetComponent<Character>().acutualState == Character.states.Dead)
		{
			// Overrides the follow result, so the camera stays at its start every frame while the
			// player is dead.
			transform.position = firstPosition;
		}
	}

    /// <summary>
    /// Snaps the camera to the player's height, ignoring the limits and followY.
    /// </summary>
    public void fixY()
    {
        float positionX = gameObject.transform.position.x;
        float positionY = player.transform.position.y;
        float positionZ = gameObject.transform.position.z;
        gameObject.transform.position = new Vector3(positionX, positionY, positionZ);
    }
}
