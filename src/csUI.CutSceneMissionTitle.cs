/*
 * Drives the story flow between cutscene pages, mission starts and on-screen mission text for this
 * partial UI class. CutSceneClose either advances the open cutscene to its next page or closes it;
 * on close it picks what comes next from the cutscene id. That can be starting a mission,
 * refreshing the journal, chaining straight into a follow-up cutscene, or starting the ending
 * sequence. Mission starts go through MissionTitle, whose coroutines fade a title label in and out
 * using real time and refresh the mission progress label through PlayerMissionSubUpdate. The file
 * ends with a letter-code entry panel that wraps each slot through A to Z, and a distance check
 * that closes the right panel.
 */
using Pathfinding.RVO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class csUI : MonoBehaviour
{
	/// <summary>
	/// Runs each time the open cutscene is dismissed. It reads num_cutscene and num_cutscenepage,
	/// and it leaves num_uistate set to 3 on a normal close or 4 when another cutscene page is
	/// chained in.
	/// </summary>
	private void CutSceneClose()
	{
		// Cutscene text is stored as one string whose pages are split on this marker.
		string[] separator = new string[]
		{
			"^&^"
		};
		// The journal entry's text goes through local lookup before the split, so the page count
		// follows the localized string.
		string[] array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
		string text = string.Empty;
		// Advances before checking, so the page that was just shown is never shown again.
		num_cutscenepage++;
		// At most pages 0 to 2 are shown, and an empty page also ends the cutscene early. For
		// example, "A^&^B^&^C^&^D" shows A, B and C, then closes on the next call with D never
		// shown. "A^&^^&^C" closes after A.
		if (array.Length > num_cutscenepage && array [num_cutscenepage].Length > 0 && num_cutscenepage < 3) {
			text = "[202020]" + array [num_cutscenepage] + "[-]";
			lab_cutscene.text = text;
		} else {
			// Restores the game clock that was set to 0 while the cutscene was open.
			Time.timeScale = 1f;
			ok_cutscene = false;
			obj_cutscene.SetActive (false);
			// When tutorial is 0, the mission switch below is skipped entirely. Only the base UI
			// is restored, and three cutscene ids also notify the manager object.
			if (Master.Use.GetBI ().tutorial == 0) {
				// SendMessage calls any method with this name on the components of the manager's
				// GameObject, so the manager gets its own close hook for these ids.
				if (num_cutscene == 301001 || num_cutscene == 308001 || num_cutscene == 308002) {
					csManager.obj_this.SendMessage ("CutSceneClose");
				}
				panel_base.alpha = 1f;
				obj_base.SetActive (true);

				return;
			}
			// Set before the switch so that the chained-cutscene cases can overwrite it with 4.
			num_uistate = 3;
			int num_temp = 0;
			// Most cases follow one pattern: restore the base UI, register a mission id with
			// GameData, then show its title with sound (the second element, true). Some cases also
			// update the journal, music, analytics or spawned objects.
			switch (num_cutscene) {
			// After the first mission starts, the first-game flag is checked once. The message is
			// shown, then the flag is set and saved so it does not repeat.
			case 301002:
				BaseUIActive ();
				Master.GameData.MissionInit (501001);
				num_temp = 501001;
				MissionTitle (new object[] {
					num_temp,
					true
				});
				if (Master.Use.GetBI ().firstgame == 0) {
					MessageOpen (3);
					Master.Use.GetBI ().SetFirstGame ();
					Master.SaveLoad.SaveBi ();
				}
				break;
			// Besides starting mission 501004, this also records journal entry 308017, rebuilds
			// the journal list, and grants the player 100 experience. It then posts two system
			// lines that show the entry title and the +100.
			case 301009:
				BaseUIActive ();
				Master.GameData.MissionInit(501004);
				num_temp = 501004;
					MissionTitle (new object[] {
				num_temp,
				true
				});
					csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
						"GetItem",
						csManager.tr_player,
						true,
						false
					}));
					Master.GameData.JournalInit (308017);
					JournalUpdate ();
					JournalListReset ();
					JournalList (308017);
					// The amount sent here is the same 100 that is displayed two lines below, so
					// the two values must be changed together.
					csManager.obj_player.SendMessage ("GetExp", 100);
					ActiveSystemText (Master.Use.GetLocal (551) + ":[32ff32]" + Master.Use.GetJournalLocal (Master.Use.GetJournal (308017).titlesub) + "[-]");
					ActiveSystemText (Master.Use.GetLocal (552) + "+" + 100);
					break;
			case 308023:
				BaseUIActive ();
				Master.GameData.MissionInit (501006);
				num_temp = 501006;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 308027:
				BaseUIActive ();
				Master.GameData.MissionInit (501010);
				num_temp = 501010;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301021:
				BaseUIActive ();
				Master.GameData.MissionInit (501011);
				num_temp = 501011;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "Tunnel");
					break;
			// These three cutscenes start no mission. They only refresh the progress label, which
			// counts 308003, 308004, 308014 and 301009 for mission 501003.
			case 308003:
			case 308004:
			case 308014:
				PlayerMissionSubUpdate ();
					BaseUIActive ();
					break;
			case 308033:
				BaseUIActive ();
				Master.GameData.MissionInit (501013);
				num_temp = 501013;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 308043:
				BaseUIActive ();
				Master.GameData.MissionInit (501017);
				num_temp = 501017;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "BlockBunker");
					break;
			case 301024:
				BaseUIActive ();
				Master.GameData.MissionInit (501020);
				num_temp = 501020;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "BunkerIn");
					break;
			// After starting mission 501022, every map cell in the 3 by 3 grid that has a map gets
			// UseProReset, and the path system gets StartScanActive(false).
			case 301026:
				BaseUIActive ();
				Master.GameData.MissionInit (501022);
				num_temp = 501022;
					MissionTitle (new object[] {
					num_temp,
					true
					});
						csManager.obj_this.SendMessage ("SendCustomAnalystics", "UncleHouse");
					// Cells whose map is null are skipped, so a partly filled grid is handled.
					for (int i = 0; i < 3; i++) {
						for (int j = 0; j < 3; j++) {
							if (csManager.mapinfo [i, j].map != null) {
								csManager.mapinfo [i, j].map.SendMessage ("UseProReset");
							}
						}
					}
					csManager.obj_pathsys.SendMessage ("StartScanActive", false);
					break;
			// Either cutscene refreshes the progress label. Mission 501025 starts only once both
			// 308051 and 308052 are in the journal, so whichever of the two closes second triggers
			// it.
			case 308051:
			case 308052:
				BaseUIActive ();
				PlayerMissionSubUpdate ();
					// GJI is checked for the journal ids as string keys, not as ints.
					if (Master.Use.GJI ().ContainsKey ("308051") && Master.Use.GJI ().ContainsKey ("308052")) {
						Master.GameData.MissionInit (501025);
						num_temp = 501025;
							MissionTitle (new object[] {
							num_temp,
							true
							});
					}
					break;
			case 308058:
				BaseUIActive ();
				Master.GameData.MissionInit (501028);
				num_temp = 501028;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 308065:
				Master.GameData.JournalInit (308065);
				BaseUIActive ();
				Master.GameData.MissionInit (501032);
				num_temp = 501032;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "LaboFirst");
					break;
			// Records 308067 first, so that entry already counts in any later check of the journal
			// dictionary.
			case 308067:
				Master.GameData.JournalInit (308067);
				// If any of 302056, 302057 or 302058 is still missing, the mission starts with its
				// title as usual. Otherwise the mission is registered silently and cutscene 308069
				// is opened instead, and closing it later starts 501034.
				if (!Master.Use.GJI ().ContainsKey ("302056") || !Master.Use.GJI ().ContainsKey ("302057") || !Master.Use.GJI ().ContainsKey ("302058")) {
						BaseUIActive ();
						Master.GameData.MissionInit (501033);
						num_temp = 501033;
							MissionTitle (new object[] {
							num_temp,
							true
						});
				} else {
						// No BaseUIActive or title here, because the base UI is restored when the
						// chained cutscene 308069 closes.
						Master.GameData.MissionInit (501033);
						csManager.obj_this.SendMessage ("CutSceneActive", 308069);
				}
					break;
			case 308069:
				Master.GameData.JournalInit (308069);
				BaseUIActive ();
				Master.GameData.MissionInit (501034);
				num_temp = 501034;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "FineName");
					break;
			case 301029:
				BaseUIActive ();
				Master.GameData.MissionInit (501030);
				num_temp = 501030;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301031:
				BaseUIActive ();
				Master.GameData.MissionInit (501040);
				num_temp = 501040;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301032:
				BaseUIActive ();
				Master.GameData.MissionInit (501041);
				num_temp = 501041;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301033:
				Master.GameData.JournalInit (301033);
				BaseUIActive ();
				Master.GameData.MissionInit (501042);
				num_temp = 501042;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("ActiveMusic", message (new object[] {
						"Event",
						5
					}));
						JournalUpdate ();
						JournalListReset ();
						JournalList (308062);
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "LastStation");
					break;
			case 301034:
				Master.GameData.JournalInit (301034);
				BaseUIActive ();
				Master.GameData.MissionInit (501043);
				num_temp = 501043;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301035:
				Master.GameData.JournalInit (301035);
				BaseUIActive ();
				Master.GameData.MissionInit (501045);
				num_temp = 501045;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("ActiveMusic", message (new object[] {
						"Battle",
						4
					}));
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "Escape");
					break;
			case 308080:
				Master.GameData.JournalInit (308080);
				BaseUIActive ();
				Master.GameData.MissionInit (501044);
				num_temp = 501044;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301036:
				Master.GameData.JournalInit (301036);
				BaseUIActive ();
				Master.GameData.MissionInit (501046);
				num_temp = 501046;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301037:
				Master.GameData.JournalInit (301037);
				BaseUIActive ();
				Master.GameData.MissionInit (501047);
				num_temp = 501047;
					MissionTitle (new object[] {
					num_temp,
					true
					});
						// Update is called directly once, so this frame's update logic runs right
						// after RemoveTension without waiting for the next frame.
						Master.Use.CCDH ("1").RemoveTension ();
						Update ();
					break;
			case 301038:
				Master.GameData.JournalInit (301038);
				BaseUIActive ();
				Master.GameData.MissionInit (501048);
				num_temp = 501048;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301040:
				Master.GameData.JournalInit (301040);
				BaseUIActive ();
				Master.GameData.MissionInit (501050);
				num_temp = 501050;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "FindStation");
					break;
			// Sends only a manager message, with no base UI restore or mission change.
			case 381001:
				csManager.obj_this.SendMessage ("HorrorHouseActive");
				break;
			case 308085:
				Master.GameData.JournalInit (308085);
				BaseUIActive ();
				Master.GameData.MissionInit (501051);
				num_temp = 501051;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			case 301041:
				Master.GameData.JournalInit (301041);
				BaseUIActive ();
				Master.GameData.MissionInit (501053);
				num_temp = 501053;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.buildinginfo.building.SendMessage ("InstanceGen", message (new object[] {
						2,
						5,
						8,
						998,
						new Vector3 (-6.98f, 0f, -10.76f),
						new Vector3 (0f, 180f, 0f)
					}));
					break;
			case 301042:
                Master.GameData.JournalInit (301042);
				BaseUIActive ();
				Master.GameData.MissionInit (501054);
				num_temp = 501054;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "OneWay");
					break;
			case 301045:
				Master.GameData.JournalInit (301045);
				BaseUIActive ();
				Master.GameData.MissionInit (501055);
				num_temp = 501055;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					break;
			// Ending entry point: sets the event music, opens the named message box, then hands
			// control to Ending_Co. Ending_Co restores the base UI at its end.
			case 301048:
				Master.GameData.JournalInit (301048);
				csManager.obj_this.SendMessage ("ActiveMusic", message (new object[] {
					"Event",
					2
				}));
				Master.Use.MBOpen ("HorrorHouse_4");
				// Started by name, so StopCoroutine("Ending_Co") could stop it.
				StartCoroutine ("Ending_Co");
				break;
			case 398001:
				BaseUIActive ();
				break;
			// Chained cutscene: instead of closing, this loads the next id's first page and
			// reopens the cutscene panel. The clock is paused again and num_uistate is set to 4,
			// so the next close runs this method again under the new id.
			case 397001:
				// The array is re-split from the new id because the old array belongs to the
				// cutscene that just ended.
				num_cutscene = 397002;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					// The subtitle panel is placed at y = -200 or y = 200. Along the 393001 to
					// 393005 chain the pages alternate -200, 200, -200, 200.
					tr_cutscenesub.localPosition = new Vector3 (0f, -200f, 0f);
					// Reverses the clock restore done at the top of the close branch.
					Time.timeScale = 0f;
					ok_cutscene = true;
					obj_cutscene.SetActive (true);
					num_uistate = 4;
					break;
			case 397002:
				BaseUIActive ();
				Master.GameData.MissionInit (501026);
				num_temp = 501026;
					MissionTitle (new object[] {
					num_temp,
					true
					});
						Master.GameData.JournalInit (308053);
						JournalUpdate ();
						JournalListReset ();
						JournalList (308053);
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "OldMan");
					break;
			case 396001:
				BaseUIActive ();
				break;
			case 395001:
				num_cutscene = 395002;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, -200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			// Second link of the 395 chain. The 395003 page is shown at y = 200, and closing it
			// starts mission 501027.
			case 395002:
				num_cutscene = 395003;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, 200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			case 395003:
				BaseUIActive ();
				Master.GameData.MissionInit (501027);
				num_temp = 501027;
					MissionTitle (new object[] {
					num_temp,
					true
					});
						break;
			case 394001:
				BaseUIActive ();
				break;
			// Four-step chain, 393001 to 393002 to 393003 to 393004 to 393005. Each close advances
			// one id, and only closing 393005 starts a mission.
			case 393001:
				num_cutscene = 393002;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, -200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			case 393002:
				num_cutscene = 393003;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, 200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			case 393003:
				num_cutscene = 393004;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, -200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			case 393004:
				num_cutscene = 393005;
				num_cutscenepage = 0;
					array = Master.Use.GetJournalLocal (Master.Use.GetJournal (num_cutscene).text).Split (separator, StringSplitOptions.None);
					text = string.Empty;
					text = "[202020]" + array [num_cutscenepage] + "[-]";
					lab_cutscene.text = text;
					spr_cutscene.enabled = true;
					tr_cutscenesub.localPosition = new Vector3 (0f, 200f, 0f);
						Time.timeScale = 0f;
						ok_cutscene = true;
						obj_cutscene.SetActive (true);
						num_uistate = 4;
						break;
			// Last link of the 393 chain. It starts mission 501029, spawns one building instance
			// at a fixed position and rotation, and plays a drop sound at the player.
			case 393005:
				BaseUIActive ();
				Master.GameData.MissionInit (501029);
				num_temp = 501029;
					MissionTitle (new object[] {
					num_temp,
					true
					});
					csManager.obj_this.SendMessage ("SendCustomAnalystics", "MillitaryBase");
					csManager.buildinginfo.building.SendMessage ("InstanceGen", message (new object[] {
						2,
						101,
						4,
						30,
						new Vector3 (-7.65f, 0f, -2.6f),
						new Vector3 (0f, -117f, 0f)
					}));
					csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
						"DropItem_0",
						csManager.tr_player,
						true,
						false
					}));
					break;
			// Any id not listed only restores the base UI, with no mission or journal change.
			default:
				panel_base.alpha = 1f;
				obj_base.SetActive (true);
					break;
			}
		}
	}
	/// <summary>
	/// Ending sequence: the player is frozen, three titles are shown one after another, then the
	/// final mission starts and movement is restored.
	/// </summary>
	private IEnumerator Ending_Co()
	{
		csManager.obj_player.SendMessage ("SetStop");
		// Real-time waits keep running even if Time.timeScale is 0.
		yield return new WaitForSecondsRealtime (2f);
		MissionTitle (Master.Use.GetLocal (1448));
		yield return new WaitForSecondsRealtime (7f);
		// Each title runs 4 + 2.5 = 6.5 seconds, and the 7 second gaps let each one finish before
		// the next starts.
		MissionTitle ("GarbeNor");
		yield return new WaitForSecondsRealtime (7f);
		MissionTitle (Master.Use.GetLocal (1447));
		yield return new WaitForSecondsRealtime (7f);
		// Calls BaseUIActive and SetMove only after the final title, so the player cannot act
		// during the credits-like titles.
		Master.GameData.MissionInit (501057);
		int num_temp = 501057;
		MissionTitle (new object[] {
			num_temp,
			true
		});
		BaseUIActive ();
		csManager.obj_player.SendMessage ("SetMove");
		csManager.obj_this.SendMessage ("SendCustomAnalystics", "End");
		yield break;
	}
	/// <summary>
	/// Shows arbitrary text as a title, with no mission lookup, sound or label refresh.
	/// </summary>
	private void MissionTitle(string str)
	{
		StartCoroutine ("MissionTitle_Co", str);
	}
	/// <summary>
	/// Timeline: fade in over 2.5 s, hold until 4 s, fade out over 2.5 s, and hide at 6.5 s. All
	/// timing is in real time.
	/// </summary>
	private IEnumerator MissionTitle_Co(string str)
	{
		obj_missiontitle.SetActive (true);
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<UILabel> ().text = str;
		// The alpha is zeroed before the tween so that no frame shows the text at its old opacity.
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<UILabel> ().alpha = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().duration = 2.5f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 1f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
		// The tween is reused for the fade out by swapping from and to, so the label ends at alpha
		// 0.
		yield return new WaitForSecondsRealtime (4f);
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().duration = 2.5f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 1f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
		// Waits out the full fade-out duration before hiding the object.
		yield return new WaitForSecondsRealtime (2.5f);
		obj_missiontitle.SetActive (false);
		yield break;
	}
	/// <summary>
	/// Rewrites lab_mission from the current mission and from journal progress.
	/// </summary>
	private void PlayerMissionSubUpdate()
	{
		// A tutorial value of 0 shows a fixed local string in place of any mission text.
		if (Master.Use.GetBI ().tutorial != 0) {
			int num_temp = 0;
			// The bound is inclusive, so ids 501000 through 501000 + Count are checked. The
			// highest id found in GMI wins. For example, with 501003 and 501006 present, num_temp
			// ends as 501006.
			for (int i = 0; i <= Master.BaseData.MissionList.Count; i++) {
				if (Master.Use.GMI ().ContainsKey ((501000 + i).ToString ())) {
					num_temp = 501000 + i;
				}
			}
			// 0 means no mission key was found, and the fallback text is shown.
			if (num_temp != 0) {
				int num_temp2 = 0;
				switch (num_temp) {
				case 501003:
					num_temp2 = 0;
					if (Master.Use.GJI ().ContainsKey ("308003")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308004")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308014")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("301009")) {
						num_temp2++;
					}
					// Progress is the number of the four journal keys present, shown in red. For
					// example, with 308003 and 301009 present, the suffix is "(2/4)".
					lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString () + "/4)[-]";
					break;
				case 501018:
					num_temp2 = 0;
					if (Master.Use.GJI ().ContainsKey ("308039")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308044")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308045")) {
						num_temp2++;
					}
                        // With all three keys, the progress line is replaced by a single local
                        // string.
                        if (num_temp2 >= 3)
                        {
                            lab_mission.text = Master.Use.GetLocal(691);
                        }
                        else
                        {
                            // While 308039 is missing, a hint is added. 303017 takes priority over
                            // 308038, and without either no hint is shown.
                            if (!Master.Use.GJI().ContainsKey("308039"))
                            {
                                if (Master.Use.GJI().ContainsKey("303017"))
                                {
                                    lab_mission.text = Master.Use.GetLocal(Master.Use.GetMission(num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString() + "/3)[-](" + Master.Use.GetLocal(1322) + ")";
                                }
                                else if (Master.Use.GJI().ContainsKey("308038"))
                                {
                                    lab_mission.text = Master.Use.GetLocal(Master.Use.GetMission(num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString() + "/3)[-](" + Master.Use.GetLocal(1321) + ")";
                                }
                                else
                                {
                                    lab_mission.text = Master.Use.GetLocal(Master.Use.GetMission(num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString() + "/3)[-]";
                                }
                            }
                            else
                            {
                                lab_mission.text = Master.Use.GetLocal(Master.Use.GetMission(num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString() + "/3)[-]";
                            }
                        }
                        break;
				case 501024:
					num_temp2 = 0;
					if (Master.Use.GJI ().ContainsKey ("308051")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308052")) {
						num_temp2++;
					}
					lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString () + "/2)[-]";
					break;
				// With 308055 present, a fixed local string replaces the mission text. The else
				// branch looks up the text with num_missiontemp.
				case 501026:
					if (Master.Use.GJI ().ContainsKey ("308055")) {
						lab_mission.text = Master.Use.GetLocal (1450);
					} else {
						lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_missiontemp).text);
					}
					break;
				case 501037:
					if (Master.Use.GJI ().ContainsKey ("308072")) {
						lab_mission.text = "[9e0d0d]" + Master.Use.GetLocal (1323) + "[-]";
					} else {
						lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text);
					}
					break;
				// Counting starts at 2, so the shown progress runs from 2/4 to 4/4 as 308063 and
				// 308068 appear.
				case 501038:
					num_temp2 = 2;
					if (Master.Use.GJI ().ContainsKey ("308063")) {
						num_temp2++;
					}
					if (Master.Use.GJI ().ContainsKey ("308068")) {
						num_temp2++;
					}
					lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString () + "/4)[-]";
					break;
				default:
					switch (num_temp) {
					case 501041:
						if (Master.Use.GJI ().ContainsKey ("308062")) {
							lab_mission.text = Master.Use.GetLocal (1451);
						} else {
							lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "(" + Master.Use.GetLocal (221) + ")";
						}
						break;
					case 501052:
						num_temp2 = 0;
						if (Master.Use.GJI ().ContainsKey ("308088")) {
							num_temp2++;
						}
						if (Master.Use.GJI ().ContainsKey ("308089")) {
							num_temp2++;
						}
						if (Master.Use.GJI ().ContainsKey ("308090")) {
							num_temp2++;
						}
						// Three of three keys switches to a fixed local string, and below that the
						// count is shown out of 3.
						if (num_temp2 >= 3) {
							lab_mission.text = Master.Use.GetLocal (1438);
						} else {
							lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "\n[9e0d0d](" + num_temp2.ToString () + "/3)[-]";
						}
						break;
					case 501057:
						lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text) + "\n";
						break;
					default:
						lab_mission.text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).text);
						break;
					}
					break;
				}
			} else {
				// Shown when the tutorial is over but no mission key was found in the scanned
				// range.
				lab_mission.text = Master.Use.GetLocal (894);
			}
		} else {
			lab_mission.text = Master.Use.GetLocal (438);
		}
	}
	/// <summary>
	/// Expects obj[0] as an int mission id and obj[1] as a bool that turns the start sound on or
	/// off.
	/// </summary>
	private void MissionTitle(object[] obj)
	{
		StartCoroutine ("MissionTitle_Co", obj);
	}
	/// <summary>
	/// Plays a start sound chosen by mission id, refreshes the mission list and progress label,
	/// then runs the same 6.5 second fade as the string version with the mission's localized title.
	/// </summary>
	private IEnumerator MissionTitle_Co(object[] obj)
	{
		// Unboxing casts: an element that is not a boxed int or bool throws here.
		int num_temp = (int)obj [0];
		// Ids are grouped into four sound variants, and any id not listed plays the default
		// variant.
		if ((bool)obj [1]) {
			switch (num_temp) {
			case 501037:
			case 501040:
			case 501044:
				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
					"Event_1",
					csManager.tr_player,
					true,
					false
				}));
				break;
			case 501011:
			case 501016:
			case 501021:
			case 501026:
			case 501029:
			case 501034:
			case 501041:
				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
					"Event_2",
					csManager.tr_player,
					true,
					false
				}));
				break;
			case 501012:
			case 501031:
			case 501039:
			case 501047:
			case 501054:
				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
					"Event_3",
					csManager.tr_player,
					true,
					false
				}));
				break;
			case 501006:
			case 501010:
			case 501024:
			case 501027:
			case 501030:
			case 501049:
			case 501056:
				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
					"Event_4",
					csManager.tr_player,
					true,
					false
				}));
				break;
			default:
				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[] {
					"Event_0",
					csManager.tr_player,
					true,
					false
				}));
				break;
			}
		}
		// The mission list position is reset to 1 before the reset and refresh, so the list opens
		// at its start.
		num_missionlistpos = 1;
		MissionListReset ();
		// Run after MissionInit in the callers, so the newly registered mission is found by the id
		// scan.
		PlayerMissionSubUpdate ();
		obj_missiontitle.SetActive (true);
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<UILabel> ().text = Master.Use.GetLocal (Master.Use.GetMission (num_temp).title);
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<UILabel> ().alpha = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().duration = 2.5f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 1f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
		// Real-time wait, so the title keeps timing while a cutscene has the clock paused.
		yield return new WaitForSecondsRealtime (4f);
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().duration = 2.5f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 1f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 0f;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
		obj_missiontitle.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
		yield return new WaitForSecondsRealtime (2.5f);
		obj_missiontitle.SetActive (false);
		yield break;
	}
	/// <summary>
	/// Hides the title at once and stops it.
	/// </summary>
	private void MissionTitleStop()
	{
		obj_missiontitle.SetActive (false);
		// Stopping by name ends every running MissionTitle_Co started by name on this component,
		// whichever overload started it.
		StopCoroutine ("MissionTitle_Co");
	}
	private void TutorialCutScene(bool ok_cut)
	{
    }
	
	/// <summary>
	/// Forwards the close to the manager object's CloseTuto by SendMessage.
	/// </summary>
	private void TutorialClose()
	{
		csManager.obj_this.SendMessage ("CloseTuto");
	}
	
	/// <summary>
	/// Opens the letter-code panel only when num_uistate is 3. obj[0] must be an int mode and
	/// obj[1] the Transform that SecretUpdate measures distance from.
	/// </summary>
	private void SecretKeyOpen(object[] obj)
	{
        // In any other UI state the call does nothing, so no partial state is set.
        if (num_uistate == 3)
        {
            LeftClose(true);
            PlayerMessageClose();
            PlayerMoveDeActive();
            ok_secretkey = true;
            obj_secretkey.SetActive(true);
            // Mode 1 also sets the state label text, while other modes leave that label as it was.
            num_secretactive = (int)obj[0];
            tr_secret = (Transform)obj[1];
            if (num_secretactive == 1)
            {
                obj_secretkey.transform.Find("Label_State").GetComponent<UILabel>().text = Master.Use.GetLocal(1195);
            }
            // Slots 1 to 8 are reset to A and index 0 is never touched, so lab_secrettext needs at
            // least 9 entries.
            for (int i = 1; i <= 8; i++)
            {
                this.lab_secrettext[i].text = "A";
            }
            // Started by name with argument 28, alongside the menu button setup that uses 23.
            base.StartCoroutine("HelpSubOpen_Co", 28);
            this.TotalMenuButtonNum(23);
        }
    }
	/// <summary>
	/// Steps one slot's letter forward, using character codes 65 to 90 (A to Z).
	/// </summary>
	private void SecretKeyUp(int num_temp)
	{
		// Only the first character of the label is read, so the label must not be empty.
		int num = Convert.ToInt32 (this.lab_secrettext [num_temp].text [0]);
		num++;
		// Wraps Z to A: for example, 'Z' is 90, 90 + 1 = 91 > 90, and the slot becomes 65, 'A'.
		if (num > 90) {
			num = 65;
		}
		this.lab_secrettext [num_temp].text = Convert.ToChar (num).ToString ();
	}
	/// <summary>
	/// Mirror of SecretKeyUp: steps the letter back and wraps A to Z.
	/// </summary>
	private void SecretKeyDown(int num_temp)
	{
		int num = Convert.ToInt32 (this.lab_secrettext [num_temp].text [0]);
		num--;
		// For example, 'A' is 65, 65 - 1 = 64 < 65, and the slot becomes 90, 'Z'.
		if (num < 65) {
			num = 90;
		}
		this.lab_secrettext [num_temp].text = Convert.ToChar (num).ToString ();
	}
	/// <summary>
	/// Closes the right panel when the player leaves a rectangle around tr_secret on the x and z
	/// axes; height is ignored.
	/// </summary>
	private void SecretUpdate()
	{
		float num = Mathf.Abs (csManager.tr_player.position.x - this.tr_secret.position.x);
		float num2 = Mathf.Abs (csManager.tr_player.position.z - this.tr_secret.position.z);
		// Limits stay 0 for any mode other than 1, so any nonzero x or z offset closes the panel.
		float num3 = 0f;
		float num4 = 0f;
		if (num_secretactive == 1) {
				num3 = 8f;
				num4 = 4f;
		}
		// In mode 1 the half-widths are 8 on x and 4 on z. For example, an offset of dx = 9 closes
		// the panel, while dx = 3 with dz = 5 also closes it through the z check.
		if (num > num3) {
			RightClose ();
		} else if (num2 > num4) {
			RightClose ();
		}
	}
}
