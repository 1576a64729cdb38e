using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Puts bricks on an eight-slot ring of radius 3 around the tunnel axis. Each brick's turn goes
/// into a queue that Player takes one hop at a time.
/// </summary>
public class BricksManager : MonoBehaviour {

	private int lastBrickNumber;
	private int lastBrickZ = 3;
	public float flyTime = 1.0f;
	public float spaceBetweenBricks = 1.0f;
	public GameObject pool;

	/// <summary>
	/// Holds one entry per generated brick, in generation order. Dequeue on an empty queue throws,
	/// so a brick must already exist for every hop.
	/// </summary>
	Queue<int> queDir = new Queue<int>();

	void Start()
	{
		GenerateBricks (15);
	}
	
	void GenerateBricks(int brickAmount)
	{
		// With spaceBetweenBricks 1, a normal brick from lastBrickZ 3 sits at z 5 and moves the
		// base to 6. A long one sits at z 6 and moves it to 8.
		for (int i = 0; i < brickAmount; i++) {
			//NORMAL YA DA UZUN
			int bigOrNot = 0;
			//SOLA VEYA SAÄA DÃNÃLECECEK
			int turnDirection = 0;

			int size = Random.Range(0,10);
			// Range(0,10) gives 0..9, so 0..5 makes a normal brick (60%) and 6..9 a long one
			// (40%).
			if(size < 6)
			{
				bigOrNot = 0;
			}
			else{bigOrNot = 1;}

			//HANGÃ° TARAFA GOTURULECEÃýÃýni BELÃýRLÃýYOR
			int direction = Random.Range(0,10);
			// 0..4 turns left (50%), 6..9 turns right (40%), and exactly 5 keeps the same slot
			// (10%).
			if( direction < 5)
			{
				turnDirection = -1;
			}
			else if(direction > 5)
			{
				turnDirection = +1;
			}
			else{turnDirection = 0;}

			//SONRAKI TAHTANIN HANGÃ° YONE DÃNECEÃýÃýNÃýn QUEUE YARDIMIYLA GOTURYORUZ//1 SAGA, -1 SOLA DEMEK
			queDir.Enqueue(turnDirection);

			//BURAK BITISIM ILE DÃýREKT TAHTANIN GELECEÃýÃý PApozISYONU BELIRLIYOR. 
			Vector3 nBrickCoor = NextBrickCoor(turnDirection);
			//BURDAN DA NEXTBRICKCOOR DEN GELEN TAHTANIN BULUNDUÃýU KOSENIN ACISINI ALIYORUZ.
			int nAngle = NextBrickAngle(lastBrickNumber);

			//TY TAHTANIN MI UZUN MU NORMALMÃýÃýni KONTROL EDÃýP ONA GORE TAHTAYI KONUMLANDIRIYORUZ.
			Vector3 nPos = new Vector3(nBrickCoor.x, nBrickCoor.y, lastBrickZ + (bigOrNot + 1 + spaceBetweenBricks));
			// The brick starts 20 times farther out on the same ray. For example, slot 2 at (3,0)
			// flies in from (60,0).
			Vector3 flyPos = new Vector3(nPos.x * 20, nPos.y * 20, nPos.z);

			GameObject nBrick = pool.GetComponent<Pooling>().GetBrick();
			// The parent is set before localPosition, so the coordinates are in this object's
			// rotating space.
			nBrick.transform.parent = gameObject.transform;
			nBrick.transform.localPosition = flyPos;
			nBrick.transform.localEulerAngles = new Vector3(0, 0, nAngle);
			nBrick.SetActive (true);
			
			if(bigOrNot == 1)
			{
				nBrick.transform.localScale = new Vector3(2f, 0.3f, 4f);
			}
			else
			{
				nBrick.transform.localScale = new Vector3(2f, 0.3f, 2f);
			}

			StartCoroutine (FlyBrick (nBrick, nPos));
			//YENI TAHTA GELECEÃý ZAMAN Z EKSENÃnde GEREKN KONUMU BULUYORUZ. BU SAYEDE HEP SAÃýLAM GELIYOR FAKAT uzun-normal uzun-normal TAHTAlar GelebiliYor.
			lastBrickZ += (bigOrNot + 1) * 2 + (int)spaceBetweenBricks;
		}
	}
	
	/// <summary>
	/// This also advances lastBrickNumber, so NextBrickAngle must be called after it.
	/// </summary>
	Vector3 NextBrickCoor(int direction)
	{
		int kosebasiSayi = 0;
		int sonrakiEgim = lastBrickNumber + direction;                          

		if (sonrakiEgim < 0) 
		{
			// Wraps the ring: left of slot 0 is slot 7, and right of slot 7 is slot 0.
			kosebasiSayi = 7;                                                     
		} 
		else if (sonrakiEgim > 7) 
		{
			kosebasiSayi = 0;
		} 
		else 
		{
			kosebasiSayi = sonrakiEgim;
		}
		
		lastBrickNumber = kosebasiSayi;
		switch (kosebasiSayi) //KOSENIN HANGI KOSEYE ACI VERMISSE ONA GORE DATALARI GETUREN SWITCH CASE BLOK
		{
		case 0:
			return new Vector3 (0f, -3f, 0f);
			
		case 1:
			return new Vector3 (2.12f, -2.12f, 0f);
			
		case 2:
			return new Vector3 (3f, 0f, 0f);
			
		case 3:
			return new Vector3 (2.12f, 2.12f, 0f);
			
		case 4:
			return new Vector3 (0f, 3f, 0f);
			
		case 5:
			return new Vector3 (-2.12f, 2.12f, 0f);
			
		case 6:
			return new Vector3 (-3f, 0f, 0f);
			
		case 7:
			return new Vector3 (-2.12f, -2.12f, 0f);
			
		default:
			return new Vector3 (0f, -3f, 0f);
		}
	}
	
	int NextBrickAngle(int i)
	{
		switch (i) 
		{
		case 0:
			return 0;
			
		case 1:
			return 45;
			
		case 2:
			return 90;
			
		case 3:
			return 135;
			
		case 4:
			return 180;
			
		case 5:
			return 225;
			
		case 6:
			return 270;
			
		case 7:
			return 315;
			
		default:
			return 0;
		}
	}

	public int NextTurnDir()
	{
		return queDir.Dequeue (); 
	}

	/// <summary>
	/// The last frame's fraction is usually below 1, so the final assignment snaps the brick onto
	/// pos.
	/// </summary>
	IEnumerator FlyBrick(GameObject nBrick, Vector3 pos) // uÃan tahtalar BURADA OLUÃýTURULUYOR.
	{
		float startTime = 0f;
		Vector3 start = nBrick.transform.localPosition;
		
		while(startTime <= flyTime )
		{
			nBrick.transform.localPosition = Vector3.Lerp (start, pos, startTime/flyTime);
			startTime += Time.deltaTime;
			yield return null;
		}
		nBrick.transform.localPosition = pos;
	}

	public void OutGenerateBrick()
	{
		GenerateBricks (1);
	}
}
