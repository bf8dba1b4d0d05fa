/*
 * Runs two crafting panels. The ammo panel lets the player pick carried type-2 items of index 1 to
 * 5 in steps of 10 and turns them into one new item of index 39. The bench panel is a 3x3
 * sliding-tile board that must be put back in order. For ammo, AmmoDecompositionInfo resets the
 * picks in num_ammodecomposition, AmmoDecomposition adds a step of 10, AmmoDecompositionInfoText
 * trims picks to what is still carried and sets the OK button, and AmmoDecompositionOk needs two
 * calls, the first only arming through num_ammodecomcount. For the bench, BombBenchInfo scrambles
 * num_bombmove by random moves of tile 7, BombProductionMove highlights or swaps tiles,
 * BombProduction_Co animates each swap, and BombBenchInfoText enables OK from the tile order plus
 * GJI keys or carried counts of index 37, 38 and 39.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class csUI : MonoBehaviour
{
 #region 对应弹药分解台
 /// <summary>
 /// Clears slot 0, the running output total, slots 1 to 5, the amounts picked per ammo index, and
 /// their labels, so the arrays need at least six entries. The OK collider is switched off, its
 /// label gets color_set[3], and num_ammodecomcount returns to 0, so the next OK press only arms
 /// the confirm.
 /// </summary>
 private void  AmmoDecompositionInfo()   // 枪枝分解开启
 {
  for(int i=0; i<=5; i++)
  {
   num_ammodecomposition[i]=0;
   lab_ammodecomposition[i].text=num_ammodecomposition[i].ToString();

  }
  num_ammodecomcount=0;

  obj_ammo.transform.Find("DecompositionSub/Button_Ok").GetComponent<BoxCollider>().enabled=false;
  obj_ammo.transform.Find("DecompositionSub/Button_Ok/Label").GetComponent<UILabel>().color=color_set[3];
 }

 /// <summary>
 /// Recounts what is carried and shrinks any pick that now exceeds it, then sets the OK button from
 /// the total. It never raises a pick; only AmmoDecomposition does that.
 /// </summary>
 private void  AmmoDecompositionInfoText()   // 枪枝分解状态说明
 {
  // Slot 0 stays unused here. Slots 1 to 5 get the summed amounts of every carried type-2 item
  // with that index, so several stacks of one index add up, and other indexes are ignored.
  int[] num_newtemp=new int[6] {0,0,0,0,0,0};      // 初始清除
   for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
   {
    if(Master.Use.GID(Master.Use.CCDH("1").carryitem[i]).itemtype==2)
    {
     switch(Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).index)
     {
      case 1:
       num_newtemp[1]+=Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
       break;
      case 2:
       num_newtemp[2]+=Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
       break;
      case 3:
       num_newtemp[3]+=Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
       break;
      case 4:
       num_newtemp[4]+=Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
       break;
      case 5:
       num_newtemp[5]+=Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
       break;
     }
    }
   }

  // [计数器调整开始]
  if(num_newtemp[1]-num_ammodecomposition[1]<0)
  {
   // Removes whole steps of 10 until the pick fits the carried count rounded down to 10, and takes
   // each step's yield back off slot 0. Example: 30 picked with 15 now carried gives 3 - 1 = 2
   // steps, leaving 10 picked and 20 off the total.
   int num_count=(num_ammodecomposition[1]/10)-(num_newtemp[1]/10);
   for(int i=0; i<num_count; i++)
   {
    num_ammodecomposition[1]-=10;
    num_ammodecomposition[0]-=10;
   }
   lab_ammodecomposition[1].text=num_ammodecomposition[1].ToString();
  }
  if(num_newtemp[2]-num_ammodecomposition[2]<0)
  {
   int num_count=(num_ammodecomposition[2]/10)-(num_newtemp[2]/10);
   for(int i=0; i<num_count; i++)
   {
    num_ammodecomposition[2]-=10;
    // Each 10 of index 2 is worth 14 in slot 0, the same rate AmmoDecomposition adds, so slot 0
    // stays the sum of steps times rate. The rates for indexes 1 to 5 are 10, 14, 16, 18 and 14.
    num_ammodecomposition[0]-=14;
   }
   lab_ammodecomposition[2].text=num_ammodecomposition[2].ToString();

  }
  if(num_newtemp[3]-num_ammodecomposition[3]<0)
  {
   int num_count=(num_ammodecomposition[3]/10)-(num_newtemp[3]/10);
   for(int i=0; i<num_count; i++)
   {
    num_ammodecomposition[3]-=10;
    num_ammodecomposition[0]-=16;
   }
   lab_ammodecomposition[3].text=num_ammodecomposition[3].ToString();

  }
  if(num_newtemp[4]-num_ammodecomposition[4]<0)
  {
   int num_count=(num_ammodecomposition[4]/10)-(num_newtemp[4]/10);
   for(int i=0; i<num_count; i++)
   {
    num_ammodecomposition[4]-=10;
    num_ammodecomposition[0]-=18;
   }
   lab_ammodecomposition[4].text=num_ammodecomposition[4].ToString();

  }
  if(num_newtemp[5]-num_ammodecomposition[5]<0)
  {
   int num_count=(num_ammodecomposition[5]/10)-(num_newtemp[5]/10);
   for(int i=0; i<num_count; i++)
   {
    num_ammodecomposition[5]-=10;
    // Index 5 uses the rate 14, matching case 5 in AmmoDecomposition, so both places must change
    // together.
    num_ammodecomposition[0]-=14;
   }
   lab_ammodecomposition[5].text=num_ammodecomposition[5].ToString();

  }
  // [计数器调整结束]

  if(num_ammodecomposition[0]>0)
  {
   // A positive total makes OK clickable. The label colour then shows whether the first press has
   // armed it (num_ammodecomcount not 0) or not.
   obj_ammo.transform.Find("DecompositionSub/Button_Ok").GetComponent<BoxCollider>().enabled=true;

   if(num_ammodecomcount==0)
    obj_ammo.transform.Find("DecompositionSub/Button_Ok/Label").GetComponent<UILabel>().color=color_set[3];
   else
    obj_ammo.transform.Find("DecompositionSub/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
  }
  else
  {
   // With nothing picked, the button is disabled and its label gets color_set[4], unlike the
   // color_set[3] used right after a reset.
   obj_ammo.transform.Find("DecompositionSub/Button_Ok").GetComponent<BoxCollider>().enabled=false;
   obj_ammo.transform.Find("DecompositionSub/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
  }

  // Slot 0's label is refreshed last so it shows the total after any trimming above.
  lab_ammodecomposition[0].text=num_ammodecomposition[0].ToString();
 }

 /// <summary>
 /// Adds one step of 10 for ammo index num_temp (1 to 5) only when the carried amount exceeds the
 /// current pick by at least 10, and adds that index's yield to slot 0. Example for index 2 with 25
 /// carried: picking 0 to 10 adds 14, 10 to 20 adds 14 more, then 25 - 20 = 5 blocks a third step.
 /// </summary>
 private void AmmoDecomposition(int num_temp)   // 枪枝分解计数器
 {
  int num_current=0;
  string newitemid=string.Empty;
  switch(num_temp)
  {
   case 1:
    for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
    {
     newitemid=Master.Use.CCDH("1").carryitem[i];
     if(Master.Use.GID(newitemid).itemtype==2 && Master.Use.GIDU(newitemid).index==1)
     {
      num_current+=Master.Use.GIDU(newitemid).amount;
     }
    }
    // The check uses the carried total counted just now, so a pick cannot grow past the inventory
    // at the moment of the press.
    if(num_current-num_ammodecomposition[num_temp]>=10)
    {
     num_ammodecomposition[num_temp]+=10;
     num_ammodecomposition[0]+=10;
    }
   break;
   case 2:
    for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
    {
     newitemid=Master.Use.CCDH("1").carryitem[i];
     if(Master.Use.GID(newitemid).itemtype==2 && Master.Use.GIDU(newitemid).index==2)
     {
      num_current+=Master.Use.GIDU(newitemid).amount;
     }
    }
    if(num_current-num_ammodecomposition[num_temp]>=10)
    {
     num_ammodecomposition[num_temp]+=10;
     num_ammodecomposition[0]+=14;
    }
   break;
   case 3:
    for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
    {
     newitemid=Master.Use.CCDH("1").carryitem[i];
     if(Master.Use.GID(newitemid).itemtype==2 && Master.Use.GIDU(newitemid).index==3)
     {
      num_current+=Master.Use.GIDU(newitemid).amount;
     }
    }
    if(num_current-num_ammodecomposition[num_temp]>=10)
    {
     num_ammodecomposition[num_temp]+=10;
     num_ammodecomposition[0]+=16;
    }
   break;
   case 4:
    for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
    {
     newitemid=Master.Use.CCDH("1").carryitem[i];
     if(Master.Use.GID(newitemid).itemtype==2 && Master.Use.GIDU(newitemid).index==4)
     {
      num_current+=Master.Use.GIDU(newitemid).amount;
     }
    }
    if(num_current-num_ammodecomposition[num_temp]>=10)
    {
     num_ammodecomposition[num_temp]+=10;
     num_ammodecomposition[0]+=18;
    }
   break;
   case 5:
    for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
    {
     newitemid=Master.Use.CCDH("1").carryitem[i];
     if(Master.Use.GID(newitemid).itemtype==2 && Master.Use.GIDU(newitemid).index==5)
     {
      num_current+=Master.Use.GIDU(newitemid).amount;
     }
    }
    if(num_current-num_ammodecomposition[num_temp]>=10)
    {
     num_ammodecomposition[num_temp]+=10;
     num_ammodecomposition[0]+=14;
    }
   break;
  }

  // For a num_temp outside 1 to 5 no case runs, but the label at that index is still rewritten.
  lab_ammodecomposition[num_temp].text=num_ammodecomposition[num_temp].ToString();
  // Any change to the picks disarms the two-step confirm, so OK must be pressed twice again.
  num_ammodecomcount=0;
 }

 /// <summary>
 /// The first call only arms the confirm and plays a button sound. The second removes the picked
 /// amounts from the carried stacks, creates the output item and resets the panel.
 /// </summary>
 private void  AmmoDecompositionOk()     // 枪枝分解确认
 {
 if (num_ammodecomcount == 0)
 {
  num_ammodecomcount += 1;
  csManager.obj_this.SendMessage("ActiveAudio", message("Button_1", csManager.tr_player, false, false));  // 按钮声音
 }
 else
 {
  string newitemid = string.Empty;
  for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
  {
   newitemid = Master.Use.CCDH("1").carryitem[i];
   if (Master.Use.GID(newitemid).itemtype == 2)
   {
    switch (Master.Use.GIDU(newitemid).index)
    {
     case 1:
      // Picks are spread over several stacks of one index: each stack pays what it can and the
      // rest carries on to the next. Example: stacks of 8 and 15 with 20 picked leave the first at
      // 0 with 12 still owed, then the second at 3 with 0 owed.
      if (Master.Use.GIDU(newitemid).amount >= num_ammodecomposition[1])
      {
       Master.Use.GIDU(newitemid).amount -= num_ammodecomposition[1];
       num_ammodecomposition[1] = 0;
      }
      else
      {
       num_ammodecomposition[1] -= Master.Use.GIDU(newitemid).amount;
       Master.Use.GIDU(newitemid).amount = 0;
      }
      break;
     case 2:
      if (Master.Use.GIDU(newitemid).amount >= num_ammodecomposition[2])
      {
       Master.Use.GIDU(newitemid).amount -= num_ammodecomposition[2];
       num_ammodecomposition[2] = 0;
      }
      else
      {
       num_ammodecomposition[2] -= Master.Use.GIDU(newitemid).amount;
       Master.Use.GIDU(newitemid).amount = 0;
      }
      break;
     case 3:
      if (Master.Use.GIDU(newitemid).amount >= num_ammodecomposition[3])
      {
       Master.Use.GIDU(newitemid).amount -= num_ammodecomposition[3];
       num_ammodecomposition[3] = 0;
      }
      else
      {
       num_ammodecomposition[3] -= Master.Use.GIDU(newitemid).amount;
       Master.Use.GIDU(newitemid).amount = 0;
      }
      break;
     case 4:
      if (Master.Use.GIDU(newitemid).amount >= num_ammodecomposition[4])
      {
       Master.Use.GIDU(newitemid).amount -= num_ammodecomposition[4];
       num_ammodecomposition[4] = 0;
      }
      else
      {
       num_ammodecomposition[4] -= Master.Use.GIDU(newitemid).amount;
       Master.Use.GIDU(newitemid).amount = 0;
      }
      break;
     case 5:
      if (Master.Use.GIDU(newitemid).amount >= num_ammodecomposition[5])
      {
       Master.Use.GIDU(newitemid).amount -= num_ammodecomposition[5];
       num_ammodecomposition[5] = 0;
      }
      else
      {
       num_ammodecomposition[5] -= Master.Use.GIDU(newitemid).amount;
       Master.Use.GIDU(newitemid).amount = 0;
      }
      break;
    }
   }
  }

  csManager.obj_this.SendMessage("ActiveAudio", message("DisassambleWeapon", csManager.tr_player, false, false));  // 分解声音

  // The loop above does not clear slot 0, so it still holds the summed yield. That becomes the
  // amount of a new type-2 item of index 39, the same index BombBenchInfoText counts as its third
  // component.
  string itemcutid = Master.GameData.NewItem(2, v3s, v3s, 39, num_ammodecomposition[0]);
  // Announces the result with localized text 551, the new item's localized name and its amount.
  csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(itemcutid).name) + " " + Master.Use.GIDU(itemcutid).amount);

  // The new item goes into the carry list of the holder looked up by "1", the same holder whose
  // stacks were just reduced. The player object is then told to run ItemMax and ItemArray.
  Master.Use.CCDH("1").GetItem(itemcutid);
  csManager.obj_player.SendMessage("ItemMax");
  csManager.obj_player.SendMessage("ItemArray"); // 背包内部异动
  // Resetting through AmmoDecompositionInfo zeroes slot 0 and the picks and disarms the confirm,
  // so the next OK press arms again instead of creating another item.
  AmmoDecompositionClear();
 }
}

 /// <summary>
 /// Only forwards to AmmoDecompositionInfo.
 /// </summary>
 private void  AmmoDecompositionClear()  // 枪枝分解清除
 {
  AmmoDecompositionInfo();
 }
 #endregion

 #region 对应炸弹工作台
 /// <summary>
 /// num_bombmove maps each board slot 1 to 9, read row by row from the top left, to the tile id
 /// shown there. Tile 7 is the only tile that moves, and tr_bombmove and tex_bombbutton are indexed
 /// by tile id, not by slot. The board starts solved and is scrambled only by legal moves of tile
 /// 7, so every scramble can be undone.
 /// </summary>
 private void  BombBenchInfo()           // 炸弹工作台 启动
 {
  num_bombchoice=0;

  for(int i=1;i<=9;i++)
  {
    // Index 0 is unused; the solved board has tile i in slot i.
    num_bombmove[i]=i;
  }

  int num_cishu=0;
  int num_temp=0;

  // Each pass finds the slot holding tile 7 and swaps it with a random orthogonal neighbour. The
  // do-while runs 31 passes because num_cishu goes from 0 through 30. Each move flips the parity
  // of row plus column, and 31 is odd, so tile 7 never ends in slot 7 and the board never starts
  // solved.
  do
  {
   for(int i=1;i<=9;i++)
   {
    if(num_bombmove[i]==7)
    {
     num_temp=i;
     break;
    }
   }
   switch(num_temp)
   {
    case 1:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[1]=num_bombmove[4];
      num_bombmove[4]=7;
     }
     else
     {
      num_bombmove[1]=num_bombmove[2];
      num_bombmove[2]=7;
     }
    break;
    case 2:
     // In slots with three neighbours, the two chained coin flips give the first neighbour a 1 in
     // 2 chance and each of the others 1 in 4.
     if(Random.Range(0,2)==0)
     {
      num_bombmove[2]=num_bombmove[5];
      num_bombmove[5]=7;
     }
     else if(Random.Range(0,2)==0)
     {
      num_bombmove[2]=num_bombmove[1];
      num_bombmove[1]=7;
     }
     else
     {
      num_bombmove[2]=num_bombmove[3];
      num_bombmove[3]=7;
     }
    break;
    case 3:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[3]=num_bombmove[6];
      num_bombmove[6]=7;
     }
     else
     {
      num_bombmove[3]=num_bombmove[2];
      num_bombmove[2]=7;
     }
    break;
    case 4:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[4]=num_bombmove[5];
      num_bombmove[5]=7;
     }
     else if(Random.Range(0,2)==0)
     {
      num_bombmove[4]=num_bombmove[1];
      num_bombmove[1]=7;
     }
     else
     {
      num_bombmove[4]=num_bombmove[7];
      num_bombmove[7]=7;
     }
    break;
    case 5:
     // The centre slot picks among its four neighbours with equal odds.
     switch(Random.Range(0,4))
     {
      case 0:
       num_bombmove[5]=num_bombmove[2];
       num_bombmove[2]=7;
      break;
      case 1:
       num_bombmove[5]=num_bombmove[4];
       num_bombmove[4]=7;
      break;
      case 2:
       num_bombmove[5]=num_bombmove[6];
       num_bombmove[6]=7;
      break;
      case 3:
       num_bombmove[5]=num_bombmove[8];
       num_bombmove[8]=7;
      break;
     }
    break;
    case 6:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[6]=num_bombmove[5];
      num_bombmove[5]=7;
     }
     else if(Random.Range(0,2)==0)
     {
      num_bombmove[6]=num_bombmove[3];
      num_bombmove[3]=7;
     }
     else
     {
      num_bombmove[6]=num_bombmove[9];
      num_bombmove[9]=7;
     }
    break;
    case 7:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[7]=num_bombmove[4];
      num_bombmove[4]=7;
     }
     else
     {
      num_bombmove[7]=num_bombmove[8];
      num_bombmove[8]=7;
     }
    break;
    case 8:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[8]=num_bombmove[5];
      num_bombmove[5]=7;
     }
     else if(Random.Range(0,2)==0)
     {
      num_bombmove[8]=num_bombmove[7];
      num_bombmove[7]=7;
     }
     else
     {
      num_bombmove[8]=num_bombmove[9];
      num_bombmove[9]=7;
     }
    break;
    case 9:
     if(Random.Range(0,2)==0)
     {
      num_bombmove[9]=num_bombmove[6];
      num_bombmove[6]=7;
     }
     else
     {
      num_bombmove[9]=num_bombmove[8];
      num_bombmove[8]=7;
     }
    break;
   }
   num_cishu+=1;
  }while(num_cishu<=30);

  // Places tiles on a 110-unit grid: slot 1 at (-110,110), slot 5 at (0,0), slot 9 at (110,-110).
  // Each position is applied to the transform of the tile in that slot.
  float localpos_x=-110;
  float localpos_y=110;
  int num_count=1;

  for(int j=1; j<=3; j++)
  {
   for(int i=1; i<=3; i++)
   {
    tr_bombmove[num_bombmove[num_count]].localPosition=new Vector3(localpos_x,localpos_y,0);
    tex_bombbutton[num_bombmove[num_count]].color=color_set[4];

    localpos_x+=110;
    num_count+=1;
   }
   localpos_x=-110;
   localpos_y-=110;
  }

  // With key "308046" in GJI, SecondSub is shown and the components are counted later in
  // BombBenchInfoText. Otherwise FirstSub shows, through its three checks, whether each of the
  // other three keys is present.
  if(Master.Use.GJI().ContainsKey("308046"))
  {
   obj_bomb.transform.Find("FirstSub").gameObject.SetActive(false);
   obj_bomb.transform.Find("SecondSub").gameObject.SetActive(true);
  }
  else
  {
   obj_bomb.transform.Find("FirstSub").gameObject.SetActive(true);
   obj_bomb.transform.Find("SecondSub").gameObject.SetActive(false);

   if(Master.Use.GJI().ContainsKey("308039"))      // 有捡到过
    spr_bombcheck[0].color=color_set[1];
    else
    spr_bombcheck[0].color=color_set[0];

   if(Master.Use.GJI().ContainsKey("308044"))      // 有捡到过
    spr_bombcheck[1].color=color_set[1];
    else
    spr_bombcheck[1].color=color_set[0];

   if(Master.Use.GJI().ContainsKey("308045"))      // 有捡到过
    spr_bombcheck[2].color=color_set[1];
    else
    spr_bombcheck[2].color=color_set[0];
  }

  // Selects the slot now holding tile 7 so its movable neighbours are highlighted at once.
  for(int i=1;i<=9;i++)
  {
   if(num_bombmove[i]==7)
   {
    num_bombchoice=i;
    BombProductionMove(num_bombchoice);
    break;
   }
  }

  // col_bombnoclick is turned off here; BombProduction_Co turns it on for each swap animation.
  col_bombnoclick.enabled=false;
 }

 /// <summary>
 /// Enables OK only if the components are met and every tile is back in its own slot. With key
 /// "308046", the requirement is 5 of index 37, 5 of index 38 and 10 of index 39, summed over
 /// carried type-2 stacks. Without it, the keys "308039", "308044" and "308045" must all be in GJI,
 /// and no counts are shown.
 /// </summary>
 private void  BombBenchInfoText()       // 炸弹工作台 计算确认
 {
  bool ok_temp=true;

  int[] num_count=new int[3] {0,0,0};   // 元件清单数量

  if(Master.Use.GJI().ContainsKey("308046"))
  {
   // 元件数量统计-开始
   string newitemid=string.Empty;
   for(int i=0; i<Master.Use.CCDH("1").carryitem.Count; i++)
   {
    newitemid=Master.Use.CCDH("1").carryitem[i];
    if(Master.Use.GID(newitemid).itemtype==2)
    {
     switch(Master.Use.GIDU(newitemid).index)
     {
      case 37:
       num_count[0]+=Master.Use.GIDU(newitemid).amount;
       break;
      case 38:
       num_count[1]+=Master.Use.GIDU(newitemid).amount;
       break;
      case 39:
       num_count[2]+=Master.Use.GIDU(newitemid).amount;
       break;
     }
    }
   }

   // Labels read required(carried), for example "10(14)" when 14 items of index 39 are carried. A
   // short count colours its check with color_set[4] and blocks OK.
   lab_bombcount[1].text="5("+ num_count[0].ToString() +")";
   lab_bombcount[2].text="5("+ num_count[1].ToString() +")";
   lab_bombcount[3].text="10("+ num_count[2].ToString() +")";

   if(num_count[0]>=5)
    spr_bombcheck[0].color=color_set[1];
    else
    {
     spr_bombcheck[0].color=color_set[4];
     ok_temp=false;
    }

   if(num_count[1]>=5)
    spr_bombcheck[1].color=color_set[1];
    else
    {
     spr_bombcheck[1].color=color_set[4];
     ok_temp=false;
    }

   if(num_count[2]>=10)
    spr_bombcheck[2].color=color_set[1];
    else
    {
     spr_bombcheck[2].color=color_set[4];
     ok_temp=false;
    }
   // 元件数量统计-结束
  }
  else
  {
   if(!Master.Use.GJI().ContainsKey("308039"))
   {
    ok_temp=false;
   }

   if(!Master.Use.GJI().ContainsKey("308044"))
   {
    ok_temp=false;
   }

   if(!Master.Use.GJI().ContainsKey("308045"))
   {
    ok_temp=false;
   }
  }

  // Even with the components met, OK stays off while any slot holds a tile other than its own
  // number.
  for(int i=1; i<=9; i++)
  {
   if(num_bombmove[i]!=i)    // 是否有变动
   {
    ok_temp=false;
    break;
   }
  }

  if(ok_temp)   // 确认制作的物品
  {
   obj_bomb.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled=true;
   obj_bomb.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
  }
  else
  {
   obj_bomb.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled=false;
   obj_bomb.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
  }
 }

 /// <summary>
 /// num_temp is a clicked slot 1 to 9. If it holds tile 7, it becomes num_bombchoice: all tiles
 /// reset to color_set[4], tile 7 gets color_set[1] and its orthogonal neighbours get color_set[2].
 /// Otherwise a click on a neighbour of num_bombchoice resets the other neighbours and starts the
 /// swap coroutine, and a click on any other slot does nothing.
 /// </summary>
 private void  BombProductionMove(int num_temp)   // 炸弹工作台计数器
 {
  if(num_bombmove[num_temp]==7)
  {
   num_bombchoice=num_temp;
   for(int i=1; i<=9; i++)
   {
     tex_bombbutton[i].color=color_set[4];
   }
   // Colour lookups go through num_bombmove because tex_bombbutton is indexed by tile id, not by
   // slot.
   tex_bombbutton[num_bombmove[num_bombchoice]].color=color_set[1];  // 设定选择中

   switch(num_bombchoice)
   {
    case 1:
     tex_bombbutton[num_bombmove[2]].color=color_set[2];
     tex_bombbutton[num_bombmove[4]].color=color_set[2];
     break;
    case 2:
     tex_bombbutton[num_bombmove[1]].color=color_set[2];
     tex_bombbutton[num_bombmove[3]].color=color_set[2];
     tex_bombbutton[num_bombmove[5]].color=color_set[2];
     break;
    case 3:
     tex_bombbutton[num_bombmove[2]].color=color_set[2];
     tex_bombbutton[num_bombmove[6]].color=color_set[2];
     break;
    case 4:
     tex_bombbutton[num_bombmove[1]].color=color_set[2];
     tex_bombbutton[num_bombmove[5]].color=color_set[2];
     tex_bombbutton[num_bombmove[7]].color=color_set[2];
     break;
    case 5:
     tex_bombbutton[num_bombmove[2]].color=color_set[2];
     tex_bombbutton[num_bombmove[4]].color=color_set[2];
     tex_bombbutton[num_bombmove[6]].color=color_set[2];
     tex_bombbutton[num_bombmove[8]].color=color_set[2];
     break;
    case 6:
     tex_bombbutton[num_bombmove[3]].color=color_set[2];
     tex_bombbutton[num_bombmove[5]].color=color_set[2];
     tex_bombbutton[num_bombmove[9]].color=color_set[2];
     break;
    case 7:
     tex_bombbutton[num_bombmove[4]].color=color_set[2];
     tex_bombbutton[num_bombmove[8]].color=color_set[2];
     break;
    case 8:
     tex_bombbutton[num_bombmove[7]].color=color_set[2];
     tex_bombbutton[num_bombmove[5]].color=color_set[2];
     tex_bombbutton[num_bombmove[9]].color=color_set[2];
     break;
    case 9:
     tex_bombbutton[num_bombmove[6]].color=color_set[2];
     tex_bombbutton[num_bombmove[8]].color=color_set[2];
     break;
   }
  }
  else      // 已做好交换准备
  {
   // This neighbour table must match both the highlight switch above and the shuffle moves in
   // BombBenchInfo. A slot listed in one and not the others would allow or block moves
   // inconsistently.
   int num_temp2=num_temp;
   switch(num_bombchoice)
   {
    case 1:
     if(num_temp2==2)                                           // choice 1
     {
      tex_bombbutton[num_bombmove[4]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==4)
     {
      tex_bombbutton[num_bombmove[2]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 2:
     if(num_temp2==1)                                           // choice 2
     {
      tex_bombbutton[num_bombmove[3]].color=color_set[4];
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
     }
     else if(num_temp2==3)
     {
      tex_bombbutton[num_bombmove[1]].color=color_set[4];
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
     }
     else if(num_temp2==5)
     {
      tex_bombbutton[num_bombmove[1]].color=color_set[4];
      tex_bombbutton[num_bombmove[3]].color=color_set[4];
     }
     // Slot 2 resets colours inside each branch and starts the coroutine once, for any of its
     // three neighbours.
     if(num_temp2==1 || num_temp2==3 || num_temp2==5)
      StartCoroutine("BombProduction_Co", num_temp2);
    break;

    case 3:
     if(num_temp2==2)                                           // choice 3
     {
      tex_bombbutton[num_bombmove[6]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==6)
     {
      tex_bombbutton[num_bombmove[2]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 4:
     if(num_temp2==1)                                           // choice 4
     {
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      tex_bombbutton[num_bombmove[7]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==5)
     {
      tex_bombbutton[num_bombmove[1]].color=color_set[4];
      tex_bombbutton[num_bombmove[7]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==7)
     {
      tex_bombbutton[num_bombmove[1]].color=color_set[4];
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 5:
     if(num_temp2==2)                                           // choice 5
     {
      tex_bombbutton[num_bombmove[4]].color=color_set[4];
      tex_bombbutton[num_bombmove[6]].color=color_set[4];
      tex_bombbutton[num_bombmove[8]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==4)
     {
      tex_bombbutton[num_bombmove[2]].color=color_set[4];
      tex_bombbutton[num_bombmove[6]].color=color_set[4];
      tex_bombbutton[num_bombmove[8]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==6)
     {
      tex_bombbutton[num_bombmove[2]].color=color_set[4];
      tex_bombbutton[num_bombmove[4]].color=color_set[4];
      tex_bombbutton[num_bombmove[8]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==8)
     {
      tex_bombbutton[num_bombmove[2]].color=color_set[4];
      tex_bombbutton[num_bombmove[4]].color=color_set[4];
      tex_bombbutton[num_bombmove[6]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 6:
     if(num_temp2==3)                                            // choice 6
     {
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      tex_bombbutton[num_bombmove[9]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==5)
     {
      tex_bombbutton[num_bombmove[3]].color=color_set[4];
      tex_bombbutton[num_bombmove[9]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==9)
     {
      tex_bombbutton[num_bombmove[3]].color=color_set[4];
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 7:
     if(num_temp2==4)                                            // choice 7
     {
      tex_bombbutton[num_bombmove[8]].color=color_set[4];        
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==8)
     {
      tex_bombbutton[num_bombmove[4]].color=color_set[4];        
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 8:
     if(num_temp2==7)                                            // choice 8
     {
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      tex_bombbutton[num_bombmove[9]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==5)
     {
      tex_bombbutton[num_bombmove[7]].color=color_set[4];
      tex_bombbutton[num_bombmove[9]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==9)
     {
      tex_bombbutton[num_bombmove[5]].color=color_set[4];
      tex_bombbutton[num_bombmove[7]].color=color_set[4];
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;

    case 9:
     if(num_temp2==6)                                            // choice 9
     {
      tex_bombbutton[num_bombmove[8]].color=color_set[4];        
      StartCoroutine("BombProduction_Co", num_temp2);
     }
     else if(num_temp2==8)
     {
      tex_bombbutton[num_bombmove[6]].color=color_set[4];        
      StartCoroutine("BombProduction_Co", num_temp2);
     }
    break;
   }
  }
 }

 /// <summary>
 /// Slides tile 7 and the clicked tile into each other's slots, then updates num_bombmove. If the
 /// board is still unsolved it highlights the new neighbours; if solved, it colours all tiles
 /// color_set[1] and plays the WeaponUnload sound. num_bombchoice must still be the slot of tile 7
 /// when the coroutine starts.
 /// </summary>
 private IEnumerator BombProduction_Co(int num_bombchoiceseccond)   // 炸弹工作台交换动画
 {
  // col_bombnoclick stays enabled for the whole animation and is turned off again only if the
  // board is still unsolved.
  col_bombnoclick.enabled=true;
  Vector3 vec_move_1=tr_bombmove[num_bombmove[num_bombchoice]].localPosition;
  Vector3 vec_move_2=tr_bombmove[num_bombmove[num_bombchoiceseccond]].localPosition;
  // time grows by twice the unscaled frame time, so a swap takes about half a second. It does not
  // grow while ok_pause or ok_helpsub is set.
  float time=0;

  do
  {
   // Each frame lerps from the current position rather than the start, so the slide slows as it
   // nears the target. The first frame, with time 0, does not move.
   tr_bombmove[num_bombmove[num_bombchoice]].localPosition=Vector3.Lerp(tr_bombmove[num_bombmove[num_bombchoice]].localPosition,vec_move_2,time);
   tr_bombmove[num_bombmove[num_bombchoiceseccond]].localPosition=Vector3.Lerp(tr_bombmove[num_bombmove[num_bombchoiceseccond]].localPosition,vec_move_1,time);

   yield return null;
   if(!ok_pause && !ok_helpsub)
   {
    time += (Time.unscaledDeltaTime*2);
   }
  }while(!(time>=1));

  // Snapping to the saved start positions removes any gap the lerp leaves.
  tr_bombmove[num_bombmove[num_bombchoice]].localPosition=vec_move_2;
  tr_bombmove[num_bombmove[num_bombchoiceseccond]].localPosition=vec_move_1;

  // The clicked tile takes tile 7's old slot and tile 7 takes the clicked slot, so tile 7 is now
  // at num_bombchoiceseccond.
  num_bombmove[num_bombchoice]=num_bombmove[num_bombchoiceseccond];
  num_bombmove[num_bombchoiceseccond]=7;

  bool ok_temp=true;

  for(int i=1; i<=9; i++)
  {
   if(num_bombmove[i]!=i)    // 是否有变动
   {
    ok_temp=false;
    break;
   }
  }

  // On an unsolved board, the loop below finds tile 7 at the clicked slot and selects it again.
  if(!ok_temp)
  {
   for(int i=1;i<=9;i++)
   {
     tex_bombbutton[i].color=color_set[4];
   }

   for(int i=1;i<=9;i++)
   {
    if(num_bombmove[i]==7)
    {
     num_bombchoice=i;
     BombProductionMove(num_bombchoice);
     break;
    }
   }

   col_bombnoclick.enabled=false;
  }
  else
  {
   // On a solved board col_bombnoclick stays enabled, and only BombBenchInfo turns it off again.
   for(int i=1; i<=9; i++)
   {
    tex_bombbutton[i].color=color_set[1];
   }
   csManager.obj_this.SendMessage("ActiveAudio", message("WeaponUnload", csManager.tr_player, false, false));  // 练成客机关声响
  }
 }
 #endregion
}
