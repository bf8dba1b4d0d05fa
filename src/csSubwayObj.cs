/*
 * Drives a subway entrance object. SetSubwayNum loads its bank name and open/close state from
 * Master.Use. It shows the "Open" child, with its ground animation and trigger collider, only when
 * that state is 1. While open, Update checks the game hour every 5 seconds and keeps the point
 * light on only outside 4 to 17. Each frame it also tints the ground while isMBOpen reports the
 * key built from the subway type. ActiveSearchSubway sends its id and object to the player, and
 * ReturnBank gives the object back to csBank.
 */
using UnityEngine;

public class csSubwayObj : MonoBehaviour 
{	
	private int num_openclose = 0;
	[HideInInspector]
	public string num_myitem = string.Empty;

	private string name_bank = string.Empty;
	private string num_subwaythisreal = string.Empty;
	
	private SphereCollider boxcol_this; 
	private GameObject obj_open;
	private GameObject obj_close;
	private GameObject obj_this;
	
	private int num_hour;
	private float light_timing = 0.0f;
	
	private Light light_point;
	private Material mat_ground;	

	private object[] message(params object[] args)
	{
		return args;
	}	
	

	void Awake () 
	{
		obj_this = this.gameObject;
		boxcol_this = obj_this.GetComponent <SphereCollider> ();
		obj_open = obj_this.transform.Find ("Open").gameObject;
		obj_close = obj_this.transform.Find ("Close").gameObject;
		light_point = obj_this.transform.Find ("Point").GetComponent <Light> ();
		mat_ground = obj_this.transform.Find ("Open/Ground_Ani/Ground").GetComponent <Renderer> ().material;
		
		light_point.enabled = false;
	}
	
	
	
	void SetSubwayNum( string num_temp )
	{
		name_bank = Master.Use.ItemBankName(2, num_temp, 5);	
		num_myitem = num_temp;
		
		num_openclose = Master.Use.GIDS (num_myitem).openclose;
		// The key is type * 1000 + lowtype as text, so type 2 with lowtype 5 gives "2005".
		num_subwaythisreal = (Master.Use.GetSubway (Master.Use.GIDS (num_myitem).index).type * 1000
								+ Master.Use.GetSubway (Master.Use.GIDS (num_myitem).index).lowtype).ToString ();
		// White is the untinted ground; Update switches to the dark tint only while the object is
		// open.
		mat_ground.color = new Color32 ((byte)255, (byte)255, (byte)255, (byte)255);
			
		this.SetOpenClose ();		
	}
	
	
	void SetOpenClose()
	{
		// Everything is switched off first, so a reused object left open by an earlier id starts
		// closed.
		boxcol_this.enabled = false;
		obj_open.SetActive (false);
		obj_close.SetActive (false);
		
		if (num_openclose == 1) 
		{
			boxcol_this.enabled = true;
			obj_open.SetActive (true);
			obj_open.transform.Find ("Ground_Ani").GetComponent <Animation> ().Play();
		} 
		else 
		{
			obj_close.SetActive (false);
			light_point.enabled = false;
		}
	}
	
	
	void Update () 
	{
		if (num_openclose == 1) 
		{
			light_timing += Time.deltaTime;
			
			if (light_timing > 5.0f) 
			{
				light_timing = 0;
				num_hour = Master.Use.GetEI ().time_hour;
				
				if ( (4 <= num_hour) && (num_hour < 18) ) 
				{
					if (light_point.enabled != false) 
					{
						light_point.enabled = false;
					}
				} 
				else 
				{
					if (light_point.enabled != true) 
					{
						light_point.enabled = true;
					}
				}
			}
			
			if (Master.Use.isMBOpen (num_subwaythisreal)) 
			{
				mat_ground.color = new Color32 ((byte)100, (byte)100, (byte)20, (byte)255);
			} 
			else 
			{
				mat_ground.color = new Color32 ((byte)255, (byte)255, (byte)255, (byte)255);
			}
		}
	}
	
	
	
	void ReturnBank() 
	{
		csBank.BankInOut (name_bank, 1, obj_this);
	}
	
	
	void OnTriggerEnter( Collider hit ) 
	{
		if (hit.gameObject.tag == "PLAYER") 
		{
			
		}
	}
	
	void ActiveSearchSubway() 
	{
		csManager.obj_player.SendMessage ("SubwayActive", this.message (num_myitem, obj_this));
	}
}
