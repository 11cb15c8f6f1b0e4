/*
 * Moves the camera after the player with smoothing, but steps its height in bands of 10 units as
 * the player crosses a band edge and clamps x to limits for each band. A cutscene mode points it
 * at a named child of TargetPositions until CameraBack returns it to the player. It also shakes
 * vertically, either on the CameraShake event or through a direct call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CameraRoll : MonoBehaviour
{
	
	[SerializeField] GameObject Player;
	[SerializeField] Transform TargetPositions;
	[SerializeField] Transform[] CameraLimitsLeft;
	[SerializeField] Transform[] CameraLimitsRight;
	/// <summary>
	/// Band edges start at -5 and 5 and shift together with cameraY. For example, a player at y 5.2
	/// moves the edges to 5 and 15, with cameraY 10 and patro 1.
	/// </summary>
	private float rowUPMax = 5f;
	private float rowDownMin = -5f;
	
	private GameObject CurrentTarget;
	private Vector3 Target;
	private Vector3 currentVelocity;
	private float offsety;
	private float offsetx;
	private float offsetyPomocny;
	private float cameraY;
	private int patro = 0;
	private int pomocnePatro = 0;
	private bool cutScene = false;

	
	void Start()
	{
		offsetx = transform.position.x - Player.transform.position.x ;
        offsety = transform.position.y - Player.transform.position.y;
		CurrentTarget = Player;
		EventManager.Instance.StartListening("CameraShake", HammerCameraShake);
	}
	private void OnDestroy()
	{
		// The event list is static, so the listener is removed with this camera.
		if (EventManager.Instance != null)
		{
			EventManager.Instance.StopListening("CameraShake", HammerCameraShake);
		}
	}
	private void LateUpdate()
	{
		// The offsets measured in Start keep the framing set up in the scene, and z stays at the
		// camera's own depth.
		Target = new Vector3(CurrentTarget.transform.position.x + offsetx, CurrentTarget.transform.position.y + offsety, transform.position.z);
		Target.z = transform.position.z;
		
		if (!cutScene)
		{
			if (Player.transform.position.y < rowDownMin && Player.transform.position.y > rowUPMax)
			{				
				return;
			}
			else if (Player.transform.position.y > rowUPMax)
			 {
                // The else-if steps only one band per frame, so a big jump is caught up one band
                // per frame.
                patro++;
				cameraY += 10;
				rowUPMax += 10;
				rowDownMin += 10;				
			}
			else if(Player.transform.position.y < rowDownMin) 
			{
				patro--;
				cameraY -= 10;
				rowUPMax -= 10;
				rowDownMin -= 10;				
			}
			// Outside cutscenes the height is the band height, not the player's. During a cutscene
			// the camera follows the target's own y.
			Target.y = cameraY;			
		}
		
		// pomocnePatro takes up patro only once the camera is within 0.05 of its target, so the
		// old band's x limits hold during the move. Both limit arrays need an entry for every band
		// reached.
		if (Vector3.Distance(transform.position, Target) < 0.05f)					
		{
			pomocnePatro = patro;
		}
		Target.x = Mathf.Clamp(Target.x, CameraLimitsLeft[pomocnePatro].position.x, CameraLimitsRight[pomocnePatro].position.x);
		// 0.5 second smoothing time, and currentVelocity carries over between frames.
		transform.position = Vector3.SmoothDamp(transform.position, Target, ref currentVelocity, 0.5f);
	}

	public void CameraShake()
	{	      
		StartCoroutine(Shake(4f, 0.1f));
	}
	public void HammerCameraShake(GameObject gameObject)
	{
		StartCoroutine(Shake(0.4f, 0.1f));
    }


	public void CameraMoveOn(string targetName)
	{
		cutScene = true;
		offsety = 0;       
			
        // Only direct children of TargetPositions are searched and the first name match wins. With
        // no match the previous target stays.
        foreach (Transform target in TargetPositions)
		{
			if (target.gameObject.name == targetName)
			{
				CurrentTarget = target.gameObject;
				break;
			}
		}
		
	}
	public void CameraBack()
	{
		
		cutScene = false;
		offsety = offsetyPomocny;
		CurrentTarget = Player;
	}

	private IEnumerator Shake (float duration, float magnitude)
	{
		
		Vector3 originalPos = transform.position;
		// In the second half of the shake the random range narrows by 0.005 each frame toward
		// zero, so the amplitude fades with frame count rather than time.
		float durationFade = duration * 0.5f;                 
		float elapsed = 0.0f;
		float rangeMin = -1, rangeMax = 1;        
		
		
		while (elapsed < duration)
		{          
            float rndMin = Random.Range(rangeMin, rangeMax);
			float x = Random.Range(rangeMin, rangeMax) * magnitude;
								

			if (elapsed >= durationFade)
			{
				rangeMin += 0.005f;
				rangeMin = Mathf.Clamp(rangeMin, -1f, 0);
				rangeMax -= 0.005f;
				rangeMax = Mathf.Clamp(rangeMax, 0, 1f);
			}                                                    
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, x + originalPos.y, transform.localPosition.z);
			
			elapsed += Time.deltaTime;
			yield return null;
		}
	}
}
