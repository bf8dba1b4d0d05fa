/*
 * Resolves one gun shot for a character and manages reloading. BulletHit turns weapon accuracy,
 * dexterity, a random tier, fog and buffs into a sideways spread, raycasts up to a per-weapon
 * range, then applies damage, criticals and experience and spawns hit effects and a tracer. A
 * piercing variant instead processes every collider in the nearest distance band. When
 * num_fastshot is 1 and the magazine still holds ammo, FastShot_Co fires one more shot through
 * GunFire after 0.15 s. GunReload checks readiness and ammo and then starts Reload_Co, which
 * either refills the whole magazine in one timed pass or loads one round per cycle for the sector
 * weapons, with ok_reload and ok_weaponrof held false and true across it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csHuman : AIPath
{
	//----공용 발사----
	public void BulletHit() //타격점 계산
	{
		// The equipped weapon's item key comes from slot 0 of the character data, and every later
		// weapon lookup in this method uses this key.
		string num_item = Master.Use.CCDH(num_mychar).weaponslot[0];

		//1차 반동값 계산
		float num_recoil = 0;
		// Spread starts at 1 minus accuracy and shrinks by 0.15% per dexterity point, e.g.
		// accuracy 0.8 and dexterity 20 give 0.2 - 0.2 * 20 * 0.0015 = 0.194; characters "1" and
		// "2" also add AHD.achi_dexterity.
		num_recoil = 1 - Master.Use.GIDW(num_item).accuracy;
		if (num_mychar == "1" || num_mychar == "2")
		{
			num_recoil -= num_recoil * (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.0015f;
		}
		else
		{
			num_recoil -= num_recoil * Master.Use.CCDH(num_mychar).state_dexterity * 0.0015f;
		}
		num_recoil *= 0.35f;
		// Spread grows with the consecutive-shot counter, e.g. 0.194 * 0.35 = 0.068, and with
		// num_shoot 2 and weapon recoil 0.1 it becomes 0.068 * 1.2 = 0.081.
		num_recoil *= 1 + num_shoot * Master.Use.GIDW(num_item).recoil;

		//캐릭터 추가
		if (num_mychar == "1" || num_mychar == "2")
		{
			// A random tier scales the spread by 0.7/0.5/0.4/0.3/0.2. For character "1" outside
			// attackauto 3 the tiers take 60/20/10/5/5 of the 100 integer rolls, the else branch
			// below takes 70/15/5/5/5, and other characters take 50/25/10/10/5.
			if (num_mychar == "1" && Master.Use.GetBI().attackauto != 3)
			{
				int num_ran1 = Random.Range(0, 100);
				if (num_ran1 < 60)
				{
					num_recoil *= 0.7f;
				}
				else if (num_ran1 >= 60 && num_ran1 < 80)
				{
					num_recoil *= 0.5f;
				}
				else if (num_ran1 >= 80 && num_ran1 < 90)
				{
					num_recoil *= 0.4f;
				}
				else if (num_ran1 >= 90 && num_ran1 < 95)
				{
					num_recoil *= 0.3f;
				}
				else if (num_ran1 >= 95)
				{
					num_recoil *= 0.2f;
				}
			}
			else
			{
				int num_ran1 = Random.Range(0, 100);
				if (num_ran1 < 70)
				{
					num_recoil *= 0.7f;
				}
				else if (num_ran1 >= 70 && num_ran1 < 85)
				{
					num_recoil *= 0.5f;
				}
				else if (num_ran1 >= 85 && num_ran1 < 90)
				{
					num_recoil *= 0.4f;
				}
				else if (num_ran1 >= 90 && num_ran1 < 95)
				{
					num_recoil *= 0.3f;
				}
				else if (num_ran1 >= 95)
				{
					num_recoil *= 0.2f;
				}
			}
		}
		else
		{
			int num_ran1 = Random.Range(0, 100);
			if (num_ran1 < 50)
			{
				num_recoil *= 0.7f;
			}
			else if (num_ran1 >= 50 && num_ran1 < 75)
			{
				num_recoil *= 0.5f;
			}
			else if (num_ran1 >= 75 && num_ran1 < 85)
			{
				num_recoil *= 0.4f;
			}
			else if (num_ran1 >= 85 && num_ran1 < 95)
			{
				num_recoil *= 0.3f;
			}
			else if (num_ran1 >= 95)
			{
				num_recoil *= 0.2f;
			}
		}

		//맵 날씨 - 안개
		if (!ok_inout)
		{
			// Only when ok_inout is false, fog shrinks the spread to 1 - 0.3 * intensity, so an
			// intensity of 1 leaves 70% of it.
			num_recoil *= 1f - 0.3f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate);
		}

		//버프줄시
		if (num_mychar == "1" && Master.Use.CCDH("1").ActiveBuff(19))
		{
			// Buff 19 adds a flat 1.5 after all scaling, so the sideways offset can reach ±1.5
			// against a forward of 1, about 56 degrees off aim.
			num_recoil += 1.5f;
		}
		if (Master.Use.GIDW(num_item).type == 2 && Master.Use.GIDW(num_item).lowtype == 6)
		{
			// Type 2 lowtype 6 weapons get an extra 0.15–0.3 of spread on every shot.
			num_recoil += Random.Range(0.15f, 0.3f);
		}


		//명중위치로 총알이 발사되는 방식
		Vector3 vec_bulletT = Vector3.zero;
		if (obj_target != null)
		{
			//목표지정시 목표위치로 총알이 날아가는 방식
			Vector3 vec_tr = (obj_target.transform.position - tr_this.position).normalized;

			// The spread is applied in local space as forward plus a random x offset, normalized
			// and then turned into world space. With a target, the y of the world direction to it
			// is reused as the local pitch. A spread of 0.1 gives at most about 5.7 degrees of
			// yaw.
			Vector3 vec_runtime = (Vector3.forward + new Vector3(Random.Range(-num_recoil, num_recoil), vec_tr.y, 0)).normalized;
			vec_bulletT = tr_this.TransformDirection(vec_runtime);
		}
		else
		{
			Vector3 vec_runtime = (Vector3.forward + new Vector3(Random.Range(-num_recoil, num_recoil), 0, 0)).normalized;
			vec_bulletT = tr_this.TransformDirection(vec_runtime);
		}



		Vector3 vec_start = tr_this.position + new Vector3(0, 2, 0); //시작위치 벽의 default Ray의 시작오류 방지를 위해 캐릭터의 위치를 기준으로 높이 2로 결정
		GameObject obj_hit = null; //최종 Ray 타격 GameObject
		Vector3 vec_target = Vector3.zero; //최종 Ray 타격위치
		Vector3 vec_normal = Vector3.zero; //최종 Ray에 맞은 바닥 또는 벽의 normal
		float dis_weapon = 0; //무기마다 일정 이상의 velocity에 쓰이는 최대 사거리 거리

		// Maximum ray range per weapon index. Any index not listed keeps 0.
		switch (Master.Use.GIDW(num_item).index)
		{
			case 15: //에탁크 - 권총류
				dis_weapon = 25;
				break;
			case 16: //캠4 - 권총류
				dis_weapon = 25;
				break;
			case 17: //사일코치 - 권총류
				dis_weapon = 25;
				break;
			case 18: //무라사 - 돌격소총류
				dis_weapon = 30;
				break;
			case 19: //릭터 - 돌격소총류
				dis_weapon = 30;
				break;
			case 20: //미스타 - 돌격소총류
				dis_weapon = 30;
				break;
			case 21: //기또 - 자동권총류
				dis_weapon = 20;
				break;
			case 22: //제이벳 - 자동권총류
				dis_weapon = 20;
				break;
			case 23: //디저트이글 - 자동권총류
				dis_weapon = 20;
				break;
			case 24: //그와크 - 리벤류
				dis_weapon = 35;
				break;
			case 25: //드럭션 - 리벤류
				dis_weapon = 35;
				break;
			case 26: //스티치 - 리벤류
				dis_weapon = 35;
				break;
			case 27: //카마이클 - 중기관총
				dis_weapon = 25;
				break;
			case 41: //에탁크네오 - 권총류
				dis_weapon = 30;
				break;
			case 42: //제이벳네오 - 자동권총류
				dis_weapon = 20;
				break;
			case 43: //디저트이글네오 - 자동권총류
				dis_weapon = 20;
				break;
		}

		//캐릭터 추가
		bool ok_penetrate = false;
		// Only index 26 can pierce. For character "2" it also needs gm 101, gm 103 arms a
		// follow-up shot when num_fastshot is still 0, and every weapon gets 10 more range.
		if (num_mychar != "2")
		{
			if (Master.Use.GIDW(num_item).index == 26)
			{
				ok_penetrate = true;
			}
		}
		else
		{
			if (Master.Use.GIDW(num_item).index == 26 && Master.Use.GIDW(num_item).gm.Contains(101) == true)
			{
				ok_penetrate = true;
			}
			if (Master.Use.GIDW(num_item).index == 26 && Master.Use.GIDW(num_item).gm.Contains(103) == true && num_fastshot == 0)
			{
				num_fastshot = 1;
			}
			dis_weapon += 10;
		}

		RaycastHit hit; //기본 Ray
		if (ok_penetrate == false)
		{
			// The nearest blocking hit is found first. The second cast over that same stretch lets
			// a character in between take the shot: each hit's distance, capped at 30, is its
			// percent chance, so a hit at 12 units wins 12% of the time. Hits under 3 units are
			// never chosen, and they are checked in the order RaycastAll returns them, which is
			// not sorted by distance.
			if (Physics.Raycast(vec_start, vec_bulletT, out hit, dis_weapon, 7680)) //4096Bullet 512FPS
			{
				obj_hit = hit.collider.gameObject;
				vec_target = hit.point;
				vec_normal = hit.normal;
				float dis_ray = hit.distance;
				RaycastHit[] hitss = Physics.RaycastAll(vec_start, vec_bulletT, dis_ray, 65536);  //캐릭터간 Hit 가능성 확률반영 RayFocus
				if (hitss.Length != 0)
				{
					for (int i = 0; i < hitss.Length; i++)
					{
						float dis_hit = hitss[i].distance;
						if (dis_hit >= 30)
						{
							dis_hit = 30;
						}
						if (dis_hit >= 3)
						{
							float num_ran = Random.Range(0f, 100f);
							if (dis_hit > num_ran)
							{
								obj_hit = hitss[i].collider.gameObject;
								vec_target = hitss[i].point;
								vec_normal = hitss[i].normal;
								break;
							}
						}
					}
				}
			}
			else
			{
				// When nothing blocks, the endpoint lies at range times 0.75–1.25 along the shot,
				// e.g. range 30 gives 22.5–37.5 units.
				vec_target = vec_start + vec_bulletT * dis_weapon * Random.Range(0.75f, 1.25f);
				RaycastHit[] hitss = Physics.RaycastAll(vec_start, vec_bulletT, dis_target, 65536);  //캐릭터간 Hit 가능성 확률반영 RayFocus
				if (hitss.Length != 0)
				{
					for (int i = 0; i < hitss.Length; i++)
					{
						float dis_hit = hitss[i].distance;
						if (dis_hit >= 30)
						{
							dis_hit = 30;
						}
						if (dis_hit >= 3)
						{
							float num_ran = Random.Range(0f, 100f);
							if (dis_hit > num_ran)
							{
								obj_hit = hitss[i].collider.gameObject;
								vec_target = hitss[i].point;
								vec_normal = hitss[i].normal;
								break;
							}
						}
					}
				}
				else
				{
					vec_target = vec_start + vec_bulletT * dis_weapon * Random.Range(0.75f, 1.25f);
				}
			}

			// With no hit object, the else branch below drops the endpoint onto the ground and
			// draws a miss effect.
			if (obj_hit != null)
			{
				if (list_hitall.Contains(obj_hit.tag))
				{
					//A,B,C,D,E,F,S에 따른 타격 데미지 배율
					float num_damage = Random.Range(Master.Use.GIDW(num_item).dammin, Master.Use.GIDW(num_item).dammax);
					if (num_mychar == "1")
					{
						num_damage *= 1 + Master.Use.CCDH("1").state_dexterity * 0.004f + Master.Use.CCDH("1").state_willpower * 0.002f;
					}
					//캐릭터마다 기본 Critical과 Critical데미지를 높여주는식
					bool ok_critical = false;
					float num_critical = 0;
					if (num_mychar == "1" || num_mychar == "2")
					{
						// Critical chance is a percent scaled by 0.4% per willpower point, e.g.
						// critical 10 with willpower 25 gives 11%.
						num_critical = Master.Use.GIDW(num_item).critical * (1 + (Master.Use.CCDH(num_mychar).state_willpower + Master.Use.CCDH(num_mychar).AHD.achi_willpower) * 0.004f);
					}
					else
					{
						num_critical = Master.Use.GIDW(num_item).critical * (1 + Master.Use.CCDH(num_mychar).state_willpower * 0.004f);
					}
					if (Random.Range(0f, 100f) < num_critical) //잠행치명
					{
						ok_critical = true;
						if (num_mychar == "1" || num_mychar == "2")
						{
							// The critical multiplier is random from 1.25 up to 1.75 plus 1% per
							// dexterity point, e.g. dexterity 30 allows up to 2.05.
							num_damage *= Random.Range(1.25f, (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.01f + 1.75f);
						}
						else
						{
							num_damage *= Random.Range(1.25f, 1.75f);
						}
						if (Master.Use.GIDW(num_item).hm == 5) //헤드샷일 경우 1.3배 추가 증가
						{
							num_damage *= 1.3f;
						}
					}

					//경험치 습득
					if (num_mychar == "1")
					{
						// Experience is 30% of the damage rounded, so a hit of 1.6 damage rounds
						// to 0 and grants nothing.
						int num_exp = Mathf.RoundToInt(num_damage * 0.3f);
						if (num_exp > 0)
						{
							num_battleexp += num_exp;
							GetExp(num_exp);
						}
					}

					//데미지 넘김 - 타겟자체에 명중내용 보냄
					obj_hit.SendMessage("AttackHit", message("Gun", obj_this, num_item, num_damage, ok_critical)); //리턴없음

					//Effect 피
					if (Random.Range(2, num_damage) > 10)
					{
						Blood(vec_target);
					}

					//Effect 타격지점 불꽃
					Instantiate(csBank.Eff_Bank["GunHit_0"], vec_target + vec_bulletT * 0.4f, Quaternion.LookRotation(vec_normal)); //리턴없음

					//Music Battle
					if (num_mychar == "1")
					{
						csManager.obj_this.SendMessage("ActiveMusic", message("Battle", 0)); //리턴없음
					}
				}
				else //plane나 차 등등
				{
					Instantiate(csBank.Eff_Bank["GunHitObj_0"], vec_target + vec_bulletT * 0.4f, Quaternion.LookRotation(vec_normal)); //리턴없음
				}

				//총알궤적 이펙트생성
				int num_limit = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
				csManager.obj_this.SendMessage("ActiveBullet", message(tr_this.position, obj_weaponhandD[num_limit].transform.Find("Fire").position, vec_target)); //리턴없음
			}
			else
			{
				//사정거리 밖 그리기
				if (Physics.Raycast(vec_target, Vector3.down, out hit, 50, 256))
				{
					vec_target = hit.point;
				}
				Instantiate(csBank.Eff_Bank["GunHitObj_0"], vec_target, Quaternion.LookRotation(Vector3.up));

				//총알궤적 이펙트생성
				int num_limit = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
				csManager.obj_this.SendMessage("ActiveBullet", message(tr_this.position, obj_weaponhandD[num_limit].transform.Find("Fire").position, vec_target)); //리턴없음
			}
		}
		else
		{
			//관통 범위 ray
			RaycastHit[] hitss = Physics.RaycastAll(vec_start, vec_bulletT, dis_weapon, 7680);
			if (hitss.Length != 0)
			{
				// num_sorted starts at the 10000 sentinel and ends as the distance of the nearest
				// hit not on layer 11. vec_sorted starts on the ground below a random far point
				// and becomes that nearest hit's point, which is where the tracer ends.
				float num_sorted = 10000;
				Vector3 vec_sorted = Vector3.zero;
				//사정거리 밖 그리기
				vec_target = vec_start + vec_bulletT * dis_weapon * Random.Range(0.75f, 1.25f);
				if (Physics.Raycast(vec_target, Vector3.down, out hit, 50, 256))
				{
					vec_sorted = hit.point;
				}

				for (int i = 0; i < hitss.Length; i++)
				{
					if (hitss[i].collider.gameObject.layer != 11)
					{
						if (num_sorted > hitss[i].distance)
						{
							num_sorted = hitss[i].distance;
							vec_sorted = hitss[i].point;
						}
					}
				}
				List<int> list_sorted = new List<int>();
				for (int i = 0; i < hitss.Length; i++)
				{
					// Every hit closer than nearest + 0.1 is processed, layer 11 hits included,
					// e.g. a nearest at 12.0 takes all hits under 12.1. If every hit is on layer
					// 11, the sentinel lets all of them through.
					if (hitss[i].distance < num_sorted + 0.1f)
					{
						list_sorted.Add(i);
					}
				}

				if (list_sorted.Count > 0)
				{
					for (int i = 0; i < hitss.Length; i++)
					{
						if (list_sorted.Contains(i) == true)
						{
							// The point and normal are overwritten for each processed hit, so that
							// hit's effects are placed at its own surface.
							vec_target = hitss[i].point;
							vec_normal = hitss[i].normal;
							if (list_hitall.Contains(hitss[i].collider.gameObject.tag))
							{
								//A,B,C,D,E,F,S에 따른 타격 데미지 배율
								float num_damage = Random.Range(Master.Use.GIDW(num_item).dammin, Master.Use.GIDW(num_item).dammax);
								if (num_mychar == "1")
								{
									num_damage *= 1 + Master.Use.CCDH("1").state_dexterity * 0.004f + Master.Use.CCDH("1").state_willpower * 0.002f;
								}
								//캐릭터마다 기본 Critical과 Critical데미지를 높여주는식
								bool ok_critical = false;
								float num_critical = 0;
								if (num_mychar == "1" || num_mychar == "2")
								{
									num_critical = Master.Use.GIDW(num_item).critical * (1 + (Master.Use.CCDH(num_mychar).state_willpower + Master.Use.CCDH(num_mychar).AHD.achi_willpower) * 0.004f);
								}
								else
								{
									num_critical = Master.Use.GIDW(num_item).critical * (1 + Master.Use.CCDH(num_mychar).state_willpower * 0.004f);
								}
								if (Random.Range(0f, 100f) < num_critical) //잠행치명
								{
									ok_critical = true;
									if (num_mychar == "1" || num_mychar == "2")
									{
										num_damage *= Random.Range(1.25f, (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.01f + 1.75f);
									}
									else
									{
										num_damage *= Random.Range(1.25f, 1.75f);
									}
									if (Master.Use.GIDW(num_item).hm == 5) //헤드샷일 경우 1.3배 추가 증가
									{
										num_damage *= 1.3f;
									}
								}

								//경험치 습득
								if (num_mychar == "1")
								{
									int num_exp = Mathf.RoundToInt(num_damage * 0.3f);
									if (num_exp > 0)
									{
										num_battleexp += num_exp;
										GetExp(num_exp);
									}
								}

								//데미지 넘김 특수 태그에 따른 분류 - 타겟자체에 명중내용 보냄
								if (Master.Use.GIDW(num_item).gm.Contains(102) == false)
								{
									hitss[i].collider.gameObject.SendMessage("AttackHit", message("Gun", obj_this, num_item, num_damage, ok_critical)); //리턴없음
								}
								else //폭발물 기타 피의 소용없는 타격에 대해
								{
									hitss[i].collider.gameObject.SendMessage("AttackHit", message("NoReg", obj_this, num_item, num_damage, ok_critical)); //리턴없음
								}

								//Effect 피
								if (Random.Range(2, num_damage) > 10)
								{
									Blood(vec_target);
								}

								//Effect 타격지점 불꽃
								Instantiate(csBank.Eff_Bank["GunHit_0"], vec_target + vec_bulletT * 0.4f, Quaternion.LookRotation(vec_normal)); //리턴없음

								//Music Battle
								if (num_mychar == "1")
								{
									csManager.obj_this.SendMessage("ActiveMusic", message("Battle", 0)); //리턴없음
								}
							}
							else //plane나 차 등등
							{
								Instantiate(csBank.Eff_Bank["GunHitObj_0"], vec_target + vec_bulletT * 0.4f, Quaternion.LookRotation(vec_normal)); //리턴없음
							}
						}
					}
					//총알궤적 이펙트생성
					int num_limit = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
					// The piercing tracer ends at vec_sorted rather than at the last processed
					// hit.
					csManager.obj_this.SendMessage("ActiveBullet", message(tr_this.position, obj_weaponhandD[num_limit].transform.Find("Fire").position, vec_sorted)); //리턴없음
				}
			}
			else
			{
				//사정거리 밖 그리기
				vec_target = vec_start + vec_bulletT * dis_weapon * Random.Range(0.75f, 1.25f);
				if (Physics.Raycast(vec_target, Vector3.down, out hit, 50, 256))
				{
					vec_target = hit.point;
				}
				Instantiate(csBank.Eff_Bank["GunHitObj_0"], vec_target, Quaternion.LookRotation(Vector3.up));

				//총알궤적 이펙트생성
				int num_limit = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
				csManager.obj_this.SendMessage("ActiveBullet", message(tr_this.position, obj_weaponhandD[num_limit].transform.Find("Fire").position, vec_target)); //리턴없음
			}
		}

		// An armed follow-up with ammo left schedules FastShot_Co and returns with num_fastshot
		// still 1. An empty magazine disarms it to 0.
		if (num_fastshot == 1)
		{
			if (Master.Use.GIDW(num_item).maginammo > 0)
			{
				StartCoroutineD("FastShot_Co");
				return;
			}
			num_fastshot = 0;
		}
	}
	//----------------------공용 발사----------------------

	//----------------------플레이어 캐릭터----------------------
	IEnumerator FastShot_Co()
	{
		// num_fastshot is set to 2 before firing, so the next BulletHit neither reschedules (that
		// needs 1) nor re-arms (that needs 0).
		yield return new WaitForSeconds(0.15f);
		num_fastshot = 2;
		GunFire();
	}

	public void Blood(Vector3 vec_point)
	{
		// The cast starts 5 units above the point and reaches 7 down, so a decal appears only on a
		// mask 256 surface within 2 units below the hit. Integer Random.Range excludes the
		// maximum, so Blood_1–3 are used, or Blood_4–6 when ok_range is true.
		vec_point.y += 5;
		RaycastHit hit;
		if (Physics.Raycast(vec_point, Vector3.down, out hit, 7, 256))
		{
			GameObject obj_temp = null;
			if (ok_range == false)
			{
				obj_temp = csBank.BankInOut("Blood_" + Random.Range(1, 4).ToString(), 2);
			}
			else
			{
				obj_temp = csBank.BankInOut("Blood_" + Random.Range(4, 7).ToString(), 2);
			}
			obj_temp.transform.SetParent(obj_map.transform.Find("Eff"));
			obj_temp.transform.position = hit.point;
			obj_temp.transform.localEulerAngles = new Vector3(0, Random.Range(0f, 360), 0);
			obj_temp.SetActive(true);
		}
	}
	//----------------------플레이어 캐릭터----------------------

	//----------------------상호군인 캐릭터----------------------
	public void GunReload()
	{
		// Reloading is allowed when the weapon is holstered, or when it is drawn and ok_weaponrof
		// is true, which Reload_Co clears while it runs.
		bool ok_reload2 = false;
		if (ok_weapon)
		{
			if (ok_weaponrof)
			{
				ok_reload2 = true;
			}
		}
		else
		{
			ok_reload2 = true;
		}


		if (ok_reload2)
		{
			string num_item = Master.Use.CCDH(num_mychar).weaponslot[0];

			// Only type 2 weapons reload, and never while a reload is running. Other item actions
			// are cancelled, the weapon is drawn if holstered, and the input timer and shot
			// counter are reset.
			if (Master.Use.GIDW(num_item).type == 2 && ok_reload == false)
			{
				StopCoroutineD("ActiveObj_Co");
				StopCoroutineD("DropObj_Co");
				StopCoroutineD("DressUp_Co");
				StopCoroutineD("BombInstall_Co");

				if (ok_weapon == false)
				{
					WeaponOutput();
				}
				timing_input = 0;
				num_shoot = 0; //연속발사 카운터 초기화
				bool ok_ammo = false;
				for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
				{
					string num_temp = Master.Use.CCDH(num_mychar).carryitem[i];
					// A carried item counts as ammo when its itemtype is 2, its type is 101, its
					// lowtype matches the weapon's ammo and its amount is above 0. Character "2"
					// needs none.
					if (Master.Use.GID(num_temp).itemtype == 2 && Master.Use.GIDU(num_temp).type == 101 && Master.Use.GIDU(num_temp).lowtype == Master.Use.GIDW(num_item).ammo && Master.Use.GIDU(num_temp).amount > 0)
					{
						ok_ammo = true;
						break;
					}
				}

				if (num_mychar == "2")
				{
					ok_ammo = true;
				}

				if (ok_ammo)
				{
					if (Master.Use.GIDW(num_item).type == 2 && Master.Use.GIDW(num_item).lowtype == 9)
					{
						int num_limit = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
						obj_weaponhandD[num_limit].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Stop();
					}

					// A reload starts only when the magazine is below capacity.
					if (Master.Use.GIDW(num_item).mag > Master.Use.GIDW(num_item).maginammo && ok_reload == false)
					{
						StartCoroutineD("Reload_Co");
					}
				}
			}
		}
	}

	IEnumerator Reload_Co()
	{
		// These flags are set first, so GunReload and the fire checks reject this character until
		// they are restored at the end.
		ok_reload = true;
		ok_weaponrof = false;
		string num_item = Master.Use.CCDH(num_mychar).weaponslot[0];
		int num_weaponobj = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
		bool ok_sector = false;
		// Lowtype 6 weapons with index 22, 23 or 42 take the per-round branch.
		if (Master.Use.GIDW(num_item).lowtype == 6)
		{
			if (Master.Use.GIDW(num_item).index == 22 || Master.Use.GIDW(num_item).index == 23 || Master.Use.GIDW(num_item).index == 42)
			{
				ok_sector = true;
			}
		}

		//캐릭터마다 지속시간에 영향주는 스텟계산식
		float num_time = 0;
		if (num_mychar == "1" || num_mychar == "2")
		{
			// Reload time shrinks 0.5% per dexterity point, e.g. rt 2 with dexterity 20 gives 1.8
			// s. Its inverse, about 0.56, is the animation speed, so the animation lasts as long
			// as the wait.
			num_time = Master.Use.GIDW(num_item).rt * (1 - (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.005f);
		}
		else
		{
			num_time = Master.Use.GIDW(num_item).rt * (1 - Master.Use.CCDH(num_mychar).state_dexterity * 0.005f);
		}

		float num_speed = 1 / num_time;
		// The fire timer is set to 75% of the weapon's rof.
		timing_rof = Master.Use.GIDW(num_item).rof * 0.75f;

		if (ok_sector == false)
		{
			if (Master.Use.GIDW(num_item).lowtype == 9)
			{
				obj_weaponhandD[num_weaponobj].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Stop();
			}
			else if (Master.Use.GIDW(num_item).lowtype != 9)
			{
				ani_this.SetFloat("Reload_f", num_speed);
				ani_this.SetTrigger("Reload_t");

			}

			int num_soundtemp = 0;
			// Picks the reload sound suffix. Unlisted indices keep 0 and play "Reload_0".
			switch (Master.Use.GIDW(num_item).index)
			{
				case 15: //에탁크 - 권총류
					num_soundtemp = 4;
					break;
				case 16: //캠4 - 권총류
					num_soundtemp = 7;
					break;
				case 17: //사일코치 - 권총류
					num_soundtemp = 3;
					break;
				case 18: //무라사 - 돌격소총류
					num_soundtemp = 1;
					break;
				case 19: //릭터 - 돌격소총류
					num_soundtemp = 2;
					break;
				case 20: //미스타 - 돌격소총류
					num_soundtemp = 2;
					break;
				case 21: //기또 - 자동권총류
					num_soundtemp = 9;
					break;
				case 22: //제이벳 - 자동권총류
						 //Sector
					break;
				case 23: //디저트이글 - 자동권총류
						 //Sector
					break;
				case 24: //그와크 - 리벤류
					num_soundtemp = 5;
					break;
				case 25: //드럭션 - 리벤류
					num_soundtemp = 7;
					break;
				case 26: //스티치 - 리벤류
					num_soundtemp = 8;
					break;
				case 27: //카마이클 - 중기관총
					num_soundtemp = 0;
					break;
				case 41: //에탁크네오 - 권총류
					num_soundtemp = 2;
					break;
				case 42: //제이벳 - 자동권총류
					num_soundtemp = 9;
					break;
				case 43: //디저트이글 - 자동권총류
					num_soundtemp = 8;
					break;
			}
			csManager.obj_this.SendMessage("ActiveAudio", message("Reload_" + num_soundtemp.ToString(), tr_this, false, true));



			obj_activesub.SetActive(true);
			// The progress bar's x scale climbs from 0 toward 1 over num_runtime seconds. The
			// scale is written before the frame's time is added, so the last frame shows just
			// under 1.
			obj_activestate.transform.localScale = new Vector3(0, 0.15f, 1);

			float num_runtime = 0; //deltaTime 프레임당 진행량 계산
			if (num_mychar == "1" || num_mychar == "2")
			{
				num_runtime = Master.Use.GIDW(num_item).rt * (1 - (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.005f);
			}
			else
			{
				num_runtime = Master.Use.GIDW(num_item).rt * (1 - Master.Use.CCDH(num_mychar).state_dexterity * 0.005f);
			}
			float num_random_time = 0;
			do
			{
				obj_activestate.transform.localScale = new Vector3(num_random_time / num_runtime, 0.15f, 1);
				yield return null;
				num_random_time += Time.deltaTime;
			} while (num_random_time < num_runtime);

			obj_activesub.SetActive(false); //재장전 이펙트

			timing_rof = Master.Use.GIDW(num_item).rof * 0.75f;

			if (num_mychar != "2")
			{
				// The shortfall is filled from the first matching stack, again and again. Example:
				// need 20 with a first stack of 12 gives +12 and empties that stack, leaving need
				// 8 for the next one. For characters other than "1" an emptied stack is removed
				// with LeaveItem and GIDR. The loop stops when the need reaches 0 or no stack with
				// ammo remains.
				int num_ammotemp = Master.Use.GIDW(num_item).mag - Master.Use.GIDW(num_item).maginammo;
				do
				{
					bool ok_ammo = false;
					string num_temp = string.Empty;
					for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
					{
						num_temp = Master.Use.CCDH(num_mychar).carryitem[i];
						if (Master.Use.GID(num_temp).itemtype == 2 && Master.Use.GIDU(num_temp).type == 101 && Master.Use.GIDU(num_temp).lowtype == Master.Use.GIDW(num_item).ammo && Master.Use.GIDU(num_temp).amount > 0)
						{
							ok_ammo = true;
							break;
						}
					}

					if (ok_ammo == false)
					{
						break;
					}
					else
					{
						if (Master.Use.GIDU(num_temp).amount > num_ammotemp)
						{
							Master.Use.GIDW(num_item).maginammo += num_ammotemp;
							Master.Use.GIDU(num_temp).amount -= num_ammotemp;
							num_ammotemp = 0;
						}
						else
						{
							Master.Use.GIDW(num_item).maginammo += Master.Use.GIDU(num_temp).amount;
							num_ammotemp -= Master.Use.GIDU(num_temp).amount;
							Master.Use.GIDU(num_temp).amount = 0;

							if (num_mychar == "1")
							{
								Master.Use.GIDU(num_temp).amount = 0;
							}
							else
							{
								Master.Use.CCDH(num_mychar).LeaveItem(num_temp);
								Master.Use.GIDR(num_temp);
							}
						}
					}
				} while (num_ammotemp > 0);
			}
			else
			{
				// Character "2" refills to full capacity without using inventory.
				Master.Use.GIDW(num_item).maginammo = Master.Use.GIDW(num_item).mag;
			}
			// ArrayItem runs after the inventory has changed.
			Master.Use.CCDH(num_mychar).ArrayItem();

			if (Master.Use.GIDW(num_item).lowtype == 9)
			{
				// The minigun animation that GunReload stopped starts again.
				obj_weaponhandD[num_weaponobj].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Play();
			}

			if (this_action == ActionState.Sit)
			{
				WeaponInput();
			}
		}
		else //엽총 재장전
		{
			// Each cycle plays the animation at speed 1, runs the bar and then loads one round
			// from the first matching stack. One cycle always runs before the check, e.g. mag 6
			// holding 4 with ample ammo takes two cycles. The loop ends when the magazine is full
			// or no ammo is left.
			while (true)
			{
				ani_this.SetFloat("Reload_f", 1);
				ani_this.SetTrigger("Reload_t");

				csManager.obj_this.SendMessage("ActiveAudio", message("Shotgun_Reload_0", tr_this, false, true));

				float num_runtime = 0; //총량존재
				float num_random_time = 0;//경과된 섹션 시간

				obj_activesub.SetActive(true);
				obj_activestate.transform.localScale = new Vector3(0, 0.15f, 1);

				if (num_mychar == "1")
				{
					num_runtime = Master.Use.GIDW(num_item).rt * (1 - (Master.Use.CCDH(num_mychar).state_dexterity + Master.Use.CCDH(num_mychar).AHD.achi_dexterity) * 0.005f);
				}
				else
				{
					num_runtime = Master.Use.GIDW(num_item).rt * (1 - Master.Use.CCDH(num_mychar).state_dexterity * 0.005f);
				}


				do
				{
					obj_activestate.transform.localScale = new Vector3(num_random_time / num_runtime, 0.15f, 1);
					yield return null;
					num_random_time += Time.deltaTime;
				} while (num_random_time < num_runtime);

				obj_activesub.SetActive(false); //재장전 이펙트

				timing_rof = Master.Use.GIDW(num_item).rof * 0.75f;

				Master.Use.CCDH(num_mychar).ArrayItem();
				int num_item2 = 0;
				List<int> list_ammo = new List<int>();
				for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
				{
					string num_temp = Master.Use.CCDH(num_mychar).carryitem[i];
					if (Master.Use.GID(num_temp).itemtype == 2 && Master.Use.GIDU(num_temp).type == 101 && Master.Use.GIDU(num_temp).lowtype == Master.Use.GIDW(num_item).ammo && Master.Use.GIDU(num_temp).amount > 0)
					{
						list_ammo.Add(i);
					}
				}
				if (list_ammo.Count > 0)
				{
					int num_ammotemp = 1;
					num_item2 = list_ammo[0];
					string num_temp = Master.Use.CCDH(num_mychar).carryitem[num_item2];
					// One round moves from the stack. A stack holding exactly one is emptied and,
					// for characters other than "1", removed.
					if (Master.Use.GIDU(num_temp).amount > num_ammotemp)
					{
						Master.Use.GIDW(num_item).maginammo += num_ammotemp;
						Master.Use.GIDU(num_temp).amount -= num_ammotemp;
					}
					else
					{
						Master.Use.GIDW(num_item).maginammo += Master.Use.GIDU(num_temp).amount;
						Master.Use.GIDU(num_temp).amount = 0;

						if (num_mychar == "1")
						{
							Master.Use.GIDU(num_temp).amount = 0;
						}
						else
						{
							Master.Use.CCDH(num_mychar).LeaveItem(num_temp);
							Master.Use.GIDR(num_temp);
						}
					}
					Master.Use.CCDH(num_mychar).ArrayItem();

					bool ok_ammo2 = false;
					for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
					{
						string num_temp2 = Master.Use.CCDH(num_mychar).carryitem[i];
						if (Master.Use.GID(num_temp2).itemtype == 2 && Master.Use.GIDU(num_temp2).type == 101 && Master.Use.GIDU(num_temp2).lowtype == Master.Use.GIDW(num_item).ammo && Master.Use.GIDU(num_temp2).amount > 0)
						{
							ok_ammo2 = true;
							break;
						}
					}
					if (ok_ammo2 == false || Master.Use.GIDW(num_item).mag <= Master.Use.GIDW(num_item).maginammo)
					{
						break;
					}
				}
				else
				{
					break;
				}
			}

			// After the last cycle, a 0.3 s pause comes before the closing sound.
			yield return new WaitForSeconds(0.3f);
			csManager.obj_this.SendMessage("ActiveAudio", message("Shotgun_Reload_1", tr_this, false, true));
		}

		if (this_action == ActionState.Sit)
		{
			WeaponInput();
		}
		// The audio reference is dropped without returning the object to the bank.
		obj_audiotemp = null;

		// Firing and further reloads are allowed again.
		ok_weaponrof = true;
		ok_reload = false;
	}
	//----------------------상호군인 캐릭터----------------------

	//애니메이션 이벤트함수 - 좀비 범위공격&수비좀비 남을 숨기기-----------------------------------
	public void ZombieFire()
	{
		csManager.obj_this.SendMessage("ActiveAudio", message("ZombieRange_0", tr_this, false, true));
		// The weapon state becomes ready, the charge effect stops and the fire timer is reset
		// before the projectile is launched.
		this_actionsub = ActionStateSub.ReadyWeapon;
		eff_zombierange.Stop();
		timing_rof = 0;
		GameObject obj_temp = null;
		if (ok_defence == false)
		{
			// A pooled projectile, with a defence variant when ok_defence is true, is placed 0.3
			// units ahead and 2.3 up at 0.3 scale. It is activated with this object and the facing
			// direction.
			obj_temp = csBank.BankInOut("ZombieRange", 2);
		}
		else
		{
			obj_temp = csBank.BankInOut("ZombieRangeDefence", 2);
		}
		obj_temp.transform.SetParent(obj_map.transform.Find("Obj"));
		obj_temp.transform.position = tr_this.position + tr_this.TransformDirection(Vector3.forward) * 0.3f + new Vector3(0, 2.3f, 0);
		obj_temp.transform.localEulerAngles = Vector3.zero;
		obj_temp.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		obj_temp.SetActive(true);
		Vector3 vec_temp = tr_this.TransformDirection(Vector3.forward);
		obj_temp.SendMessage("Active", message(obj_this, vec_temp));
		ani_this.SetTrigger("Shoot_t");
	}

	public void ActiveNoise(float dis_noise)
	{
		Vector3 vec_start = tr_this.position;
		vec_start.y += 2; //자신내의 히트 예방
		// Every collider on mask 2048 within the radius gets SendNoise, except this object. The
		// origin is raised 2 units, and a character with several colliders receives several
		// messages.
		Collider[] hitColliders = Physics.OverlapSphere(vec_start, dis_noise, 2048); //Character 노이즈 감지
		for (int i = 0; i < hitColliders.Length; i++)
		{
			if (hitColliders[i].gameObject != obj_this)
			{
				hitColliders[i].gameObject.SendMessage("SendNoise", message(tr_this.position, dis_noise, tr_this.tag));
			}
		}
	}
	//애니메이션 이벤트함수 - 좀비 범위공격&수비좀비 남을 숨기기-----------------------------------

	public void SitDownUp()
	{
		// Ignored during Delay and NoAction. Sitting down first cancels drawing, melee, reload and
		// item coroutines, while standing up just starts SitUp_Co.
		if (this_action != ActionState.Delay && this_action != ActionState.NoAction)
		{
			if (this_action != ActionState.Sit)
			{
				StopCoroutineD("WeaponOutput_Co");
				StopCoroutineD("MeleeAttack_Co");
				StopCoroutineD("Reload_Co");
				StopCoroutineD("ActiveObj_Co");
				StopCoroutineD("DropObj_Co");
				StopCoroutineD("DressUp_Co");
				StopCoroutineD("BombInstall_Co");

				StartCoroutineD("SitDown_Co");
			}
			else
			{
				StartCoroutineD("SitUp_Co");
			}
		}
	}

	void GetAudio(GameObject obj_temp)
	{
		// Keeps the object so StopAudio can later return it to the bank.
		obj_audiotemp = obj_temp;
	}

	void StopAudio()
	{
		if (obj_audiotemp != null)
		{
			// Only an active object is returned and forgotten. An inactive one stays referenced.
			if (obj_audiotemp.activeSelf)
			{
				obj_audiotemp.SendMessage("ReturnBank"); //리턴없음
				obj_audiotemp = null;
			}
		}
	}
}
