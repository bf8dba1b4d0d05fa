using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csBomb : MonoBehaviour
{
	Light this_light; // 이 개체 조명

	GameObject obj_this; // 이 개체 게임 오브젝트

	GameObject obj_bomb; // 폭탄 물체

	Transform tr_light; // 조명 포지션

	GameObject obj_range; // 폭탄 범위

	GameObject obj_installer;

	SphereCollider col_this;

	// 조명에 대한 적용 퀄리티
	int num_quality; // 품질 정도
	float light_setttingtimer; // 조명 설정 타이머


	/// <summary> 개체에 필요한 데이터를 사전 정의한다 </summary> 
	void Awake()
	{
		// 개체 게임 오브젝트 가져오기
		this.obj_this = this.gameObject;

		// 폭팔 범위
		this.obj_range = this.obj_this.transform.Find("Range").gameObject;
		//폭탄 물체 게임 오브젝트 가져오기
		this.obj_bomb = this.obj_this.transform.Find("Obj").gameObject;

		//조명 포지션
		this.tr_light = this.obj_this.transform.Find("Light");

		// 개체 조명 가져오기
		this.this_light = this.obj_this.transform.Find("Light").GetComponent<Light>();

		// 개체 충돌체 가져오기
		this.col_this = obj_this.GetComponent<SphereCollider>();

		// 조명을 비활성화 시킨다
		this_light.enabled = false;

		//충돌체를 비활성 시킨다
		col_this.enabled = false;

		// 폭탄 설치자 널값
		obj_installer = null;
	}


	/// <summary> 조명 품질 적용하기 </summary>
	void SetLightQuality()
	{
		// 모든 그림자 적용
		this_light.shadows = LightShadows.Soft;
	}


	/// <summary> 유저의 품질 설정 변경을 주기적으로 확인한다 </summary>
	void Update()
	{
		// 조명 설정 타이머 시간을 증가 시킨다
		light_setttingtimer += Time.unscaledDeltaTime;

		// 조명 설정 타이머가 특정 시간 이상 되었을 때
		if( light_setttingtimer > 0.1f )
		{
			// 조명 설정 타이머를 초기화 시킨다
			light_setttingtimer = 0f;

			// 만약에 유저의 옵션 퀄리티값이 현재 퀄리티 값과 다르다면
			if( num_quality != Master.Use.GetBI().quality )
			{
				// 유저의 옵션 퀄리티 값을 저장 시킨다
				num_quality = Master.Use.GetBI().quality;

				// 품질값에 따른 조명 품질 값을 설정한다
				SetLightQuality();
			}
		}
	}


	/// <summary> 폭탄을 활성화 시킨다 </summary>
	void Active( GameObject obj_installertemp )
	{
		// 범위 물체를 활성 상태를 변경한다
		obj_range.SetActive(true);
		
		// 폭탄 물체를 활성 상태를 변경한다
		obj_bomb.SetActive(true);
		
		// 조명의 위치를 변경한다
		tr_light.localPosition = new Vector3(0f, 0.8f, 0f);
		
		// 조명의 색상을 변경한다
		this_light.color = Color.red;
		
		// 조명의 범위를 변경한다
		this_light.range = 2f;
		
		// 조명의 강도를 변경한다
		this_light.intensity = 3f;
		
		// 충돌체를 활성화 상태를 변경한다
		col_this.enabled = true;

		// 설치자 값을 전달한다
		obj_installer = obj_installertemp;

		// 폭탄의 품질값을 유저의 설정 품질값과 일치시킨다
		num_quality = Master.Use.GetBI().quality;

		// 조명 품질 설정하기
		SetLightQuality();

		// 조명 설정 타이머를 초기화 시킨다
		light_setttingtimer = 0f;

		// 폭발 활성화 코루틴을 실행 시킨다
		StartCoroutine("BombActive_Co");
	}


	/// <summary> 폭발 활성화 코루틴 </summary>
	IEnumerator BombActive_Co()
	{
		Collider[] cols = new Collider[0];

		// 3회 반복 실행한다
		for( int i = 0; i < 3; ++i )
		{
			// Each blink step checks whether a SOLDIER-tagged unit stands within 1 on layer 11. If
			// one does, the bomb returns to the pool, which ends the countdown.
			cols = Physics.OverlapSphere(obj_this.transform.position, 1f, 2048);
			foreach(Collider c in cols)
			{
				if(c.gameObject.tag == "SOLDIER")
				{
					ReturnBank();
					break;
				}
			}
			// The blink period halves in each phase: three beats of 1 s, then three of 0.5 s, then
			// two of 0.25 s, for about 5 s before the blast.
			yield return new WaitForSeconds(0.5f);
			// 조명을 활성화 시킨다
			this_light.enabled = true;



			cols = Physics.OverlapSphere(obj_this.transform.position, 1f, 2048);
			foreach(Collider c in cols)
			{
				if(c.gameObject.tag == "SOLDIER")
				{
					ReturnBank();
					break;
				}
			}



			// 폭발음을 발생시킨다
			csManager.obj_this.SendMessage("ActiveAudio", new object[] { "Bomb_0", this.transform, false, false });
			// 범위 내에 존재하는 감시용 몬스터에게 폭탄 메세지를 전달한다
			cols = Physics.OverlapSphere(obj_this.transform.position, 12f, 2048);
			foreach( Collider c in cols )
			{
				// Every collider on layer 11 within 12 receives FindBomb, so nearby guards can
				// react to the beeping.
				c.gameObject.SendMessage("FindBomb", obj_this);
			}

			yield return new WaitForSeconds(0.5f);
			// 조명을 비활성화 시킨다
			this_light.enabled = false;
		}

		// 3회 반복 실행한다
		for( int i = 0; i < 3; ++i )
		{
			cols = Physics.OverlapSphere(obj_this.transform.position, 1f, 2048);
			foreach(Collider c in cols)
			{
				if(c.gameObject.tag == "SOLDIER")
				{
					ReturnBank();
					break;
				}
			}
			yield return new WaitForSeconds(0.25f);
			// 조명을 활성화 시킨다
			this_light.enabled = true;
			// 폭발음을 발생시킨다
			csManager.obj_this.SendMessage("ActiveAudio", new object[] { "Bomb_0", this.transform, false, false });
			// 범위 내에 존재하는 감시용 몬스터에게 폭탄 메세지를 전달한다
			cols = Physics.OverlapSphere(obj_this.transform.position, 12f, 2048);
			foreach( Collider c in cols )
			{
				c.gameObject.SendMessage("FindBomb", obj_this);
			}
			yield return new WaitForSeconds(0.25f);
			// 조명을 비활성화 시킨다
			this_light.enabled = false;
		}

		// 2회 반복 실행한다
		for( int i = 0; i < 2; ++i )
		{
			cols = Physics.OverlapSphere(obj_this.transform.position, 1f, 2048);
			foreach(Collider c in cols)
			{
				if(c.gameObject.tag == "SOLDIER")
				{
					ReturnBank();
					break;
				}
			}
			yield return new WaitForSeconds(0.125f);
			// 조명을 활성화 시킨다
			this_light.enabled = true;
			// 폭발음을 발생시킨다
			csManager.obj_this.SendMessage("ActiveAudio", new object[] { "Bomb_0", this.transform, false, false });
			yield return new WaitForSeconds(0.125f);
			// 조명을 비활성화 시킨다
			this_light.enabled = false;
		}

		// 폭발 코루틴을 시작한다
		StartCoroutine("Bomb_Co");
	}


	/// <summary> 폭탄 코루틴 </summary>
	IEnumerator Bomb_Co()
	{
		// The trigger collider is turned off first, so the blast cannot set off this handler again
		// while it runs.
		col_this.enabled = false;
		Collider[] cols = new Collider[0]; // 충돌한 객체들을 저장할 변수

		// 범위 물체를 비활성 상태로 변경한다
		obj_range.SetActive(false);
		
		// 폭탄 물체를 비활성 상태로 변경한다
		obj_bomb.SetActive(false);

		RaycastHit hit = new RaycastHit(); // 레이캐스트 충돌체
		Vector3 startRay = Vector3.zero; // 레이저의 시작 벡터
		Vector3 directionRay = Vector3.zero; // 레이저의 방향 벡터

		// Shake strength falls off with the player's distance and is capped at 0.6. At distance 5
		// the ratio is 1.1 - 0.2 = 0.9, which is clamped to 0.6. At 20 it is 0.3. At 25 or more
		// there is no shake.
		float cameraShakingRatio = Vector3.Distance( csManager.tr_player.position, obj_this.transform.position );
		if (cameraShakingRatio < 25f) {
			float _ratio = 1.1f - (cameraShakingRatio / 25f);
			if(_ratio > 0.6f) _ratio = 0.6f;
			csManager.obj_this.SendMessage("CameraMoving", new object[] { 2, _ratio});
		}

		List<GameObject> objectList = new List<GameObject>();
		// 폭발범위 1 설정
		cols = Physics.OverlapSphere(obj_this.transform.position, 1f, 10240);
		for( int i = 0; i < cols.Length; ++i)
		{
			switch(cols[i].gameObject.layer)
			{
				case 11: // 유닛일 때
				{
					switch( cols[i].gameObject.tag)
					{
						case "PLAYER": case "OUTLAW": case "ZOMBIE": case "TRADER": case "NOMAL": case "SOLDIER":
							objectList.Add(cols[i].gameObject);
						break;
						case "DESTORYOBJ":
							cols[i].gameObject.SendMessage("DestoryObj");
						break;
					}
				}
				break;
				case 13: // 아이템일 경우
				{
					cols[i].gameObject.SendMessage("DestoryItem");
				}
				break;
			}
		}



		// 폭발범위 2 설정
		cols = Physics.OverlapSphere(obj_this.transform.position, 10f, 10240);
		GameObject obj_temp = null;
		RaycastHit[] raycasthit = new RaycastHit[0];
		float distance = 0f;
		bool toggle_work = false;
		for( int i = 0; i < cols.Length; ++i)
		{
			toggle_work = false;
			obj_temp = cols[i].gameObject;
			startRay = obj_this.transform.position;
			// Rays start at the target's own height plus 0.25, so only the horizontal bearing from
			// the bomb matters and a unit on a different floor level is not shielded by the floor
			// between.
			startRay.y = obj_temp.transform.position.y + 0.25f;
			directionRay = ((obj_temp.transform.position + new Vector3( 0f, 0.25f, 0f )) - startRay).normalized;

			// Blocker test: if the 0.5-radius sweep on layer mask 1024 hits nothing within 9.5,
			// the target is exposed. If it hits something, the target still counts only when the
			// wider sweep meets the target itself closer than that blocker.
			if (Physics.SphereCast (startRay, 0.5f, directionRay, out hit, 9.5f, 1024)) {
				distance = hit.distance;
				raycasthit = Physics.SphereCastAll (startRay, 0.5f, directionRay, 10f, 11264);
				for(int j = 0; j < raycasthit.Length; ++j) {
					// Example: a wall hit at distance 4 and the target at 3 means the target
					// stands in front of the wall and is still caught.
					if( obj_temp == raycasthit[j].collider.gameObject && distance > raycasthit[j].distance ) {
						toggle_work = true;
					}
				}
			} else {
				toggle_work = true;
			}

			if (toggle_work) {
				switch(obj_temp.layer)
				{
				case 11: // 유닛일 때
				{
					switch( cols[i].gameObject.tag)
					{
					case "PLAYER": case "OUTLAW": case "ZOMBIE": case "TRADER": case "NOMAL": case "SOLDIER":
						// Units already added by the inner radius are skipped, so each unit
						// receives AttackHit only once.
						if(!objectList.Contains(cols[i].gameObject))                                                    
							objectList.Add(obj_temp);
						break;
					case "DESTORYOBJ":
						obj_temp.SendMessage("DestoryObj");
						break;
					}
				}
				break;
				case 13: // 아이템일 경우
				{
					obj_temp.SendMessage("DestoryItem");
				}
				break;
				}
			}
		}

		for(int i=0;i<objectList.Count;i++)
		{
			// Units whose capsule collider is disabled receive no damage.
			if(objectList[i].GetComponent<CapsuleCollider>().enabled)
			{
				objectList[i].SendMessage("AttackHit", new object[] {"Gun",obj_installer, "Bomb" ,500f, true});
			}
		}

		// 폭발음을 발생시킨다
		csManager.obj_this.SendMessage("ActiveAudio", new object[] { "Bomb_1", this.transform, false, false });

		// 조명의 위치를 변경한다
		tr_light.localPosition = new Vector3(0f, 3f, 0f);

		// 조명을 활성화 시킨다
		this_light.enabled = true;

		// 조명의 색상을 변경한다
		this_light.color = Color.white;

		// 조명의 범위를 변경한다
		this_light.range = 20f;

		// 조명의 강도를 변경한다
		this_light.intensity = 6f;

		startRay = obj_this.transform.position + (Vector3.up * 1f);
		directionRay = Vector3.down;
		// The ground tag under the bomb (layer 8) picks the debris effect. If nothing is found
		// within 2 below, only the shared Bomb_0 and Bomb_2 effects play.
		if( Physics.Raycast( startRay, directionRay, out hit, 2f, 256 ) )
		{
			switch( hit.collider.tag )
			{
				case "CONCRETE":
					Instantiate( csBank.Eff_Bank["Bomb_1"], obj_this.transform.position, Quaternion.identity );
					break;
				case "GRASS":
					Instantiate( csBank.Eff_Bank["Bomb_5"], obj_this.transform.position, Quaternion.identity );
					break;
				case "WOOD":
					Instantiate( csBank.Eff_Bank["Bomb_3"], obj_this.transform.position, Quaternion.identity );
					break;
				case "WATER":
					Instantiate( csBank.Eff_Bank["Bomb_4"], obj_this.transform.position, Quaternion.identity );
					break;
				case "DIRTY":
					Instantiate( csBank.Eff_Bank["Bomb_3"], obj_this.transform.position, Quaternion.identity );
					break;
				default:
					Instantiate( csBank.Eff_Bank["Bomb_1"], obj_this.transform.position, Quaternion.identity );
					break;
			}
		}
		Instantiate( csBank.Eff_Bank["Bomb_0"], obj_this.transform.position, Quaternion.identity );
		yield return new WaitForSeconds(0.5f);
		Instantiate( csBank.Eff_Bank["Bomb_2"], obj_this.transform.position, Quaternion.identity );



		// 조명 밝기 변화
		float time = 3f; // 밝기 변화 시간
		// The flash fades by 3 intensity per second for about 3 s. It starts at 6, so the light is
		// dimmed but not dark when it turns off.
		do{
			yield return new WaitForSeconds( Time.deltaTime );
			this_light.intensity -= Time.deltaTime * 3f;
			time -= Time.deltaTime;
		}
		while( time >= 0f );

		// 조명을 비활성화 시킨다
		this_light.enabled = false;

		ReturnBank();
	}

	/// <summary>
	/// Reached when another blast destroys this bomb as an item. The countdown is stopped and the
	/// bomb detonates one frame later instead of exploding inside the caller's loop.
	/// </summary>
	void DestoryItem()
	{
		StopCoroutine("BombActive_Co");
		StartCoroutine("DestoryItem_Co");
	}

	IEnumerator DestoryItem_Co()
	{
		yield return null;

		StartCoroutine("Bomb_Co");
	}

	/// <summary>
	/// Stops only the countdown and hands the object back to the pool as a "SimpleBomb". The light
	/// is left as it is, because Active resets it when the bomb is reused.
	/// </summary>
	void ReturnBank()
	{
		StopCoroutine("BombActive_Co");
		csBank.BankInOut("SimpleBomb", 1, obj_this);
	}
}
