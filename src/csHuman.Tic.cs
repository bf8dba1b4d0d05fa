/*
 * Runs per-tick movement and survival logic for a character whose stats are read and written
 * through Master.Use.CCDH(num_mychar). MovingSpeed turns the current action and sub-action into
 * speed, turningSpeed and animator parameters, and returns the movement state in effect.
 * ActiveHumanTic takes a state and a time step, updates hunger, life, stamina and mental by
 * per-state rates and buffs, clamps them, and starts the death coroutine at zero life. It sets
 * ok_run, which WalkAndRun reads to turn running into walking, and speed_walkadd, which the next
 * MovingSpeed call multiplies into speed. ActivePlayerTic drains mental under heavy mist.
 */
using UnityEngine;
using JsonFx.Json;
using Pathfinding;

using ActionState = csHuman.ActionState;
using ActionStateSub = csHuman.ActionStateSub;


//def function
public partial class csHuman : AIPath
{

	//----
	//main
	//----
	public ActionState MovingSpeed ()
	{
		// Returned when no branch assigns a state, so Melee outside ReadyWeapon, Gun, Delay and
		// unlisted actions such as Dead all report Idle.
		ActionState action = ActionState.Idle;
		// Animator playback value. It stays 0 when this_actionbefore is not Idle, Walk or Run, and
		// in that case speed and turningSpeed also keep their previous values.
		float num = 0f;
		// Idle, Walk, Run
		if (this_action == ActionState.Idle || this_action == ActionState.Walk || this_action == ActionState.Run) {
			// Idle uses the walk rate. Dividing by 3 normalizes playback: walkspeed 3 with both
			// multipliers at 1 gives speed 3 and MovingSpeed 1. Runs divide by 7 instead, so
			// runspeed 7 also gives 1.
			if (this_action == ActionState.Idle || this_action == ActionState.Walk) {
				// speed_walkadd is reset to 1 and then set by lowtype 6 or 7 buffs in
				// ActiveHumanTic; speed_walkslow multiplies in the same way.
				speed = Master.Use.CCDH (num_mychar).walkspeed * speed_walkadd * speed_walkslow;
				turningSpeed = 7f;
				num = speed / 3f;
			} else if (this_action == ActionState.Run){
				speed = Master.Use.CCDH (num_mychar).runspeed * speed_walkadd * speed_walkslow;
				turningSpeed = 12f;
				num = speed / 7f;
			}
			// MovingState takes the enum's integer value, so reordering ActionState changes what
			// the animator receives. While ok_movedir is true, 0 is sent instead, but speed is
			// still set.
			if (!ok_movedir) {
				ani_this.SetInteger ("MovingState", (int)this_action);
			} else {
				ani_this.SetInteger ("MovingState", 0);
			}
			ani_this.SetFloat ("MovingSpeed", num);
			action = this_action;
		// Melee
		} else if (this_action == ActionState.Melee) {
			// Only ReadyWeapon keeps moving, using the movement before the attack
			// (this_actionbefore) for speed and animation. Other melee sub-states set MovingState
			// 0 and report Idle without touching speed.
			if (this_actionsub == ActionStateSub.ReadyWeapon) {
				if (this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
					speed = Master.Use.CCDH (num_mychar).walkspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 7f;
					num = speed / 3f;
				} else if (this_actionbefore == ActionState.Run){
					speed = Master.Use.CCDH (num_mychar).runspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 12f;
					num = speed / 7f;
				}
				if (!ok_movedir) {
					ani_this.SetInteger ("MovingState", (int)this_actionbefore);
				} else {
					ani_this.SetInteger ("MovingState", 0);
				}
				ani_this.SetFloat ("MovingSpeed", num);
				action = this_actionbefore;
			} else {
				ani_this.SetInteger ("MovingState", 0);
			}
		// Gun
		} else if (this_action == ActionState.Gun) {
			// Gun sets MovingState 0 and reports Idle; speed keeps whatever was last set.
			ani_this.SetInteger ("MovingState", 0);
		// ActiveObj, DropObj
		} else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
			// Move sub-states reuse the pre-action pace, exactly as melee ReadyWeapon does.
			if (this_actionsub == ActionStateSub.ActiveObjMove || this_actionsub == ActionStateSub.DropObjMove) {
				if (this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
					speed = Master.Use.CCDH (num_mychar).walkspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 7f;
					num = speed / 3f;
				} else if (this_actionbefore == ActionState.Run){
					speed = Master.Use.CCDH (num_mychar).runspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 12f;
					num = speed / 7f;
				}
				if (!ok_movedir) {
					ani_this.SetInteger ("MovingState", (int)this_actionbefore);
				} else {
					ani_this.SetInteger ("MovingState", 0);
				}
				ani_this.SetFloat ("MovingSpeed", num);
				action = this_actionbefore;
			} else if (this_actionsub == ActionStateSub.ActiveObjActive || this_actionsub == ActionStateSub.DropObjActive) {
				ani_this.SetInteger ("MovingState", 0);
				action = this_actionbefore;
			}
		// Trade
		} else if (this_action == ActionState.Trade) {
			// TradeMove and TradeActive mirror the ActiveObj move and active branches.
			if (this_actionsub == ActionStateSub.TradeMove) {
				if (this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
					speed = Master.Use.CCDH (num_mychar).walkspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 7f;
					num = speed / 3f;
				} else if (this_actionbefore == ActionState.Run) {
					speed = Master.Use.CCDH (num_mychar).runspeed * speed_walkadd * speed_walkslow;
					turningSpeed = 12f;
					num = speed / 7f;
				}
				if (!ok_movedir) {
					ani_this.SetInteger ("MovingState", (int)this_actionbefore);
				} else {
					ani_this.SetInteger ("MovingState", 0);
				}
				ani_this.SetFloat ("MovingSpeed", num);
				action = this_actionbefore;
			} else if (this_actionsub == ActionStateSub.TradeActive) {
				ani_this.SetInteger ("MovingState", 0);
				action = this_actionbefore;
			}
		} else if (this_action == ActionState.Sit) {
			// Sit changes neither the animator nor speed, and it reports Sit itself.
			action = this_action;
		// Delay
		} else if (this_action == ActionState.Delay) {
			ani_this.SetInteger ("MovingState", 0);
		}

		// Character "2" always turns at the run rate, overriding any value chosen above.
		if (num_mychar == "2") {
			turningSpeed = 12f;
		}

		return action;

	}


	// player
	public void ActivePlayerTic (float time)
	{

		// This applies only when GetPI().inout is 1 and the current mist intensity is at least 4.
		// The drain uses the intensity three states lower: if MistInten(miststate - 3) returned 2,
		// a time of 1 removes 0.03 mental. Unlike ActiveHumanTic, time is not scaled by 10 here.
		if (Master.Use.GetPI ().inout == 1 && Master.Use.GetEI ().MistInten (Master.Use.GetEI ().miststate) >= 4f) {
			GetMental (-(time * ((Master.Use.GetEI ().MistInten (Master.Use.GetEI ().miststate - 3)) * 0.015f)));
		}

	}


	// human tic
	public void ActiveHumanTic (ActionState state_moving, float time)
	{

		// All rates below assume the scaled step, so a 0.02 step becomes 0.2.
		time = time * 10f;

		// Each case drains steminahungry first. If it is still non-negative, life, lifewound and
		// stemina recover, faster when ok_restore is set. Otherwise lifewound falls and GetMental
		// gets a negative amount. When ok_inout is false and heatcostume is 0, RainInten scales
		// drains up and recoveries down. Run drains stemina instead of restoring it. Any other
		// state skips this switch.
		switch (state_moving)
		{

			// Sit has the lowest hunger drain (0.1) and the highest recovery (2 for life, 3 for
			// stamina). With weather applied, RainInten 1, steminahungrydec 1 and a scaled time of
			// 1, hunger drops by 0.1 × 1.3 = 0.13.
			case ActionState.Sit:
			if (!ok_inout) {
				if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.1f * time * (1f + 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
				} else {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.1f * time;
				}
			} else {
				Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.1f * time;
			}
			// The check follows the drain, so a step that crosses zero already takes the starving
			// branch. Without ok_restore, only stemina recovers, at rate 0.5.
			if (Master.Use.CCDH (num_mychar).steminahungry >= 0f) {
				if (ok_restore) {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 2f * time * (1f - 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.4f * time * (1f - 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 3f * time * (1f - 0.5f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 2f * time;
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.4f * time;
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 3f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 2f * time;
						Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.4f * time;
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 3f * time;
					}
				} else {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time * (1f - 0.4f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
					}
				}
			} else if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
				// When starving, lifewound falls; lifewound is the later cap on life.
				// steminahungry stays negative here until the clamp section floors it.
				if (!ok_inout) {
					if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.15f * time * (1f + 0.1f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
					} else {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.15f * time;
					}
				} else {
					Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.15f * time;
				}
				GetMental (-(0.01f * time));
			}
			break;

			// Idle drains hunger at 0.2 and restores life at 1.15.
			case ActionState.Idle:
			if (!ok_inout) {
				if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.2f * time * (1f + 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
				} else {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.2f * time;
				}
			} else {
				Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.2f * time;
			}
			if (Master.Use.CCDH (num_mychar).steminahungry >= 0f) {
				if (ok_restore) {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							// With weather applied, lifewound recovers at 0.125 and stamina at
							// 1.0, versus 0.15 and 1.25 in the unscaled branches below.
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 1.15f * time * (1f - 0.25f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.125f * time * (1f - 0.25f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 1f * time * (1f - 0.45f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 1.15f * time;
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.15f * time;
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 1.25f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 1.15f * time;
						Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.15f * time;
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 1.25f * time;
					}
				} else {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time * (1f - 0.4f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
					}
				}
			} else if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
				// Idle resets a negative steminahungry to 0 at once; the other cases leave that to
				// the clamp section.
				Master.Use.CCDH (num_mychar).steminahungry = 0f;
				if (!ok_inout) {
					if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.25f * time * (1f + 0.15f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
					} else {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.25f * time;
					}
				} else {
					Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.25f * time;
				}
				GetMental (-(0.015f * time));
			}
			break;

			// Walk drains hunger at 0.35, and at RainInten 1 rain raises this by 1.5×. Recovery
			// rates fall to 0.75.
			case ActionState.Walk:
			if (!ok_inout) {
				if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.35f * time * (1f + 0.5f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
				} else {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.35f * time;
				}
			} else {
				Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.35f * time;
			}
			if (Master.Use.CCDH (num_mychar).steminahungry >= 0f) {
				if (ok_restore) {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 0.75f * time * (1f - 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.075f * time * (1f - 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.75f * time * (1f - 0.5f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 0.75f * time;
							Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.075f * time;
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.75f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).life += Master.Use.CCDH (num_mychar).lifeinc * 0.75f * time;
						Master.Use.CCDH (num_mychar).lifewound += Master.Use.CCDH (num_mychar).lifeinc * 0.075f * time;
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.75f * time;
					}
				} else {
					if (!ok_inout) {
						if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time * (1f - 0.4f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
						} else {
							Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
						}
					} else {
						Master.Use.CCDH (num_mychar).stemina += Master.Use.CCDH (num_mychar).steminainc * 0.5f * time;
					}
				}
			} else if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
				if (!ok_inout) {
					if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
						// Starving with weather costs 0.4 × the rain factor, versus 0.3 in the
						// other branches.
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.4f * time * (1f + 0.2f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
					} else {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.3f * time;
					}
				} else {
					Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.3f * time;
				}
				GetMental (-(0.02f * time));
			}
			break;

			// Run restores nothing. With weather applied, hunger drains at 0.7 × (1 + 0.65 ×
			// rain); otherwise at 0.5.
			case ActionState.Run:
			if (!ok_inout) {
				if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.7f * time * (1f + 0.65f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
				} else {
					Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.5f * time;
				}
			} else {
				Master.Use.CCDH (num_mychar).steminahungry -= Master.Use.CCDH (num_mychar).steminahungrydec * 0.5f * time;
			}
			if (Master.Use.CCDH (num_mychar).steminahungry >= 0f) {
				if (!ok_inout) {
					if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
						// Stamina loss is a flat amount not scaled by steminainc. A scaled time of
						// 1 removes 0.15, or 0.175 × (1 + 0.5 × rain) with weather applied.
						Master.Use.CCDH (num_mychar).stemina -= 0.175f * time * (1f + 0.5f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
					} else {
						Master.Use.CCDH (num_mychar).stemina -= 0.15f * time;
					}
				} else {
					Master.Use.CCDH (num_mychar).stemina -= 0.15f * time;
				}
			} else if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
				if (!ok_inout) {
					if (Master.Use.CCDH (num_mychar).heatcostume == 0) {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.6f * time * (1f + 0.3f * Master.Use.GetEI ().RainInten (Master.Use.GetEI ().rainstate));
					} else {
						Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.5f * time;
					}
				} else {
					Master.Use.CCDH (num_mychar).lifewound -= Master.Use.CCDH (num_mychar).lifeinc * 0.5f * time;
				}
				GetMental (-(0.04f * time));
			}
			break;

		}

		// ok_run uses a gap between thresholds: it clears below 5% of steminamax and sets again
		// only above 15%. With steminamax 100, running stops under 5 and resumes over 15, so the
		// flag doesn't flip every tick. The player ("1") gets a system text when it clears.
		if (ok_run) {
			if (Master.Use.CCDH (num_mychar).stemina < Master.Use.CCDH (num_mychar).steminamax * 0.05f) {
				ok_run = false;
				if (num_mychar == "1") {
					csManager.obj_uiboss.SendMessage ("ActiveSystemText", Master.Use.GetLocal (545));
				}
			}
		} else {
			if (Master.Use.CCDH (num_mychar).stemina > Master.Use.CCDH (num_mychar).steminamax * 0.15f) {
				ok_run = true;
			}
		}

		//buff
		speed_walkadd = 1f;
		// speed_walkadd, reset to 1 just above, is set again only by a lowtype 6 or 7 buff, so the
		// speed change ends with the buff. If several such buffs exist, the last one in the list
		// wins.
		if (Master.Use.CCDH (num_mychar).buff.Count > 0) {
			int jj;
			float num_tempplus, num_mult;
			for (jj = 0; jj < Master.Use.CCDH (num_mychar).buff.Count; jj ++) {

				// Each buff's amount is effect × 0.002 × time × level; effect 50, level 2 and a
				// scaled time of 1 give 0.2.
				num_tempplus = (float)Master.Use.CCDH (num_mychar).buff [jj].effect * 0.002f * time;

				num_tempplus = num_tempplus * Master.Use.CCDH (num_mychar).buff [jj].level;

				// goodbad 1 keeps the sign, 2 negates it, and other values leave it unchanged. For
				// the player, achi_buff and achi_debuff shift these factors: achi_debuff 0.2 makes
				// the factor -0.8, which shrinks the harm.
				if (num_mychar == "1") {
					switch (Master.Use.CCDH (num_mychar).buff [jj].goodbad) 
					{
						case 1:
							num_tempplus = num_tempplus * (1f + Master.Use.CCDH (num_mychar).AHD.achi_buff);
						break;
						case 2:
							num_tempplus = num_tempplus * (-1f + Master.Use.CCDH (num_mychar).AHD.achi_debuff);
						break;
					}
				} else {
					switch (Master.Use.CCDH (num_mychar).buff [jj].goodbad)
					{
						case 1:
							num_tempplus = num_tempplus * 1f;
						break;
						case 2:
							num_tempplus = num_tempplus * -1f;
						break;
					}
				}

				// lowtype picks the target: 1 life, 2 lifewound, 3 stemina, 4 steminahungry at
				// 60%, 5 mental, 6 and 7 speed. For 8 and 9, only negative amounts apply, after
				// the bioreg reduction; they hit lifewound, and stemina too for 8.
				switch (Master.Use.CCDH (num_mychar).buff [jj].lowtype) 
				{
					case 1:
						Master.Use.CCDH (num_mychar).life += num_tempplus;
					break;
					case 2:
						Master.Use.CCDH (num_mychar).lifewound += num_tempplus;
					break;
					case 3:
						Master.Use.CCDH (num_mychar).stemina += num_tempplus;
					break;
					case 4:
						Master.Use.CCDH (num_mychar).steminahungry += num_tempplus * 0.6f;
					break;
					case 5:
					// Only negative mental changes are softened, and they always use character
					// "1"'s willpower, whatever num_mychar is. A total willpower of 100 gives a
					// factor of 0.7. From 334 on, the factor is 0 or less and the drain is
					// cancelled.
					if (num_tempplus < 0f) {
						num_mult = 1f - (Master.Use.CCDH ("1").state_willpower + Master.Use.CCDH ("1").AHD.achi_willpower) * 0.003f;
						if (num_mult > 0f) {
							num_tempplus = num_tempplus * num_mult;
						} else {
							num_tempplus = 0f;
						}
					}
					 	Master.Use.CCDH (num_mychar).mental += num_tempplus;
					break;
					case 6:
						// An amount of 0.2 gives 1.2× walk and run speed in MovingSpeed; a
						// negative amount slows the character.
						speed_walkadd = 1f + num_tempplus;
					break;
					case 7:
						speed_walkadd = 1f + num_tempplus;
					break;
					case 8:
						// bioreg 0.25 keeps 75% of the amount, and a positive result is then
						// ignored.
						num_tempplus = num_tempplus * (1f - Master.Use.CCDH (num_mychar).bioreg);
						if (num_tempplus < 0f) {
							Master.Use.CCDH (num_mychar).lifewound += num_tempplus;
							Master.Use.CCDH (num_mychar).stemina += num_tempplus;
						}
					break;
					case 9:
						num_tempplus = num_tempplus * (1f - Master.Use.CCDH (num_mychar).bioreg);
						if (num_tempplus < 0f) {
							Master.Use.CCDH (num_mychar).lifewound += num_tempplus;
						}
					break;
				}

				// effecttime counts down in the same scaled units as the rates.
				Master.Use.CCDH (num_mychar).buff [jj].effecttime -= time;

			}

			bool ok_break;
			// Each RemoveBuff call restarts the scan from index 0, so no index is used after a
			// removal. The loop ends once a full pass finds no expired buff.
			do {
				ok_break = true;
				//buff list remove
				for (jj = 0; jj < Master.Use.CCDH (num_mychar).buff.Count; jj ++) {
					if (Master.Use.CCDH (num_mychar).buff [jj].effecttime <= 0f) {
						Master.Use.CCDH (num_mychar).RemoveBuff (jj);
						ok_break = false;
						break;
					}
				}
			} while (!ok_break);
		} else {
			// Hunger lowers mental here only when no buff is active. When ok_inout is false, mist
			// reduces the loss: MistInten 1 cuts it to 70%.
			if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
				if (!ok_inout) {
					Master.Use.CCDH (num_mychar).mental -= Master.Use.CCDH (num_mychar).mentalinc * 0.3f * time * (1f - 0.3f * Master.Use.GetEI ().MistInten (Master.Use.GetEI ().miststate));
				} else {
					Master.Use.CCDH (num_mychar).mental -= Master.Use.CCDH (num_mychar).mentalinc * 0.3f * time;
				}
			}
		}


		// For the player only: while GMI holds key 501045 but not 501047 and buff 10 is inactive,
		// GetBuff(19, 1) is called on every tick.
		if ((num_mychar == "1") && (Master.Use.GMI ().ContainsKey ("501045")) && (!Master.Use.GMI ().ContainsKey ("501047")) && (!Master.Use.CCDH ("1").ActiveBuff (10))) {
			Master.Use.CCDH ("1").GetBuff (19, 1);
		}


		//control
		if (Master.Use.CCDH (num_mychar).steminahungry > Master.Use.CCDH (num_mychar).steminamax) {
			Master.Use.CCDH (num_mychar).steminahungry = Master.Use.CCDH (num_mychar).steminamax;
		}
		// This runs after the steminahungry cap so stemina is bounded by the final value. Hungry
		// 120, stemina 110 and max 100 end as 100 and 100. In the reverse order, stemina would
		// stay at 110.
		if (Master.Use.CCDH (num_mychar).stemina > Master.Use.CCDH (num_mychar).steminahungry) {
			Master.Use.CCDH (num_mychar).stemina = Master.Use.CCDH (num_mychar).steminahungry;
		}
		if (Master.Use.CCDH (num_mychar).lifewound > Master.Use.CCDH (num_mychar).lifemax) {
			Master.Use.CCDH (num_mychar).lifewound = Master.Use.CCDH (num_mychar).lifemax;
		}
		// life is bounded by lifewound the same way, after lifewound's own cap.
		if (Master.Use.CCDH (num_mychar).life > Master.Use.CCDH (num_mychar).lifewound) {
			Master.Use.CCDH (num_mychar).life = Master.Use.CCDH (num_mychar).lifewound;
		}
		if (Master.Use.CCDH (num_mychar).mental > Master.Use.CCDH (num_mychar).mentalmax) {
			Master.Use.CCDH (num_mychar).mental = Master.Use.CCDH (num_mychar).mentalmax;
		}

		// Negative results from drains, buffs or caps are floored at 0, so no stat leaves the tick
		// below 0.
		if (Master.Use.CCDH (num_mychar).steminahungry < 0f) {
			Master.Use.CCDH (num_mychar).steminahungry = 0f;
		}
		if (Master.Use.CCDH (num_mychar).stemina < 0f) {
			Master.Use.CCDH (num_mychar).stemina = 0f;
		}
		if (Master.Use.CCDH (num_mychar).lifewound < 0f) {
			Master.Use.CCDH (num_mychar).lifewound = 0f;
		}
		if (Master.Use.CCDH (num_mychar).life < 0f) {
			Master.Use.CCDH (num_mychar).life = 0f;
		}
		if (Master.Use.CCDH (num_mychar).mental < 0f) {
			Master.Use.CCDH (num_mychar).mental = 0f;
		}

		// While buff 10 is active, the player's life and lifewound are set to 10 each tick, even
		// if they were higher, and death is not checked. Otherwise, life or lifewound at 0 starts
		// Dead_Co once, guarded by this_action != Dead.
		if (num_mychar == "1") {
			if (!Master.Use.CCDH ("1").ActiveBuff (10)) {
				if (((Master.Use.CCDH (num_mychar).life <= 0f) || (Master.Use.CCDH (num_mychar).lifewound <= 0f)) && (this_action != ActionState.Dead)) {
					StartCoroutineD ("Dead_Co");
					return;
				}
			} else {
				Master.Use.CCDH (num_mychar).life = 10f;
				Master.Use.CCDH (num_mychar).lifewound = 10f;
				return;
			}
		} else {
			// Other characters have no buff exemption.
			if (((Master.Use.CCDH (num_mychar).life <= 0f) || (Master.Use.CCDH (num_mychar).lifewound <= 0f)) && (this_action != ActionState.Dead)) {
				StartCoroutineD ("Dead_Co");
				return;
			}
		}

	}


	// walk and run
	void WalkAndRun ()
	{
		// When ok_run is false, Run becomes Walk. For actions that resume a previous movement,
		// this_actionbefore becomes Walk so MovingSpeed uses walk speed; Idle, Sit, Trade and
		// others are left as they are.
		if (!ok_run) {
			// The player is notified when both the current and previous action are Run, before the
			// two fields are overwritten below.
			if ((num_mychar == "1" && this_action == ActionState.Run) && this_actionbefore == ActionState.Run) {
				csManager.obj_uiboss.SendMessage ("ActiveSystemText", Master.Use.GetLocal (545));
			}
			if (this_action == ActionState.Melee || this_action == ActionState.Gun || this_action == ActionState.ActiveObj || this_action == ActionState.DropObj || this_action == ActionState.Walk) {
				this_actionbefore = ActionState.Walk;
			} else if (this_action == ActionState.Run) {
				this_action = ActionState.Walk;
				this_actionbefore = ActionState.Walk;
			}
		}
	}


}
