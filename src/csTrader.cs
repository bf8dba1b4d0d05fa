/*
 * Drives a non-player trader through a per-frame state machine over AIState: wandering, walking to
 * interactive objects, offering trades to the player, investigating sensed characters, fighting
 * and fleeing. Update turns the AI on or off by horizontal distance to the player. AIActiveUpdate
 * then advances the current state with timer pairs (timing_x counting up to time_x), which a
 * transition check zeroes whenever AI_state changes. Sensing uses a forward-shifted overlap sphere
 * plus a wall raycast, and most movement is requested through GotoMove, which sets target and
 * repaths. Handlers such as AttackHit, SendNoise, FindSignal, ActiveTrade and AttackHelpGo
 * overwrite AI_state, the action fields and target directly, while stats, weapons and items are
 * read from Master.Use records keyed by num_mychar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;


/// <summary>
/// Inherits from csHuman the members this AI reads and overwrites, among them tr_this, ani_this,
/// seeker, target, obj_target, this_action with its before/next/sub companions, ok_weapon,
/// ok_flash, ok_inout and list_hit.
/// </summary>
public class csTrader : csHuman
{
    //AI 스테이츠
    public enum AIState
    {
        /// <summary>
        /// Choice lasts a single update: each branch of its case replaces AI_state (with Choice
        /// again only when a trade roll cannot proceed), so the chosen behaviour starts next frame
        /// with freshly zeroed timers.
        /// </summary>
        Choice=0,       //배회 행동 선택
        /// <summary>
        /// Idle has no case in AIActiveUpdate, so a trader in Idle stays put until a handler such
        /// as SendNoise moves it on; AttackHelpGo ignores help requests while Idle.
        /// </summary>
        Idle = 1,       //아무 반응 없이 대기하는 상태
        Rest,           //잠깐 쉬기
        Sit,            //껉정에 잠깐 앉아있기
        ObjSearch,      //원하는 오브젝트를 찾는 즐거운 산책
        ObjActive,      //상호작용 오브젝트에 접근
        ObjWait,        //상호작용 오브젝트에 접근함
        Search,         //정처없이 헤매기
        SearchMove,     //찾으려다 이동
        Detect,         //의심스런 풍길이 감지됨
        DetectMove,     //다가가기
        DetectInPos,    //자리에 도착해서 뺀질뺀질거리기
        Attack,         //공격태세
        AttackDetour,   //공격전 우회하기 (한바퀴 도는중)
        RunAway,        //도망가라(불리할때)
        Fear,           //무서워 숨어
        TradeWait,      //거래 대기
        TradeActive,     //거래 중
        /// <summary>
        /// Dead is assigned only in AttackHit, after this_action has become Dead, and together with
        /// ok_move = false so Update stops running the AI.
        /// </summary>
        Dead
    }

    /// <summary>
    /// Master switch for the AI: Update calls AIActiveUpdate and AIActiveFlash only while this is
    /// true; the player-distance check toggles it and SetActive forces it on.
    /// </summary>
    private bool ok_move;
    public AIState AI_state;
    /// <summary>
    /// The state seen on the previous live update. A mismatch with AI_state is how AIActiveUpdate
    /// detects a transition, resets all four timing fields and stands the trader up when it leaves
    /// Sit or Fear; code that writes the new state here by hand suppresses that handling.
    /// </summary>
    private AIState AI_statecheck;
    /// <summary>
    /// timing_ai counts up toward time_ai, the per-state timeout. Every transition zeroes
    /// timing_ai, but time_ai keeps its last assignment, so a state entered without setting time_ai
    /// reuses the previous duration.
    /// </summary>
    private float timing_ai = 0f;
    private float time_ai = 5f;
    private float timing_searchtarget = 0f;
    /// <summary>
    /// Polling interval for the sensing calls. Only SendNoise reassigns it (to 0.2–0.5 s), and that
    /// value then stays in force for every later state.
    /// </summary>
    private float time_searchtarget = 0.2f; //타겟서치 타이밍
    private float timing_searchrot = 0f;
    /// <summary>
    /// Interval between small look-around moves in Search, ObjSearch and DetectInPos, and between
    /// ActiveSearchDetect calls in Attack and AttackDetour.
    /// </summary>
    private float time_searchrot = 3f;      //타겟서치 타이밍
    private float timing_noattack = 0f;
    /// <summary>
    /// Armed with 7–10 s or 8–10 s whenever an attack starts; the Attack case detours once
    /// timing_noattack reaches it.
    /// </summary>
    private float time_noattack = 0f;       //공격타겟 가져야하는 최대시간
    /// <summary>
    /// Destination for GotoMove(3); set to a sensed character, noise, signal or object position
    /// before that move is requested.
    /// </summary>
    private Vector3 vec_next=Vector3.zero;  //다음 목표지점
    /// <summary>
    /// Where the trader stood when it last noticed something; GotoMove(4) returns here and
    /// ActiveSearchAttack measures pursuit distance from it.
    /// </summary>
    private Vector3 vec_before = Vector3.zero;  //이전위치
    /// <summary>
    /// Recorded once in SetCharNum; GotoMove(5) returns here, and Rest and SearchMove compare
    /// against it when deciding whether to head home.
    /// </summary>
    private Vector3 vec_first = Vector3.zero;   //최초위치(대기 위치)
    private Vector3 vec_dirtarget = Vector3.zero;
    /// <summary>
    /// num_allyhit counts consecutive hits from attackers whose tag equals name_before and drops
    /// back to 0 when a different tag hits, so 0 marks the first hit from that side; WoundAndAgrre
    /// reads it.
    /// </summary>
    private int num_allyhit=0;
    private string name_before;
    /// <summary>
    /// dis_player, timing_player, vec_thispos and vec_player serve Update's periodic
    /// player-distance check, measured on the XZ plane with both heights zeroed.
    /// </summary>
    private float dis_player;
    private float timing_player;
    private Vector3 vec_thispos;
    private Vector3 vec_player;
    /// <summary>
    /// Day/night value cached by AIActiveFlash. dis_search reads this cache, not the world value,
    /// so sensing follows the world only once AIActiveFlash has seen the change.
    /// </summary>
    private int num_daynight;
    /// <summary>
    /// Holds the signal object FindSignal last accepted; SetCharNum clears it.
    /// </summary>
    private GameObject obj_signal;
    /// <summary>
    /// The MAPIN trigger most recently entered; OnTriggerEnter ignores repeated entries into the
    /// same trigger.
    /// </summary>
    private GameObject obj_trigger;
    /// <summary>
    /// Scratch vectors reused by the ObjActive case for flattened positions and the direction
    /// toward the object.
    /// </summary>
    private Vector3 vec_temp_0 = Vector3.zero;
    private Vector3 vec_temp_1 = Vector3.zero;
    /// <summary>
    /// Sensing radius, recomputed on every read from AI_state. Each listed state has a base
    /// distance and every other state (Choice, Idle, Attack, RunAway, Fear and the rest) starts at
    /// 0. Outdoors the flashlight factor (0.8 with flash, 0.6 without) applies only when
    /// num_daynight is 0, followed by the mist factor; indoors the flashlight factor always applies
    /// and mist is ignored. The result is then r×1.2+1. Example: Search (12) indoors without flash
    /// gives 12×0.6 = 7.2 and 7.2×1.2+1 = 9.64; a base of 0 always yields 1.
    /// </summary>
    private float dis_search
    {
        get
        {
            float num_dis = 0f;
            switch (AI_state)
            {
                case AIState.Rest:
                    num_dis = 4f;
                    break;
                case AIState.Sit:
                    num_dis = 4f;
                    break;
                case AIState.ObjSearch:
                    num_dis = 7f;
                    break;
                case AIState.ObjActive:
                    num_dis = 7f;
                    break;
                case AIState.ObjWait:
                    num_dis = 4f;
                    break;
                case AIState.Search:
                    num_dis = 12f;
                    break;
                case AIState.SearchMove:
                    num_dis = 9f;
                    break;
                case AIState.Detect:
                    num_dis = 9f;
                    break;
                case AIState.DetectMove:
                    num_dis = 9f;
                    break;
                case AIState.DetectInPos:
                    num_dis = 12f;
                    break;
                case AIState.TradeWait:
                    num_dis = 9f;
                    break;
                case AIState.TradeActive:
                    num_dis = 4f;
                    break;
            }
            //실내랑 실외가 서치거리가 다르다.
            if (!ok_inout)
            {
                if (num_daynight == 0)
                {
                    if (ok_flash)
                    {
                        num_dis = num_dis * 0.8f;
                    }
                    else
                    {
                        num_dis = num_dis * 0.6f;
                    }
                }
                // Mist shrinks only the outdoor radius. For example, a MistInten result of 0.5
                // multiplies the radius by 1 − 0.4×0.5 = 0.8.
                num_dis = num_dis * (1f - 0.4f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate));
            }
            else
            {
                if (ok_flash)
                {
                    num_dis = num_dis * 0.8f;
                }
                else
                {
                    num_dis = num_dis * 0.6f;
                }
            }
            //실내외 끝/
            num_dis = num_dis * 1.2f + 1f;
            return num_dis;
        }
    }


    //기본설정
    protected override void Awake()
    {
        base.Awake();
    }


    protected override void Start()
    {
        base.Start();
    }


    //트레이더 셋팅
    private void SetCharNum(string num_init)
    {
        // Stores the character id that every Master.Use lookup in this class is keyed on, so this
        // must run before any update that reads character data.
        num_mychar = num_init;
        Reset();

        //스테미너 채우기
        Master.Use.CCDH(num_mychar).steminahungry = Master.Use.CCDH(num_mychar).steminamax;
        // Both stamina fields are filled from steminamax, so the trader starts at full stamina.
        Master.Use.CCDH(num_mychar).stemina = Master.Use.CCDH(num_mychar).steminamax;

        name_bank = Master.Use.ItemBankName(1, num_mychar, 0);

        // This spawn point is the home that GotoMove(5) targets and that the distance checks in
        // Rest and SearchMove measure from.
        vec_first = tr_this.position;

        //최초 무기 생성
        WeaponGen();

        //최초 플래쉬 생성
        SetFlash();

        // list_hit holds the tags that ActiveSearch, ActiveSearchDetect and SendNoise accept.
        // Calling SetCharNum again appends these tags again, which the Contains checks tolerate.
        list_hit.Add("ZOMBIE");
        list_hit.Add("OUTLAW");
        obj_signal = null;
        // Id "1" is the only character that does not start PosCheck_Co.
        if (num_mychar != "1")
        {
            StartCoroutine("PosCheck_Co");
        }
        //모든 캐릭터 머테리얼 아웃라인으로 수정
        SetOutline(false, 0);
    }


    //트레이더 움직임 활성화
    private void SetActive()
    {
        // Enables the AI regardless of distance. While the player is outdoors, Update's next 0.52
        // s check can switch it off again if the player is 40 m or more away.
        ok_move = true;
        AIActiveFlash();
    }


    //캐릭터 생존상태 갱신
    private void SetLifeStateOption()
    {
        //생존상태
        SetLifeState();
    }


    /// <summary>
    /// Every frame: at most once per 0.52 s, and only while the player is outdoors, the XZ distance
    /// to the player toggles ok_move at 40 m. The animator culling mode, the Seeker and the
    /// SimpleSmoothModifier switch together with it. While the player is indoors the last setting
    /// is kept. After that, the state machine and flashlight logic run only while ok_move holds.
    /// </summary>
    public override void Update()
    {
        //플레이어 거리에 따른 애니메이션 업데이트 여부 및 이동 여부
        if (csManager.obj_player != null)
        {
            timing_player = timing_player + Time.deltaTime;
            // The timer is zeroed rather than reduced by 0.52, so each check runs on the first
            // frame past the interval and any overshoot is dropped.
            if (timing_player > 0.52f)
            {
                timing_player = 0f;
                if (Master.Use.GetPI().inout == (int)csPlayer.IN_OUT.OUT)
                {
                    vec_thispos = tr_this.position;
                    vec_thispos.y = 0f;
                    vec_player = csManager.obj_player.transform.position;
                    vec_player.y = 0f;
                    dis_player = Vector3.Distance(vec_player, vec_thispos);
                    //활성화 거리 안에 있으면 실시간 이동 및 AI행동 활성화
                    if (dis_player < 40f)
                    {
                        if (!ok_move)
                        {
                            ok_move = true;
                            ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                            seeker.enabled = true;
                            this.GetComponent<SimpleSmoothModifier>().enabled = true;
                        }
                    }
                    else
                    {
                        //비활성화 거리 밖이면 AI행동 & 움직임 비활성화
                        if (ok_move)
                        {
                            ok_move = false;
                            ani_this.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                            seeker.enabled = false;
                            this.GetComponent<SimpleSmoothModifier>().enabled = false;
                        }
                    }
                }
            }
        }
        //움직여도 되면, 움직이라고 명령해라
        if (ok_move)
        {
            AIActiveUpdate();
            //플래쉬 설정
            AIActiveFlash();
        }
    }


    /// <summary>
    /// One step of the state machine. It first drops a vanished target in Attack, AttackDetour or
    /// ObjActive. Then, unless the action is Dead, NoAction or Delay, it handles transitions, runs
    /// the case for AI_state, calls base.Update and adopts a new path end as target. Most cases
    /// share one pattern: poll a sensor when timing_searchtarget reaches time_searchtarget,
    /// re-check AI_state because the sensor may have switched it, then count timing_ai toward
    /// time_ai and fall back to another state.
    /// </summary>
    private void AIActiveUpdate()
    {
        //타겟이 있고, 타겟을 향해 공격하고 있으면
        if (AI_state==AIState.Attack||AI_state==AIState.AttackDetour || AI_state == AIState.ObjActive)
        {
            bool ok_trans = true;
            //타겟이 존재하는지 확인해라
            if (obj_target == null ||(list_hitall.Contains(obj_target.tag)&&!obj_target.GetComponent<CapsuleCollider>().enabled) || (!list_hitall.Contains(obj_target.tag)&&!obj_target.activeSelf))
            {
                ok_trans = false;
            }
            if (!ok_trans)
            {
                // A pending trade is cancelled on both sides: the partner is told through
                // DeActiveTrade before this trader resets itself.
                if (this_action==ActionState.Trade&&this_actionsub==ActionStateSub.TradeWait)
                {
                    if (obj_target != null)
                    {
                        obj_target.SendMessage("DeActiveTrade");
                    }
                    DeActiveTrade();
                }
                obj_target = null;
                // The trader falls back to looking around where it stands. During Delay the
                // running action is left alone and only Idle is queued in this_actionnext.
                AI_state = AIState.DetectInPos;
                if (this_action != ActionState.Delay)
                {
                    this_action = ActionState.Idle;
                    this_actionbefore = ActionState.Idle;
                    this_actionnext = ActionState.Idle;
                    time_ai = Random.Range(6f, 12f);
                    time_searchrot = Random.Range(1.5f, 3f);
                }
                else
                {
                    this_actionnext = ActionState.Idle;
                }
            }
        }
        //생존 중이면,
        if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
        {
            float f = 0f;
            //하기 해당 상태들이 변경되면 무조건 타이밍 초기화
            if (AI_state != AI_statecheck)
            {
                if (AI_statecheck == AIState.Sit)
                {
                    AISitDownUp();
                }
                if (AI_statecheck == AIState.Fear)
                {
                    AIFearDownUp();
                }
                AI_statecheck = AI_state;
                timing_searchtarget = 0f;
                timing_ai = 0f;
                timing_searchrot = 0f;
                timing_noattack = 0f;
            }
            switch (AI_state)
            {
                //////////////////////////////////////////
                //////////////일반 배회 행동//////////////
                /////////////////////////////////////////
                case AIState.Choice://행동 결정
                    // num_etc runs from 0 to 99, so the bands give 15% sit, 10% rest, 15% object
                    // search, 15% search, 25% trade and 20% plain move.
                    int num_etc = Random.Range(0, 100);
                    if (num_etc < 15)//(15%)앉기
                    {
                        // AI_statecheck is set as well, so the transition block does not call
                        // AISitDownUp a second time next frame and stand the trader straight back
                        // up.
                        AI_state = AIState.Sit;
                        AI_statecheck = AIState.Sit;
                        timing_ai = 0f;
                        time_ai = Random.Range(20f, 25f);
                        time_ai = 5f;
                        AISitDownUp();
                    }
                    else if (num_etc >= 15 && num_etc < 25)//(끽연 10%)
                    {
                        AI_state = AIState.Rest;
                        time_ai = Random.Range(15f, 20f);
                        // The weapon is stowed before Animation_int gets a random 1–3; the integer
                        // Range excludes its upper bound.
                        WeaponInput();
                        ani_this.SetInteger("Animation_int", Random.Range(1, 4));
                    }
                    else if (num_etc >= 25 && num_etc < 40)//(원하는 오브젝트를 찾는 컷)
                    {
                        AI_state = AIState.ObjSearch;
                        time_ai = Random.Range(30f, 40f);
                    }
                    else if(num_etc>=40 && num_etc < 55)//찾아봐 (15%)
                    {
                        AI_state = AIState.Search;
                        time_ai = Random.Range(15f, 25f);
                        time_searchrot = Random.Range(2.5f, 4f);
                        this_action = ActionState.Walk;
                    }
                    else if (num_etc >= 55 && num_etc < 80)//거래타임
                    {
                        // Trading needs both the character record and a player. Without them, or
                        // when tradeproposal is negative, AI_state stays Choice and the roll
                        // repeats next frame.
                        if (Master.Use.CCD(num_mychar)==null||csManager.obj_player==null)
                        {
                            AI_state = AIState.Choice;
                        }
                        else if (Master.Use.CCDH(num_mychar).tradeproposal >= 0 && csManager.obj_player != null)
                        {
                            // Only a tradeproposal of 0 or more enters TradeWait: 20–25 s with the
                            // weapon stowed, Animation_int 5 and the look-around timer restarted.
                            AI_state = AIState.TradeWait;
                            time_ai = Random.Range(20f, 25f);
                            time_searchrot = Random.Range(3f, 5f);
                            timing_searchrot = 0;
                            WeaponInput();
                            ani_this.SetInteger("Animation_int",5);
                        }
                        else
                        {
                            AI_state = AIState.Choice;
                        }
                    }
                    else if (num_etc >= 80)
                    {
                        //(이동만 한다)(20%)
                        GotoMove(2);
                        // Random.Range(0,20) > 14 passes for 15–19, so the trader runs 25% of the
                        // time and walks otherwise.
                        if (Random.Range(0, 20) > 14)
                        {
                            this_action = ActionState.Run;
                        }
                        else
                        {
                            this_action = ActionState.Walk;
                        }
                        time_ai = Random.Range(15f, 20f);
                        AI_state = AIState.SearchMove;
                    }
                    break;
                case AIState.Sit:
                    // Even while sitting the trader polls ActiveSearch. If that switches to
                    // Detect, the guard below skips the sit timeout.
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearch();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state==AIState.Sit)
                    {
                        if (timing_ai >= time_ai)
                        {
                            // Sit ends by moving to Search; the transition block then calls
                            // AISitDownUp to stand up.
                            AI_state = AIState.Search;
                            time_searchrot = Random.Range(2f, 4f);
                            timing_searchrot = 0f;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.Rest:
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearch();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state==AIState.Rest)
                    {
                        if (timing_ai >= time_ai)
                        {
                            ani_this.SetInteger("Animation_int",0);
                            // The home check uses a fresh random threshold each time. At 20 m from
                            // vec_first the trader heads home when the 15–35 roll is at most 20,
                            // about a quarter of the time; at 35 m or more it always does.
                            if (Vector3.Distance(tr_this.position,vec_first)>=Random.Range(15f,35f))
                            {
                                AI_state = AIState.SearchMove;
                                GotoMove(5);
                                // Random.Range(0,20) > 8 passes for 9–19, so 11 in 20 returns home
                                // are at a run.
                                if (Random.Range(0, 20) > 8)
                                {
                                    this_action = ActionState.Run;
                                }
                                else
                                {
                                    this_action = ActionState.Walk;
                                }
                            }
                            else
                            {
                                AI_state = AIState.Choice;
                            }
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.TradeWait:
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearch();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.TradeWait)
                    {
                        if (timing_ai >= time_ai)
                        {
                            ani_this.SetInteger("Animation_int", 0);
                            this.AI_state = AIState.Choice;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                        // While waiting, the trader turns toward the player's current position
                        // every frame.
                        vec_dirtarget = (csManager.tr_player.position - tr_this.position).normalized;
                        RotateTowards(vec_dirtarget);
                    }
                    break;
                case AIState.TradeActive:
                    // TradeActive has no timeout and lasts until DeActiveTrade or AttackHit ends
                    // it. Each frame it stows a drawn weapon and holds Animation_int at 0.
                    if (ok_weapon)
                    {
                        WeaponInput();
                    }
                    ani_this.SetInteger("Animation_int", 0);
                    break;
                case AIState.ObjSearch:
                    if (timing_ai >= time_ai)
                    {
                        AI_state = AIState.Choice;
                    }
                    else
                    {
                        timing_ai = timing_ai + Time.deltaTime;
                    }
                    if (AI_state==AIState.ObjSearch)
                    {
                        if (timing_searchrot >= time_searchrot)
                        {
                            time_searchrot = Random.Range(2f, 4f);
                            timing_searchrot = 0f;
                            GotoMove(1);
                            this_action = ActionState.Walk;
                        }
                        else
                        {
                            timing_searchrot = timing_searchrot + Time.deltaTime;
                        }
                        if (timing_searchtarget >= time_searchtarget)
                        {
                            timing_searchtarget = 0f;
                            ActiveSearch();
                            if (AI_state==AIState.ObjSearch)
                            {
                                ActiveSearchObj();
                            }
                        }
                        else
                        {
                            timing_searchtarget = timing_searchtarget + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.ObjActive:
                    // Here obj_target is always set: if it had vanished, the validity check at the
                    // top would already have moved the trader to DetectInPos.
                    vec_temp_0 = obj_target.transform.position;
                    vec_temp_1 = tr_this.position;
                    // f2 is how far the object's pivot sits above the trader. Arrival needs under
                    // 1 m horizontally when the object is at most 0.5 m higher, and under 2.7 m
                    // when it is higher; for example, a box 1 m up counts as reached from 2 m
                    // away.
                    float f2 = vec_temp_0.y - vec_temp_1.y;
                    vec_temp_0.y = 0f;
                    vec_temp_1.y = 0f;
                    f = Vector3.Distance(vec_temp_0, vec_temp_1);
                    bool ok_pos = false;
                    //오브젝트가 위에 높은 곳에 있으면
                    if (f2<=0.5f)
                    {
                        if (f < 1f)
                        {
                            ok_pos = true;
                        }
                    }
                    else
                    {
                        if (f < 2.7f)
                        {
                            ok_pos = true;
                        }
                    }
                    if (ok_pos)
                    {
                        if (obj_target != null)
                        {
                            if (obj_target.tag == "ACTIVEBOX")
                            {
                                //먼저 머리를 보게해라 일단 맞춰라
                            vec_temp_0 = (obj_target.transform.position - tr_this.position).normalized;
                                RotateTowards(vec_temp_0);
                                //각도가 대충 맞을때까지 대기시간 멈춰라
                                bool ok_rotate = false;
                                // Alignment compares only the x and z parts of the current facing
                                // with the direction to the box, each within 0.05. Until both
                                // match the trader keeps rotating while the ObjActive timeout
                                // keeps running.
                                Vector3 vec_this = tr_this.TransformDirection(Vector3.forward);
                                float f_dr = Mathf.Abs(vec_temp_0.x - vec_this.x);
                                float f_du = Mathf.Abs(vec_temp_0.z - vec_this.z);
                                if (f_dr <= 0.05f && f_du <= 0.05f)
                                {
                                    ok_rotate = true;
                                }
                                if (ok_rotate)
                                {
                                    //무기 들어가게해라
                                    if (ok_weapon)
                                    {
                                        WeaponInput();
                                    }
                                    //오브젝트의 앞을 본다음 갖다줘라
                                    this_action = ActionState.ActiveObj;
                                    this_actionbefore = ActionState.Idle;
                                    this_actionsub = ActionStateSub.ActiveObjWait;
                                    AI_state = AIState.ObjWait;
                                    StartCoroutineD("ActiveObj_Co");
                                    time_ai = Random.Range(1.2f, 1.5f);
                                }
                            }
                            else if (obj_target.tag == "DROPOBJ")
                            {
                                //무기 들어가게해라
                                if (ok_weapon)
                                {
                                    WeaponInput();
                                }
                                // Drop objects are picked up without first turning to face them.
                                this_action = ActionState.DropObj;
                                this_actionbefore = ActionState.Idle;
                                this_actionsub = ActionStateSub.DropObjWait;
                                AI_state = AIState.ObjWait;
                                StartCoroutineD("DropObj_Co");
                                time_ai = Random.Range(1.2f, 1.5f);
                            }
                        }
                        else
                        {
                            if (timing_ai >= time_ai)
                            {
                                this_action = ActionState.Idle;
                                ani_this.SetInteger("MovingState", 0);
                                ani_this.SetInteger("Animation_int", Random.Range(1, 4));
                                AI_state = AIState.Rest;
                                time_ai = Random.Range(5f, 8f);
                            }
                            else
                            {
                                timing_ai = timing_ai + Time.deltaTime;
                            }
                        }
                    }
                    else
                    {
                        // While still walking to the object the trader keeps polling ActiveSearch,
                        // so a sensed character can interrupt the errand.
                        if (timing_searchtarget >= time_searchtarget)
                        {
                            timing_searchtarget = 0f;
                            ActiveSearch();
                        }
                        else
                        {
                            timing_searchtarget = timing_searchtarget + Time.deltaTime;
                        }
                    }
                    if (AI_state==AIState.ObjActive)
                    {
                        // This is the 15–20 s timeout set by ActiveSearchObj. For a DOOR target,
                        // which has no arrival branch above, it is the only exit inside this case.
                        if (timing_ai >= time_ai)
                        {
                            AI_state = AIState.Choice;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.ObjWait:
                    if (timing_ai >= time_ai)
                    {
                        AI_state = AIState.Choice;
                    }
                    else
                    {
                        timing_ai = timing_ai + Time.deltaTime;
                    }
                    break;
                case AIState.Search:
                    // Search wanders in 1 m steps every 3–5 s while scanning, and ends in Choice
                    // after time_ai.
                    if (timing_searchrot >= time_searchrot)
                    {
                        time_searchrot = Random.Range(3f, 5f);
                        timing_searchrot = 0f;
                        GotoMove(1);
                        this_action = ActionState.Walk;
                    }
                    else
                    {
                        timing_searchrot = timing_searchrot + Time.deltaTime;
                    }
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearch();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.Search)
                    {
                        if (timing_ai >= time_ai)
                        {
                            AI_state = AIState.Choice;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.SearchMove:
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearch();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.SearchMove)
                    {
                        // Arrival means being within 0.36 m of target, which GotoMove or a newly
                        // computed path end last set.
                        f = Vector3.Distance(tr_this.position, this.target);
                        if (f < 0.36f)
                        {
                            if (Vector3.Distance(tr_this.position,vec_first)>=Random.Range(15f,35f))
                            {
                                AI_state = AIState.SearchMove;
                                GotoMove(5);
                                if (Random.Range(0, 20) > 8)
                                {
                                    this_action = ActionState.Run;
                                }
                                else
                                {
                                    this_action = ActionState.Walk;
                                }
                            }
                            else
                            {
                                // Near home, the trader searches in place for 10–15 s instead of
                                // moving on.
                                AI_state = AIState.Search;
                                time_ai = Random.Range(10f, 15f);
                                time_searchrot = Random.Range(2f, 4f);
                            }
                        }
                        if (timing_ai >= time_ai)
                        {
                            AI_state = AIState.Choice;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                //////////////////////////////////////////
                /////////////대상 발견 후 행동////////////
                /////////////////////////////////////////
                case AIState.Detect:
                    // Detect is a pause of time_ai (0.5–3 s after ActiveSearch, 2–3 s after
                    // SendNoise) during which ActiveSearchDetect may already switch the trader to
                    // Attack.
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearchDetect();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.Detect)
                    {
                        if (timing_ai >= time_ai)
                        {
                            time_ai = Random.Range(10f, 15f);
                            AI_state = AIState.DetectMove;
                            GotoMove(3);
                            // Random.Range(0,20) > 4 gives a 75% chance to run. The separate
                            // Range(0,10) > 6 roll draws a holstered weapon 3 times in 10.
                            if (Random.Range(0, 20) > 4)
                            {
                                this_action = ActionState.Run;
                            }
                            else
                            {
                                this_action = ActionState.Walk;
                            }
                            if (Random.Range(0, 10) > 6)
                            {
                                if (!ok_weapon)
                                {
                                    WeaponOutput();
                                }
                            }
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.DetectMove:
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearchDetect();
                        timing_input = 0f;
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.DetectMove)
                    {
                        f = Vector3.Distance(tr_this.position, this.target);
                        if (f < 0.36f)
                        {
                            AI_state = AIState.DetectInPos;
                            time_ai = Random.Range(6f, 12f);
                            time_searchrot = Random.Range(1.5f, 3f);
                        }
                        // If the point is not reached in time, the trader goes back to Detect.
                        // time_ai still holds this state's 10–15 s, so Detect waits that long
                        // before moving off again.
                        if(timing_ai>=time_ai)
                        {
                            this.AI_state = AIState.Detect;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.DetectInPos:
                    // DetectInPos looks around in 1 m steps every 1.5–3 s and can still lock onto
                    // an enemy through ActiveSearchDetect.
                    if (timing_searchrot >= time_searchrot)
                    {
                        time_searchrot = Random.Range(1.5f, 3f);
                        timing_searchrot = 0f;
                        GotoMove(1);
                        this_action = ActionState.Walk;
                    }
                    else
                    {
                        timing_searchrot = timing_searchrot + Time.deltaTime;
                    }
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        timing_searchtarget = 0f;
                        ActiveSearchDetect();
                        timing_input = 0f;
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.DetectInPos)
                    {
                        if (timing_ai >= time_ai)
                        {
                            this.target = vec_before;
                            // Range(0,10) > 6 passes 3 times in 10, sending the trader to its
                            // spawn point; otherwise it walks back to vec_before. Either way it
                            // stows the weapon and continues in SearchMove, whose arrival logic
                            // decides what comes next.
                            if (Random.Range(0, 10) > 6)
                            {
                                //이동하다가(복귀)
                                GotoMove(5);
                                if (Random.Range(0, 20) > 8)
                                {
                                    this_action = ActionState.Run;
                                }
                                else
                                {
                                    this_action = ActionState.Walk;
                                }
                            }
                            else
                            {
                                //이전 위치로 복귀
                                GotoMove(4);
                                if (Random.Range(0, 20) > 14)
                                {
                                    this_action = ActionState.Run;
                                }
                                else
                                {
                                    this_action = ActionState.Walk;
                                }
                            }
                            WeaponInput();
                            AI_state = AIState.SearchMove;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;

                //////////////////////////////////////////
                /////////////공격 모드////////////////////
                /////////////////////////////////////////
                case AIState.Attack:
                    if (timing_searchtarget >= time_searchtarget)
                    {
                        // The poll timer restarts at 0.05 instead of 0, so with the default 0.2 s
                        // interval ActiveSearchAttack runs every 0.15 s during combat.
                        timing_searchtarget = 0.05f;
                        ActiveSearchAttack();
                    }
                    else
                    {
                        timing_searchtarget = timing_searchtarget + Time.deltaTime;
                    }
                    if (AI_state == AIState.Attack)
                    {
                        if (timing_searchrot >= time_searchrot)
                        {
                            time_searchrot = Random.Range(0.5f, 1f);
                            timing_searchrot = 0f;
                            // A second ActiveSearchDetect every 0.5–1 s lets the trader switch to
                            // a nearer target or a zombie in mid-fight.
                            ActiveSearchDetect();
                        }
                        else
                        {
                            timing_searchrot = timing_searchrot + Time.deltaTime;
                        }
                        //공격 중을 판단해서 타겟 놓칠까 체크
                        if (this_actionsub == ActionStateSub.AttackWeapon)
                        {
                            timing_noattack = 0f;
                        }
                        else
                        {
                            timing_noattack = timing_noattack + Time.deltaTime;
                            if (timing_noattack >= time_noattack)
                            {
                                timing_noattack = 0f;
                                AI_state = AIState.AttackDetour;
                                // The saved movement action is restored and a point 4–6 m to the
                                // side is chosen. After 1.5–2 s, AttackDetour calls WeaponReady on
                                // the same target and goes back to Attack.
                                this_action = this_actionbefore;
                                time_ai = Random.Range(1.5f, 2f);
                                //타겟 우회 주변을 헤맨다.
                                GotoMove(6);
                            }
                        }
                    }
                    break;
                case AIState.AttackDetour:
                    if (timing_searchrot >= time_searchrot)
                    {
                        time_searchrot = Random.Range(0.5f, 1f);
                        timing_searchrot = 0f;
                        ActiveSearchDetect();
                    }
                    else
                    {
                        timing_searchrot = timing_searchrot + Time.deltaTime;
                    }
                    if (AI_state == AIState.AttackDetour)
                    {
                        if (timing_ai >= time_ai)
                        {
                            // WeaponReady re-enters combat against obj_target and repaths to its
                            // current position.
                            WeaponReady(obj_target);
                            AI_state = AIState.Attack;
                        }
                        else
                        {
                            timing_ai = timing_ai + Time.deltaTime;
                        }
                    }
                    break;
                case AIState.RunAway:
                    // RunAway ends within 0.36 m of the flight point: the trader crouches through
                    // AIFearDownUp and stays in Fear for 5–10 s, with AI_statecheck set so the
                    // transition block leaves the pose alone.
                    f = Vector3.Distance(tr_this.position, this.target);
                    if (f < 0.36f)
                    {
                        this.AI_state = AIState.Fear;
                        AI_statecheck = AIState.Fear;
                        time_ai = 0f;
                        time_ai = Random.Range(5f, 10f);
                        AIFearDownUp();
                    }
                    else
                    {
                        if (this_action != ActionState.Run || this_action != ActionState.Walk)
                        {
                            this_action = this_actionnext;
                        }
                    }
                    break;
                case AIState.Fear:
                    // When Fear times out the trader moves to DetectInPos, and the transition
                    // block then calls AIFearDownUp to get up.
                    if (timing_ai >= time_ai)
                    {
                        AI_state = AIState.DetectInPos;
                        time_ai = Random.Range(6f, 12f);
                        time_searchrot = Random.Range(1.5f, 3f);
                    }
                    else
                    {
                        timing_ai = timing_ai + Time.deltaTime;
                    }
                    break;
            }
            // base.Update runs after the state logic on every live frame. When GetNewPath returns
            // true, target is replaced with GetLastPosition(), which the arrival checks then
            // measure against.
            base.Update();
            if (GetNewPath())
            {
                target = GetLastPosition();
            }
        }
    }


    //플래쉬 설정
    private void AIActiveFlash()
    {
        // Acts only when the world's num_daynight differs from the cached value, so the flashlight
        // is reconsidered once per change. Outdoors, a value of 1 switches a lit flash off. Any
        // other value switches an unlit flash on with 49 rolls in 100, or a lit one off with 39 in
        // 100. Because the cache starts at 0, a world value of 0 at spawn is not acted on until it
        // changes.
        if (num_daynight != Master.Use.GetEI().num_daynight)
        {
            this.num_daynight = Master.Use.GetEI().num_daynight;

            if (ok_inout == false)//실외라서 보여줘야한다
            {
                if (this.num_daynight == 1)//낮인데 플래쉬가 켜져있으면
                {
                    if (this.ok_flash == true)
                    {
                        this.FlashOnOff();
                    }
                }
                else
                {
                    if (this.ok_flash == false)
                    {
                        if (Random.Range(0, 100) > 50)
                        {
                            this.FlashOnOff();
                        }
                    }
                    else
                    {
                        if (Random.Range(0, 100) > 60)
                        {
                            this.FlashOnOff();
                        }
                    }
                }
            }
            else //실내인데
            {
                int num_buildingtype = Master.Use.GetBuildingInfo(obj_map.GetComponent<csBuilding>().num_mybuilding).type;
            }
        }
    }


    //도망가기 확률
    private void AIRunAwayCheck()
    {
        // Two independent rolls. Life at or below 25% of lifemax flees on 35 rolls in 100 (≥65),
        // and mental at or below 15% of mentalmax on 25 in 100 (≥75). Either success triggers
        // AIRunAway followed by AIUse; for example, life at 20 of 100 with full mental gives a 35%
        // chance.
        bool ok_run = false;
        //생명이랑 정신력을 먼저 체크한다.
        if (Master.Use.CCDH(num_mychar).life <= Master.Use.CCDH(this.num_mychar).lifemax*0.25f)//생명25퍼 이하일 경우
        {
            if(Random.Range(0,100)>=65)
            {
                ok_run = true;
            }
        }
        if (Master.Use.CCDH(num_mychar).mental <= Master.Use.CCDH(num_mychar).mentalmax*0.15f)//정신력15퍼 이하일 경우
        {
            if (Random.Range(0, 100)>=75)
            {
                ok_run = true;
            }
        }
        if (ok_run)
        {
            AIRunAway();
            //자기회복템 칠 수 있으면 친다
            AIUse();
        }
    }


    private void AIRunAway()
    {
        //도망가!
        GotoMove(7);
        // The flight point is 15–20 m behind. The weapon is stowed and the target dropped, so no
        // attack state keeps hold of it.
        WeaponInput();
        obj_target = null;
        time_ai = 60f;
        AI_state = AIState.RunAway;
        this_action = ActionState.Run;
        //이 3줄은 중요하다!! 꼭 해라!!
        this_actionbefore = ActionState.Run;
        this_actionnext = ActionState.Run;
        ani_this.SetInteger("Animation_int", 0);
    }


    //회복 아이템 소지 중일 시, 사용한다
    private void AIUse()
    {
        // Scans carried items in order and uses only the first one whose item type is Use and
        // whose Use record has type 102; if none matches, nothing happens.
        bool ok_use = false;
        string num_use = string.Empty;
        for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
        {
            if (Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype==(int)csItem.CodeState.Use&&Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type==102)
            {
                ok_use = true;
                num_use = Master.Use.CCDH(num_mychar).carryitem[i];
                break;
            }
        }
        if (ok_use)
        {
            ActiveUse(num_use);
        }
    }


    //AI 상호작용을 위한 앉기
    private void AISitDownUp()
    {
        // Toggle. If not sitting, it first winds down the current action: a weapon action gets
        // sub-state ReadyWeapon and sends DeActiveTarget to obj_target, and an object action stops
        // both object coroutines. It then clears obj_target and sits; if already sitting, it only
        // stands. Nothing happens during Dead, NoAction or Delay, and the weapon branch needs
        // obj_target to be set.
        if (this_action != ActionState.Dead && this_action != ActionState.NoAction&&this_action != ActionState.Delay)
        {
            if (this_action != ActionState.Sit)//일단 앉는다
            {
                //무기 사용 중이면 무기를 넣는다.
                if (this_action == ActionState.Melee || this_action == ActionState.Gun)
                {
                    this_actionsub = ActionStateSub.ReadyWeapon;
                    obj_target.SendMessage("DeActiveTarget");
                }
                else if (this_action == ActionState.ActiveObj||this_action==ActionState.DropObj)
                {
                    StopCoroutineD("ActiveObj_Co");
                    StopCoroutineD("DropObj_Co");
                }
                obj_target = null;
                SitDownUp();
            }
            else
            {
                SitDownUp();//일어선다
            }
        }
    }


    //AI 공포를 위한 숨기
    private void AIFearDownUp()
    {
        // Same wind-down as AISitDownUp, but it ends in FearDownUp; the test for the current pose
        // still checks ActionState.Sit.
        if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
        {
            if (this_action != ActionState.Sit)//일단 앉는다
            {
                //무기 사용 중이면 무기를 넣는다.
                if (this_action == ActionState.Melee || this_action == ActionState.Gun)
                {
                    this_actionsub = ActionStateSub.ReadyWeapon;
                    obj_target.SendMessage("DeActiveTarget");
                }
                else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj)
                {
                    StopCoroutineD("ActiveObj_Co");
                    StopCoroutineD("DropObj_Co");
                }
                obj_target = null;
                FearDownUp();
            }
            else
            {
                FearDownUp();
            }
        }
    }



    //랜덤하게 찾을 위치 선정
    private void GotoMove(int num_state)
    {
        // Picks a destination by mode, stores it in target, calls base.SearchPath and zeroes
        // timing_targetcheck and timing_nowmoving. Random modes draw a local direction (f1
        // sideways, f2 forward) in the trader's frame, reject draws by |f1|, normalise it and
        // scale it by f_range. Modes 3, 4 and 5 read vec_next, vec_before and vec_first, and mode
        // 8 reads the current target, so callers set those first.
        float f1 = 0f;  //랜덤x
        float f2 = 0f;  //랜덤y
        float f_range = 0f;    //랜덤range

        Vector3 vec_dir = Vector3.zero;
        Vector3 vec_target = Vector3.zero;

        //1 : 일정 지역, 전방 2 : 일정 거리, 전방
        //3 : 감지 지점, 4 : 이전 위치 복귀
        //5 : 스폰 지점 복귀
        //6 : 적 우회위치 헤매기
        //7 : 뒤로 도망, 8 : 현재 목표 반대 방향으로 도망
        switch (num_state)
        {
            case 1:
                // Mode 1 is a 1 m step with a sideways part of at least 0.2 and a forward part
                // from −1 to 0.3, so it goes mostly to the side or backward.
                do
                {
                    f1 = Random.Range(-1f, 1f);
                    f2 = Random.Range(-1f, 0.3f);
                }while (Mathf.Abs(f1) < 0.2f);
                f_range = 1f;
                vec_dir = tr_this.TransformDirection(new Vector3(f1, 0f, f2).normalized);
                vec_target = tr_this.position + vec_dir * f_range;
                break;
            // Mode 2 goes 5–15 m with a forward part from −0.2 to 1; it serves plain wandering and
            // the step away from fire and virus buffs.
            case 2:
                do
                {
                    f1 = Random.Range(-1f, 1f);
                    f2 = Random.Range(-0.2f, 1f);
                }while (Mathf.Abs(f1) < 0.2f);
                f_range = Random.Range(5f, 15f);
                vec_dir = tr_this.TransformDirection(new Vector3(f1, 0f, f2).normalized);
                vec_target = tr_this.position + vec_dir * f_range;
                break;
            case 3:
                vec_target = vec_next;
                break;
            case 4:
                vec_target = vec_before;
                break;
            case 5:
                vec_target = vec_first;
                break;
            // Mode 6 goes 4–6 m with a sideways part above 0.5. For example, f1 = 0.8 and f2 = 0.1
            // normalise to about (0.99, 0, 0.12), almost straight to the side.
            case 6:
                do
                {
                    f1 = Random.Range(-1f, 1f);
                    f2 = Random.Range(-0.2f, 0.5f);
                } while (Mathf.Abs(f1) <= 0.5f);
                f_range = Random.Range(4f, 6f);
                vec_dir = tr_this.TransformDirection(new Vector3(f1, 0f, f2).normalized);
                vec_target = tr_this.position + vec_dir * f_range;
                break;
            // Mode 7 keeps the sideways part at most 0.3 and the forward part from −1 to −0.7, so
            // the point lies 15–20 m roughly straight behind.
            case 7:
                do
                {
                    f1 = Random.Range(-1f, 1f);
                    //무조건 뒤로만
                    f2 = Random.Range(-1f, -0.7f);
                } while (Mathf.Abs(f1) > 0.3f);
                f_range = Random.Range(15f, 20f);
                vec_dir = tr_this.TransformDirection(new Vector3(f1, 0f, f2).normalized);
                vec_target = tr_this.position + vec_dir * f_range;
                break;
            case 8:
                // Mode 8 goes 15–25 m directly away from the current target. If target equals the
                // trader's position, the direction normalises to zero and the destination becomes
                // the trader's own position.
                vec_dir = (tr_this.position - target).normalized;
                f_range = Random.Range(15f, 25f);
                vec_target = tr_this.position + vec_dir * f_range;
                break;
        }
        //타겟 갱신
        target = vec_target;
        base.SearchPath();
        timing_targetcheck = 0f;
        timing_nowmoving = 0f;
    }


    //AI 탐지 모드 - 오브젝트 찾기
    private void ActiveSearchObj()
    {
        //시작지점은 이지점에서 부터
        Vector3 vec_dis = tr_this.position;
        // The eye point sits 2 m above the pivot. The sphere of radius dis_search is centred
        // dis_search ahead, so its rear edge touches the eye and only space in front is sensed.
        // Example: in ObjSearch indoors without flash, dis_search is 7×0.6×1.2+1 = 6.04, so
        // objects up to about 12 m ahead fall inside.
        vec_dis.y = vec_dis.y + 2f;
        //방향도 그 캐릭터가 바라보는 방향으로 부터
        Vector3 vec_dir = tr_this.TransformDirection(Vector3.forward);
        //리스트로 모아두고
        Collider[] cols = Physics.OverlapSphere(vec_dis + vec_dir * dis_search, dis_search, 1 << 12 | 1 << 13 | 1 << 22);
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < cols.Length; i++)
        {
            GameObject obj_temp = cols[i].gameObject;
            bool ok_selectadd = true;
            // Self and extra colliders of an already collected GameObject are skipped; unlike the
            // character scans, no tag filter applies here.
            if (obj_temp != obj_this)
            {
                for (int j = 0; j < objs.Count; j++)
                {
                    if (obj_temp == objs[j])
                    {
                        ok_selectadd = false;
                        break;
                    }
                }
            }
            else
            {
                ok_selectadd = false;
            }
            if (ok_selectadd)
            {
                objs.Add(obj_temp);
            }
        }
        if (objs.Count > 0)
        {
            //새로 lists를 만들어서 최대한 trace 가능한 대상들을 필터링한다.
            List<GameObject> lists = new List<GameObject>();
            RaycastHit hit;
            Vector3 vec_godir = Vector3.zero;
            for (int i = 0; i < objs.Count; i++)
            {
                float f_who = Vector3.Distance(tr_this.position, objs[i].transform.position);
                // Ray runs from the eye toward the object; a layer-10 hit closer than the object
                // hides it, no hit within 25 m counts as visible.
                vec_godir = (objs[i].transform.position - vec_dis).normalized;
                if (Physics.Raycast(vec_dis, vec_godir, out hit, 25f, 1 << 10))
                {
                    //벽보다 가까우면 추가함
                    if (f_who < hit.distance)
                    {
                        lists.Add(objs[i]);
                    }
                }
                else
                {
                    lists.Add(objs[i]);
                }
            }
            if (lists.Count > 0)
            {
                // Range(0,100) > 70 passes for 71–99, so about 29% of scans pick a random visible
                // object; the rest end the walk and return to Choice.
                if (Random.Range(0, 100) > 70)
                {
                    int num_temp = Random.Range(0, lists.Count);
                    //해당 행동에 따라 target 위치가 달라짐
                    switch(lists[num_temp].tag)
                    {
                        case "ACTIVEBOX":
                            // Boxes are approached at their child named Front, while the ObjActive
                            // arrival test measures to the box itself.
                            target = lists[num_temp].transform.Find("Front").position;
                            obj_target = lists[num_temp];
                            break;
                        case "DROPOBJ":
                            target = lists[num_temp].transform.position;
                            obj_target = lists[num_temp];
                            break;
                        case "DOOR":
                            target = lists[num_temp].transform.position;
                            obj_target = lists[num_temp];
                            break;
                    }
                    // vec_next receives the chosen point for GotoMove(3), and vec_before remembers
                    // where the errand started.
                    vec_next = target;
                    vec_before = tr_this.position;
                    AI_state = AIState.ObjActive;
                    this_action = ActionState.Walk;
                    time_ai = Random.Range(15f, 20f);
                    GotoMove(3);
                }
                else
                {
                    //아니면 그냥 꺼버려
                    this_action = ActionState.Idle;
                    AI_state = AIState.Choice;
                }
            }
        }
    }


    //AI 탐지 모드 - 사람 찾기
    private void ActiveSearch()
    {
        //시작지점은 이지점에서 부터
        Vector3 vec_dis = tr_this.position;
        // Uses the same forward sphere and wall test as ActiveSearchObj, but on layer 11 and only
        // for tags in list_hit. Finding someone does not start an attack: the nearest visible one
        // becomes target and vec_next, and the trader enters Detect for 0.5–3 s.
        vec_dis.y = vec_dis.y + 2f;
        //방향도 그 캐릭터가 바라보는 방향으로 부터
        Vector3 vec_dir = tr_this.TransformDirection(Vector3.forward);
        //리스트로 모아두고
        Collider[] cols = Physics.OverlapSphere(vec_dis + vec_dir * dis_search, dis_search, 1 << 11);
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < cols.Length; i++)
        {
            GameObject obj_temp = cols[i].gameObject;
            bool ok_selectadd = true;
            if (obj_temp != obj_this)
            {
                if (list_hit.Contains(obj_temp.tag))
                {
                    for (int j = 0; j < objs.Count; j++)
                    {
                        if (obj_temp == objs[j])
                        {
                            ok_selectadd = false;
                            break;
                        }
                    }
                }
                else
                {
                    ok_selectadd = false;
                }
            }
            else
            {
                ok_selectadd = false;
            }
            if (ok_selectadd)
            {
                objs.Add(obj_temp);
            }
        }
        if (objs.Count > 0)
        {
            //새로 lists를 만들어서 최대한 trace 가능한 대상들을 필터링한다.
            List<GameObject> lists = new List<GameObject>();
            RaycastHit hit;
            Vector3 vec_godir = Vector3.zero;
            for (int i = 0; i < objs.Count; i++)
            {
                float f_who = Vector3.Distance(tr_this.position, objs[i].transform.position);
                vec_godir = (objs[i].transform.position - vec_dis).normalized;
                if (Physics.Raycast(vec_dis, vec_godir, out hit, 25f, 1 << 10))
                {
                    //벽보다 가까우면 추가함
                    if (f_who < hit.distance)
                    {
                        lists.Add(objs[i]);
                    }
                }
                else
                {
                    lists.Add(objs[i]);
                }
            }
            if (lists.Count > 0)
            {
                //거리상으로 가장 가까운 대상을 타겟으로 잡는다(뭔가 느낀다.)
                List<float> list_dis = new List<float>();
                // Distances serve as dictionary keys, so two candidates at exactly the same
                // distance map to the later index; the first entry of the sorted list gives the
                // nearest.
                Dictionary<float, int> dict_who = new Dictionary<float, int>();
                for (int i = 0; i < lists.Count; i++)
                {
                    float distemp = Vector3.Distance(tr_this.position, lists[i].transform.position);
                    list_dis.Add(distemp);
                    dict_who[distemp] = i;
                }
                list_dis.Sort();
                int i_who = dict_who[list_dis[0]];
                target = lists[i_who].transform.position;
                vec_next = lists[i_who].transform.position;
                vec_before = tr_this.position;
                AI_state = AIState.Detect;
                time_ai = Random.Range(0.5f, 3f);
                this_action = ActionState.Idle;
                ani_this.SetInteger("Animation_int", 0);
            }
        }
    }


    //AI 대상 타겟 모드
    //대상이 눈에 보이면
    private void ActiveSearchDetect()
    {
        //시작지점은 이지점에서 부터
        Vector3 vec_dis = tr_this.position;
        // Shares the scan and visibility filter with ActiveSearch but commits to combat. Among
        // visible candidates the nearest ZOMBIE wins; without one, the nearest accepted tag is
        // chosen.
        vec_dis.y = vec_dis.y + 2f;
        //방향도 그 캐릭터가 바라보는 방향으로 부터
        Vector3 vec_dir = tr_this.TransformDirection(Vector3.forward);
        //리스트로 모아두고
        Collider[] cols = Physics.OverlapSphere(vec_dis + vec_dir * dis_search, dis_search, 1 << 11);
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < cols.Length; i++)
        {
            GameObject obj_temp = cols[i].gameObject;
            bool ok_selectadd = true;
            if (obj_temp != obj_this)
            {
                if (list_hit.Contains(obj_temp.tag))
                {
                    for (int j = 0; j < objs.Count; j++)
                    {
                        if (obj_temp == objs[j])
                        {
                            ok_selectadd = false;
                            break;
                        }
                    }
                }
                else
                {
                    ok_selectadd = false;
                }
            }
            else
            {
                ok_selectadd = false;
            }
            if (ok_selectadd)
            {
                objs.Add(obj_temp);
            }
        }
        if (objs.Count > 0)
        {
            //새로 lists를 만들어서 최대한 trace 가능한 대상들을 필터링한다.
            List<GameObject> lists = new List<GameObject>();
            RaycastHit hit;
            Vector3 vec_godir = Vector3.zero;
            for (int i = 0; i < objs.Count; i++)
            {
                float f_who = Vector3.Distance(tr_this.position, objs[i].transform.position);
                vec_godir = (objs[i].transform.position - vec_dis).normalized;
                if (Physics.Raycast(vec_dis, vec_godir, out hit, 25f, 1 << 10))
                {
                    //벽보다 가까우면 추가함
                    if (f_who < hit.distance)
                    {
                        lists.Add(objs[i]);
                    }
                }
                else
                {
                    lists.Add(objs[i]);
                }
            }
            if (lists.Count > 0)
            {
                //거리상으로 가장 가까운 대상을 타겟으로 잡는다(뭔가 느낀다.)
                List<float> list_dis = new List<float>();
                Dictionary<float, int> dict_who = new Dictionary<float, int>();
                for (int i = 0; i < lists.Count; i++)
                {
                    float distemp = Vector3.Distance(tr_this.position, lists[i].transform.position);
                    list_dis.Add(distemp);
                    dict_who[distemp] = i;
                }
                list_dis.Sort();
                //거리상으로 좀비가 있을 경우 우선 순위로 정한다.
                bool ok_zombie = false;
                int i_who = 0;
                // list_dis is walked in ascending order, so the first ZOMBIE found is the closest
                // zombie even when a non-zombie is nearer.
                for (int i = 0; i < lists.Count; i++)
                {
                    if(lists[dict_who[list_dis[i]]].CompareTag("ZOMBIE"))
                    {
                        i_who = dict_who[list_dis[i]];
                        ok_zombie = true;
                        break;
                    }
                }
                if (!ok_zombie)
                {
                    i_who = dict_who[list_dis[0]];
                }
                // Attack setup and WeaponReady run only when the chosen object differs from
                // obj_target, so the periodic calls during Attack and AttackDetour do not restart
                // combat against the same target.
                if (obj_target != lists[i_who])
                {
                    obj_target = lists[i_who];
                    target = obj_target.transform.position;
                    vec_next = obj_target.transform.position;
                    vec_before = tr_this.position;
                    AI_state = AIState.Attack;
                    time_searchrot = Random.Range(0.5f, 1f);
                    // Arms the 8–10 s give-up timer that the Attack case checks against
                    // timing_noattack.
                    time_noattack = Random.Range(8f, 10f);
                    WeaponReady(lists[i_who]);
                    ani_this.SetInteger("Animation_int", 0);
                }
            }
        }
    }


    //공격
    //목표에 따른 전투 모드 들어가기
    private void WeaponReady(GameObject obj_temp)
    {
        //현재 이동상태가 걷거나 뛰는 상태라면 되돌아 올 행동을 저장한다
        if (this_action == ActionState.Idle || this_action == ActionState.Walk)
        {
            // Remembers how to move once combat ends. Idle and Walk both save Walk, Run saves Run,
            // and any other action leaves this_actionbefore unchanged.
            this_actionbefore = ActionState.Walk;
        }
        else if (this_action == ActionState.Run)
        {
            this_actionbefore = ActionState.Run;
        }
        // Slot 0 holds the active weapon. Type 2 selects Gun and types 1, 3 and 4 select Melee;
        // any other type keeps the current action.
        string num_gun = Master.Use.CCDH(num_mychar).weaponslot[0];
        //캐릭터의 행동 결정
        switch (Master.Use.GIDW(num_gun).type)
        {
            case 1:
                this_action = ActionState.Melee;
                break;
            case 2:
                this_action = ActionState.Gun;
                break;
            case 3:
                this_action = ActionState.Melee;
                break;
            case 4:
                this_action = ActionState.Melee;
                break;
        }
        //행동하려는 상태가 공격중이 아니라면
        if (this_actionsub != ActionStateSub.ReadyWeapon)
        {
            //햇던 샷 리셋
            num_shoot = 0;
            //전투상태로 전환
            this_actionsub = ActionStateSub.ReadyWeapon;
            // num_shoot, timing_output and timing_rof are reset only when the sub-state was not
            // already ReadyWeapon; drawing a holstered weapon below resets them as well.
            timing_output = 0f;
            timing_rof = Master.Use.GIDW(num_gun).rof;
        }
        if (!ok_weapon)
        {
            //되돌아올 이동상태를 저장하고 총을 꺼낸다.
            num_shoot = 0;
            timing_rof = Master.Use.GIDW(num_gun).rof;
            timing_output = 0f;
            WeaponOutput();
        }
        // The animator receives the weapon's type and lowtype, and movement is stopped before the
        // new path to the target is requested.
        ani_this.SetInteger("Animation_int", 0);
        //무기에 맞게 변경
        ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(num_gun).type);
        ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(num_gun).lowtype);
        //걷거나 뛰고 있을 수도 있으니 멈춰세워
        ani_this.SetInteger("MovingState", 0);
        //위치도 새로 갱신해준다
        obj_target = obj_temp;
        target = obj_target.transform.position;
        SearchPath();
    }


    //AI 적 목표 공격
    //적이 눈에 보여서 위치 파악 됨
    private void ActiveSearchAttack()
    {
        // The chase is abandoned only when the trader is at least a random 30–50 m from vec_before
        // and a 49-in-100 roll passes. Example: at 40 m the distance test passes half the time, so
        // roughly a quarter of polls give up and send the trader home in DetectMove at a run.
        bool ok_tomuch = true;
        //목표물이 시작 지점에 멀었나판단
        if(Vector3.Distance(tr_this.position,vec_before)>=Random.Range(30f,50f)&&Random.Range(0,100)>50)
        {
            ok_tomuch = false;
        }
        if (ok_tomuch)
        {
            //장애물이 있으면 그 이전에 되돌아가라
            Vector3 vec_dis = tr_this.position+new Vector3(0f,2f,0f);
            RaycastHit hit;
            Vector3 vec_godir = (obj_target.transform.position - tr_this.position).normalized;
            bool ok_next = false;
            // With no wall hit the cutoff is 22 m, not the 25 m ray length, so a target 22 m or
            // more away counts as lost even in the open.
            float f_hitdis = 22f;
            if (Physics.Raycast(vec_dis, vec_godir, out hit, 25f, 1 << 10))
            {
                f_hitdis = hit.distance;
            }
            if (Vector3.Distance(tr_this.position,obj_target.transform.position)>=f_hitdis)
            {
                ok_next = true;
            }
            // !ok_next means the target is still in sight: weapons are readied, possibly switched
            // by range, and the movement style is chosen.
            if (!ok_next)
            {
                //적과의 거리에 따라 주력 무기 사태가 달라진다.
                float f_savedis = Vector3.Distance(this.tr_this.position, this.obj_target.transform.position);
                string num_weaponmain = Master.Use.CCDH(num_mychar).weaponslot[0];
                string num_weaponsub = Master.Use.CCDH(num_mychar).weaponslot[1];
                if (Master.Use.GID(num_weaponmain) != null)
                {
                    QuickWeaponOut(0);
                }
                if (Master.Use.GID(num_weaponsub) != null)
                {
                    QuickWeaponOut(1);
                }
                //먼정도에 따라서 총을 들었다 칼을 들었다 바꾸자
                if (f_savedis > 10f)
                {
                    // Beyond 10 m, a melee main weapon (type 1 or 3) swaps to a gun in slot 1 that
                    // has ammo in its magazine, on 4 polls in 100 (>95).
                    if (Master.Use.GIDW(num_weaponmain).type == 1 || Master.Use.GIDW(num_weaponmain).type == 3)
                    {
                        if (Master.Use.GIDW(num_weaponsub).type == 2 && Master.Use.GIDW(num_weaponsub).maginammo>0)
                        {
                            if (Random.Range(0, 100) > 95)
                            {
                                QuickWeaponChange();
                            }
                        }
                    }
                }
                else if (f_savedis < 5f && ok_reload == false)
                {
                    // Under 5 m and not reloading, a gun swaps to a type-1 sub weapon on 9 polls
                    // in 100 (>90).
                    if (Master.Use.GIDW(num_weaponmain).type == 2 && Master.Use.GIDW(num_weaponsub).type == 1)
                    {
                        if (Random.Range(0, 100) > 90)
                        {
                            QuickWeaponChange();
                        }
                    }
                }
                //총기에 한발도 없으면 무조건 검으로 전환
                if (Master.Use.GIDW(num_weaponmain).type == 2&&ok_reload==false&&Master.Use.GIDW(num_weaponmain).maginammo<=0)
                {
                    // An empty gun forces a swap with no random roll when no carried Use item of
                    // type 101 has a lowtype equal to the gun's ammo field.
                    bool ok_here = false;
                    //해당 탄이 있다면 넘어간다.
                    for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
                    {
                        if (Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype == (int)csItem.CodeState.Use
                            && Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type == 101
                            && Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).lowtype == Master.Use.GIDW(num_weaponmain).ammo)
                        {
                            ok_here = true;
                            break;
                        }
                    }
                    if (!ok_here)
                    {
                        QuickWeaponChange();
                    }
                }
                // The action is recomputed from slot 0 after any swap, using the same type mapping
                // as WeaponReady.
                switch (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).type)
                {
                    case 1:
                        this_action = ActionState.Melee;
                        break;
                    case 2:
                        this_action = ActionState.Gun;
                        break;
                    case 3:
                        this_action = ActionState.Melee;
                        break;
                    case 4:
                        this_action = ActionState.Melee;
                        break;
                }
                // For a melee action, Run is saved as the return action on 4 rolls in 20 under 10
                // m and on 11 in 20 at 10 m or more.
                if (f_savedis < 10f)
                {
                    if (Random.Range(0, 20) > 15)
                    {
                        if (this_action == ActionState.Melee)
                        {
                            this_actionbefore = ActionState.Run;
                        }
                    }
                }
                if (f_savedis >= 10f)
                {
                    if (Random.Range(0, 20) > 8)
                    {
                        if (this_action == ActionState.Melee)
                        {
                            this_actionbefore = ActionState.Run;
                        }
                    }
                }
                //20m 멀면, target check
                if (f_savedis > 20f)
                {
                    // Beyond 20 m the path is rebuilt to the target's current position on every
                    // poll.
                    target = obj_target.transform.position;
                    SearchPath();
                }
                // A PLAYER target is sent Detection on every poll while it is still in sight.
                if(obj_target.tag == "PLAYER")
                {
                    obj_target.SendMessage("Detection");
                }
            }
            else
            {
                //타겟 초기화
                if (this_action != ActionState.Delay)
                {
                    // The last seen position becomes vec_next, and the trader chases it in
                    // DetectMove for 10–15 s, running 75% of the time; during Delay nothing
                    // changes.
                    this.vec_next = obj_target.transform.position;
                    obj_target = null;
                    GotoMove(3);
                    this_action = this_actionbefore;
                    time_ai = Random.Range(10f, 15f);
                    AI_state = AIState.DetectMove;
                    if (Random.Range(0, 20) > 4)
                    {
                        this_action = ActionState.Run;
                        this_actionbefore = ActionState.Run;
                        this_actionnext = ActionState.Run;
                    }
                    else
                    {
                        this_action = ActionState.Walk;
                        this_actionbefore = ActionState.Walk;
                        this_actionnext = ActionState.Walk;
                    }
                }
            }
        }
        else
        {
            //너무 멀어져서 타겟 초기화
            obj_target = null;
            // Giving up heads back to vec_first, still in DetectMove, so arriving there leads to
            // DetectInPos.
            GotoMove(5);
            AI_state = AIState.DetectMove;
            this_action = ActionState.Run;
            this_actionbefore = ActionState.Run;
            this_actionnext = ActionState.Run;
        }
    }


    //드롭 오브젝트 획득
    private void GetDropObj(string num_item)
    {
        //획득 확률 25%
        if (Random.Range(0, 100) > 75)
        {
            // On a successful roll the item is added, and ItemMax then trims the inventory.
            Debug.Log("GetItem:" + num_item);
            ItemGet(num_item);
            ItemMax();
        }
    }


    //아이템 먹고 최대 개수가 넘으면, 최대 개수로 올 때까지 버림
    private void ItemMax()
    {
        // Each pass rebuilds the counted list from carryitem: weapons of type 1 or 2, every Use
        // item and every Bank item count, and nothing else does. While more than 20 count, the
        // last counted item is trashed (a Use item with its full amount) and the list is rebuilt;
        // 23 counted items, for example, take three trashing passes.
        while (true)
        {
            List<string> list_dump = new List<string>();
            int i = 0;
            string num_itemnow = string.Empty;
            for (i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
            {
                num_itemnow = Master.Use.CCDH(num_mychar).carryitem[i];
                switch (Master.Use.GID(num_itemnow).itemtype)
                {
                    case (int)csItem.CodeState.Weapon:
                        if (Master.Use.GIDW(num_itemnow).type == 1 || Master.Use.GIDW(num_itemnow).type == 2)
                        {
                            list_dump.Add(num_itemnow);
                        }
                        break;
                    case (int)csItem.CodeState.Use:
                        list_dump.Add(num_itemnow);
                        break;
                    case (int)csItem.CodeState.Bank:
                        list_dump.Add(num_itemnow);
                        break;
                }
            }
            //20개를 넘으면 TRASH시킨다
            if (list_dump.Count > 20)
            {
                num_itemnow = list_dump[list_dump.Count - 1];
                switch (Master.Use.GID(num_itemnow).itemtype)
                {
                    case (int)csItem.CodeState.Weapon:
                        ItemTrash(message(num_itemnow, 1, true));
                        break;
                    case (int)csItem.CodeState.Use:
                        ItemTrash(message(num_itemnow, Master.Use.GIDU(num_itemnow).amount, true));
                        break;
                    case (int)csItem.CodeState.Bank:
                        ItemTrash(message(num_itemnow, 1, true));
                        break;
                }
            }
            else
            {
                break;
            }
        }
        
    }


    //상호작용 상자 작동
    private void GetActiveObj(string num_boxitem)
    {
        // Only ITEMSAVE boxes are handled. With n items in the box, a roll above 100 − 4n takes
        // one of them at random through BoxLeave. So 5 items give 19 chances in 100, 26 or more
        // always succeed, and an empty box never succeeds.
        if(Master.Use.GIDA(num_boxitem).type== (int)csActveObj.Type.ITEMSAVE)
        {
            bool ok_getitem = false;
            if (Random.Range(0, 100) > 100-Master.Use.GIDA(num_boxitem).carryitem.Count*4)
            {
                ok_getitem = true;
                //획득시 먹기
                string num_getitem = Master.Use.GIDA(num_boxitem).carryitem[Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count)];
                Master.GameData.BoxLeave(num_boxitem, num_getitem);
            }
            if (Master.Use.GIDA(num_boxitem).type!=(int)csActveObj.Type.DROPOBJ|| Master.Use.GIDA(num_boxitem).type != 155)
            {
                if (!ok_getitem && Master.Use.GIDA(num_boxitem).carryitem.Count < 20 && Master.Use.GIDA(num_boxitem).type == (int)csActveObj.Type.ITEMVIEW
                    &&Random.Range(0,100)>100-Master.Use.CCDH(num_mychar).carryitem.Count*2)
                {
                    int iindex = Random.Range(0, Master.Use.CCDH(num_mychar).carryitem.Count);
                    string num_item = Master.Use.CCDH(num_mychar).carryitem[iindex];
                    //상자에 넣기
                    Master.GameData.BoxIn(num_boxitem, num_item);
                    Master.Use.CCDH(num_mychar).LeaveItem(num_item);
                    Master.Use.CCDH(num_mychar).ArrayItem();
                }
            }
        }
    }


    //문에 도착하면 내부/외부로 이동
    private void NPCInDoor(string num_door)
    {
        // Acts only while heading to an object. A door with no building_conect leads out: the map
        // at csManager.mapinfo[1, 1] is searched for the DoorObj whose record connects to this
        // door's building_this, and DoorOut is sent with this transform and that door's position.
        // A door into a GENERAL or BANK building instead adds the trader to that building's
        // charlist, zeroes its stored position and calls ReturnBank.
        if (AI_state == AIState.ObjActive)
        {
            if (Master.Use.GIDD(num_door).building_conect == string.Empty)
            {
                //내부 리턴
                GameObject child_map = csManager.mapinfo[1, 1].map;
                Debug.Log(child_map);
                GameObject obj_temp = null;
                Vector3 vec_temp = Vector3.zero;
                string num_door_this = Master.Use.GIDD(num_door).building_this;
                for (int i = 0; i < child_map.transform.Find("Obj").childCount; i++)
                {
                    obj_temp = child_map.transform.Find("Obj").GetChild(i).gameObject;
                    if (obj_temp.name == "DoorObj")
                    {
                        if (Master.Use.GIDD(obj_temp.GetComponent<csDoorObj>().num_myitem).building_conect == num_door_this)
                        {
                            // If no door matches, vec_temp stays Vector3.zero, and that is the
                            // position DoorOut receives.
                            vec_temp = obj_temp.transform.position;
                            break;
                        }
                    }
                }
                object[] obj = new object[2]
                {
                    tr_this,
                    vec_temp
                };
                child_map.SendMessage("DoorOut", obj);
            }
            else
            {
                //건물 연결로 들어감
                if (Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == (int)csBuilding.Type.GENERAL
                    || Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == (int)csBuilding.Type.BANK)
                {
                    //리젠리스트에서 지우기위해 건물리스트에 넣어줌
                    Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).charlist.Add(this.num_mychar);
                    Master.Use.CCD(num_mychar).pos.SetVector3(0f, 0f, 0f);
                    ReturnBank();
                }
            }
        }
    }


    //이펙트
    private void ActiveTarget()
    {
        // ActiveTarget, ActiveTargetTrade and DeActiveTarget only switch the outline: on with
        // argument 3, on with argument 2, or off.
        SetOutline(true, 3);
    }


    //거래 대상 선택용
    private void ActiveTargetTrade()
    {
        SetOutline(true, 2);
    }


    //이펙트
    private void DeActiveTarget()
    {
        SetOutline(false, 0);
    }


    //신호 감지
    private void FindSignal(GameObject obj_temp)
    {
        // Each signal object is reacted to only once; 49% chance to investigate it, otherwise flee
        // away from the signal.
        if (obj_signal != obj_temp)
        {
            obj_signal = obj_temp;
            if (Random.Range(0, 100) > 50)
            {
                // Investigating walks toward the signal through vec_next and obj_target, running
                // on 34 rolls in 100. Fleeing sets target to the signal first because GotoMove(8)
                // moves away from target.
                vec_next = obj_temp.transform.position;
                obj_target = obj_temp;
                GotoMove(3);
                AI_state = AIState.SearchMove;
                if (Random.Range(0, 100) > 65)
                {
                    this_action = ActionState.Run;
                    this_actionbefore = ActionState.Run;
                    this_actionnext = ActionState.Run;
                }
                else
                {
                    this_action = ActionState.Walk;
                    this_actionbefore = ActionState.Walk;
                    this_actionnext = ActionState.Walk;
                }
            }
            else
            {
                target = obj_temp.transform.position;
                GotoMove(8);
                AI_state = AIState.SearchMove;
                this_action = ActionState.Run;
                this_actionbefore = ActionState.Run;
                this_actionnext = ActionState.Run;
            }
            ani_this.SetInteger("Animation_int", 0);
        }
    }


    //폭탄 소리
    private void FindBomb(GameObject obj_bomb)
    {
        // Flees away from the bomb passed in.
        target = obj_bomb.transform.position;
        // target must hold the bomb position before GotoMove(8), which picks a point 15–25 m
        // directly away from it; SearchMove's arrival logic takes over from there.
        GotoMove(8);
        AI_state = AIState.SearchMove;
        this_action = ActionState.Run;
        this_actionbefore = ActionState.Run;
        this_actionnext = ActionState.Run;
        ani_this.SetInteger("Animation_int", 0);
    }


    //총기의 소리를 듣고 캐릭터 갱신
    //소리 발생 위치, 소리 범위, tag
    private void SendNoise(object[] obj)
    {
        // obj must hold a Vector3 position, a float range and a string tag in that order, or the
        // casts throw. The trader reacts only within 75% of the range (range 40 reaches 30 m),
        // only in calm states and only to list_hit tags. It then investigates in Detect for 2–3 s
        // and leaves time_searchtarget at a new 0.2–0.5 s.
        Vector3 vec_temp = (Vector3)obj[0];
        float f_range = (float)obj[1];
        string str_tag = (string)obj[2];
        float f_savedis = Vector3.Distance(tr_this.position, vec_temp);
        if (f_range * 0.75f > f_savedis)
        {
            if (this_action != ActionState.Delay && this_action != ActionState.NoAction)
            {
                if (AI_state == AIState.Idle || AI_state == AIState.ObjActive || AI_state == AIState.ObjSearch || AI_state == AIState.Search || AI_state == AIState.SearchMove || AI_state == AIState.Sit || AI_state == AIState.Rest)
                {
                    if (list_hit.Contains(str_tag))
                    {
                        target = vec_temp;
                        vec_next = vec_temp;
                        vec_before = tr_this.position;
                        AI_state = AIState.Detect;
                        time_ai = Random.Range(2f, 3f);
                        time_searchtarget = Random.Range(0.2f, 0.5f);
                        // Range(0,10) > 4 passes for 5–9, so half of the reactions are at a run.
                        if (Random.Range(0, 10) > 4)
                        {
                            this_action = ActionState.Run;
                            this_actionbefore = ActionState.Run;
                            this_actionnext = ActionState.Run;
                        }
                        else
                        {
                            this_action = ActionState.Walk;
                            this_actionbefore = ActionState.Walk;
                            this_actionnext = ActionState.Walk;
                        }
                        ani_this.SetInteger("Animation_int", 0);
                    }
                }
            }
        }
    }


    //트레이드 시작할 때, 트레이드 대기중이다.
    private void ActiveTrade(object[] obj)
    {
        // Only a trader in TradeWait accepts. obj[0] must be the GameObject starting the trade; it
        // becomes obj_target and receives ActiveTrade back, with this object and num_mychar packed
        // by message().
        if (AI_state == AIState.TradeWait)
        {
            GameObject obj_sel = (GameObject)obj[0];
            ani_this.SetInteger("Animation_int", 0);
            this_action = ActionState.Trade;
            this_actionsub = ActionStateSub.TradeActive;
            AI_state = AIState.TradeActive;
            obj_target = obj_sel;
            obj_sel.SendMessage("ActiveTrade", message(new object[] { obj_this, num_mychar }));
        }
    }


    //트레이드 정상적으로 끝남
    private void DeActiveTrade()
    {
        // Clears the outline and target and returns to Choice. The partner is messaged by the
        // callers, not by this method.
        DeActiveTarget();
        this_action = ActionState.Idle;
        AI_state = AIState.Choice;
        obj_target = null;
    }


    //트레이드 상품 수락시 보여주는 모션
    private void ChangeTradeGood()
    {
        // ChangeTradeGood_Co holds Animation_int at 6 for 1.5 s and then sets it to 0, even if
        // something else changed it in between.
        StartCoroutine("ChangeTradeGood_Co");
    }


    private IEnumerator ChangeTradeGood_Co()
    {
        ani_this.SetInteger("Animation_int", 6);
        yield return new WaitForSeconds(1.5f);
        ani_this.SetInteger("Animation_int", 0);
    }


    //내가 맞음
    private void AttackHit(object[] obj)
    {
        //string, GameObject, string, float, bool - 어택 타입, 어택한 오브젝트, 나를 타격한 아이템, 공격력, 헤드샷 여부
        string num_attacktype = (string)obj[0];
        // obj[1] must be the attacker. Its tag drives the num_allyhit streak below, which
        // WoundAndAgrre reads.
        GameObject obj_agrre = (GameObject)obj[1];
        int i_zombietype = Master.Use.CCDH(this.num_mychar).type;
        // Level sent with NpcKill: floor((log10(L)² + 1) × 80) for survivallevel L. For example, L
        // = 1 gives 80, L = 10 gives 160 and L = 100 gives 400.
        int i_zombielevel = Mathf.FloorToInt((Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel)*Mathf.Log10(Master.Use.CCDH(this.num_mychar).survivallevel)+1f)*80f);
        if (name_before != obj_agrre.tag)
        {
            num_allyhit = 0;
            name_before = obj_agrre.tag;
        }
        else
        {
            num_allyhit = num_allyhit + 1;
        }
        //Miss가 아니면
        if (num_attacktype != "Miss")
        {
            // Damage in obj[3] is scaled by the matching resistance and written back before
            // AttackHitReal; for example, 40 Gun damage with gunreg 0.25 becomes 30. Other attack
            // types pass unchanged.
            float f = (float)obj[3];
            switch (num_attacktype)
            {
                case "Melee":
                    f = f * (1f - Master.Use.CCDH(num_mychar).meleereg);
                    break;
                case "Gun":
                    f = f * (1f - Master.Use.CCDH(num_mychar).gunreg);
                    break;
                case "Bio":
                    f = f * (1f - Master.Use.CCDH(num_mychar).bioreg);
                    break;
            }
            obj[3] = f;
            AttackHitReal(obj);
        }
        else
        {
            ActiveText(Master.Use.GetLocal(1339), 0); //Miss!
        }
        // Bio hits change only damage. Any other type, Miss included, can cancel a trade, rouse a
        // sitting or frightened trader, or go on to WoundAndAgrre when obj[2] names a weapon.
        if (num_attacktype != "Bio" && this_action != ActionState.Dead && this_action != ActionState.NoAction)
        {
            if (AI_state == AIState.TradeActive)
            {
                // obj_target here is the partner that ActiveTrade stored; it is told first, then
                // this trader resets.
                obj_target.SendMessage("DeActiveTrade");
                DeActiveTrade();
            }
            if (AI_state == AIState.Sit)
            {
                AISitDownUp();
                // Leaves Sit so the state check does not sit the trader down again.
                AI_statecheck = AIState.Idle;
                //바로 일어나서 상대를 공격한다
                target = obj_agrre.transform.position;
                vec_next = obj_agrre.transform.position;
                vec_before = tr_this.position;
                AI_state = AIState.Attack;
                time_searchrot = Random.Range(0.5f, 1f);
                time_noattack = Random.Range(7f, 10f);
                WeaponReady(obj_agrre);
                ani_this.SetInteger("Animation_int", 0);
            }
            else if (AI_state == AIState.Fear)
            {
                AIFearDownUp();
                AI_state = AIState.DetectInPos;
                time_ai = Random.Range(6f, 12f);
                time_searchrot = Random.Range(1.5f, 3f);
            }
            else
            {
                if ((string)obj[2] != string.Empty)
                {
                    WoundAndAgrre(obj);
                }
            }
        }
        //Miss가 아닐 때만, 공격받은 경우 25퍼로 주변 동료들에게 알림
        if (num_attacktype != "Miss")
        {
            // Non-miss hits sometimes call AttackHelp, which alerts same-tag characters within 5
            // m.
            if(Random.Range(0, 100) > 75)
            {
                AttackHelp(obj_agrre);
            }
        }
        //이 공격으로 사망했으면 사망 신호를 공격자에게 보낸다.
        if (this_action == ActionState.Dead)
        {
            // Death is read from this_action after AttackHitReal has run. The attacker receives
            // NpcKill with the type and computed level, and ok_move stops further AI updates.
            AI_state = AIState.Dead;
            ok_move = false;
            obj_agrre.SendMessage("NpcKill", message(i_zombietype, i_zombielevel));
        }

    }


    //npc가 자신이 죽였음을 감지
    private void NpcKill(object[] obj)
    {
    }


    //맞았을 경우 대응행동(죽지않음)
    private void WoundAndAgrre(object[] obj)
    {
        // Decides the flinch and the counter. For a named weapon other than Bomb and a non-Miss
        // hit, each weapon type and lowtype sets two independent rolls: ok_wound chooses
        // AttackWound over AttackSmall, and ok_agrre lets an ongoing fight switch to this
        // attacker. A headshot or a Bomb always wounds. Then the run-away check runs, and unless
        // the trader is fleeing or afraid, it retargets or reacts to the attacker.
        bool ok_wound = false;
        bool ok_agrre = false;
        string str_attacktype = (string)obj[0];
        GameObject obj_agrre = (GameObject)obj[1];
        string str_weapon = (string)obj[2];
        if (str_weapon != "Bomb" && str_attacktype != "Miss")
        {
            bool ok_head = (bool)obj[4];
            float f_weaponatk = (float)obj[3];
            //무기에 따른 반응 타입
            int weapontype = Master.Use.GIDW(str_weapon).type;
            // Each roll is Range(0,100) > k, which passes 99 − k times in 100; for example, a HARD
            // sword (k 70 and 60) wounds on 29 hits and provokes on 39 in 100.
            switch (weapontype)
            {
                case 1:
                    switch (Master.Use.GIDW(str_weapon).lowtype)
                    {
                        case (int)csItem.Sword.LIGHT:
                            if (Random.Range(0, 100) > 90) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 80) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Sword.MIDDLE:
                            if (Random.Range(0, 100) > 80) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 70) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Sword.HARD:
                            if (Random.Range(0, 100) > 70) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 60) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                    }
                    break;
                case 2:
                    switch (Master.Use.GIDW(str_weapon).lowtype)
                    {
                        case (int)csItem.Gun.PISTOL:
                            if (Random.Range(0, 100) > 94) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 96) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Gun.PISTOLM:
                            if (Random.Range(0, 100) > 96) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 95) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Gun.RIFLE:
                            if (Random.Range(0, 100) > 92) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 92) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Gun.RIFLEM:
                            if (Random.Range(0, 100) > 92) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 93) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Gun.SHOTGUN:
                            if (Random.Range(0, 100) > 90) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 90) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Gun.BOW:
                            if (Random.Range(0, 100) > 97) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 97) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                    }
                    break;
                case 3:
                    // Type 3 reacts only for lowtype 1; other lowtypes leave both flags false,
                    // which leads to AttackSmall.
                    if (Master.Use.GIDW(str_weapon).lowtype == 1)
                    {
                        if (Random.Range(0, 100) > 95) //(WOUND) (100-friend)%
                        {
                            ok_wound = true;
                        }
                        if (Random.Range(0, 100) > 95) //(AGRRE) (100-friend)%
                        {
                            ok_agrre = true;
                        }
                    }
                    break;
                case 4:
                    switch (Master.Use.GIDW(str_weapon).lowtype)
                    {
                        case (int)csItem.Knock.ELECT:
                            if (Random.Range(0, 100) > 95) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 60) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Knock.DISARM:
                            if (Random.Range(0, 100) > 90) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 50) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Knock.NAIL:
                            if (Random.Range(0, 100) > 85) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 40) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                        case (int)csItem.Knock.BIGNAIL:
                            if (Random.Range(0, 100) > 75) //(WOUND) (100-friend)%
                            {
                                ok_wound = true;
                            }
                            if (Random.Range(0, 100) > 30) //(AGRRE) (100-friend)%
                            {
                                ok_agrre = true;
                            }
                            break;
                    }
                    break;
            }
            //헤드샷일 경우 무조건 움츠러든다
            if (ok_head)
            {
                ok_wound = true;
            }
            if (ok_wound)
            {
                AttackWound();
            }
            else
            {
                AttackSmall();
            }
        }
        else if (str_weapon == "Bomb")
        {
            AttackWound();
        }
        // Miss hits skip the flinch but still reach the run-away check and the retargeting below.
        if (this_action != ActionState.Delay && AI_state != AIState.RunAway)
        {
            //도망가야함?
            AIRunAwayCheck();
        }
        //도망가는 중이거나, 무서워하고 있으면 행동 중지
        if (AI_state != AIState.RunAway && AI_state != AIState.Fear)
        {
            //이미 공격중이라면(목표가 있다면)
            if (AI_state == AIState.Attack || AI_state == AIState.AttackDetour)
            {
                //맞았을때 때린놈이 아군이 아니면..
                if (ok_agrre && obj_agrre.tag != obj_this.tag)
                {
                    // Switching targets mid-fight needs a successful ok_agrre roll and an attacker
                    // whose tag differs from this trader's.
                    obj_target = obj_agrre;
                }
            }
            else
            {
                //적의 방향을 감지
                ActiveSearchDetect();
                // ActiveSearchDetect first tries to lock onto a visible enemy. Only if that did
                // not enter Attack does the trader react to the attacker directly. On the first
                // hit from that tag (num_allyhit 0) it runs toward the attacker's position in
                // DetectMove and draws a weapon 7 times in 10. On repeated hits it attacks with a
                // 54-in-100 chance and otherwise rolls for flight.
                if (AI_state != AIState.Attack)
                {
                    if (num_allyhit < 1)
                    {
                        time_ai = Random.Range(10f, 15f);
                        AI_state = AIState.DetectMove;
                        obj_target = null;
                        vec_next = obj_agrre.transform.position;
                        GotoMove(3);
                        this_action = ActionState.Run;
                        this_actionbefore = ActionState.Run;
                        this_actionnext = ActionState.Run;
                        if (Random.Range(0, 10) > 2)
                        {
                            if (!ok_weapon)
                            {
                                WeaponOutput();
                            }
                        }
                        ani_this.SetInteger("Animation_int", 0);
                    }
                    else
                    {
                        if (Random.Range(0, 100) > 45)
                        {
                            target = obj_agrre.transform.position;
                            vec_next = obj_agrre.transform.position;
                            vec_before = tr_this.position;
                            AI_state = AIState.Attack;
                            time_searchrot = Random.Range(0.5f, 1f);
                            time_noattack = Random.Range(7f, 10f);
                            WeaponReady(obj_agrre);
                            ani_this.SetInteger("Animation_int", 0);
                        }
                        else
                        {//도망 조건 확률 체크
                            AIRunAwayCheck();
                        }
                    }
                }
            }
        }
    }


    //공격을 맞으면 주변 동료에게 도움 요청
    public void AttackHelp(GameObject obj_agrre)
    {
        // Searches a 5 m sphere around the head point on layer 11 and sends AttackHelpGo to every
        // collider with this object's tag; a character with several matching colliders is messaged
        // once per collider.
        Vector3 vec_dis = tr_this.position;
        vec_dis.y = vec_dis.y + 2f;
        Collider[] cols = Physics.OverlapSphere(vec_dis, 5f, 1 << 11);
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].tag == obj_this.tag)
            {
                //도와 달라고 때린놈 매개변수로 넘김
                cols[i].gameObject.SendMessage("AttackHelpGo", obj_agrre);
            }
        }
    }


    //도움 요청을 받으면 도와주러 간다
    public void AttackHelpGo(GameObject obj_agrre)
    {
        // Ignored while already attacking or idle. A sitting trader stands first; in every other
        // case it enters Attack against the attacker with a 7–10 s give-up timer.
        if (AI_state != AIState.Attack)
        {
            //앉아 있으면 일단 일어난다
            if (AI_state == AIState.Sit)
            {
                AISitDownUp();
                // Leaves Sit so the state check does not sit the ally down again.
                AI_statecheck = AIState.Idle;
                target = obj_agrre.transform.position;
                vec_next = obj_agrre.transform.position;
                vec_before = tr_this.position;
                AI_state = AIState.Attack;
                time_searchrot = Random.Range(0.5f, 1f);
                time_noattack = Random.Range(7f, 10f);
                WeaponReady(obj_agrre);
                ani_this.SetInteger("Animation_int", 0);
            }
            else
            {
                if (AI_state != AIState.Idle)
                {
                    target = obj_agrre.transform.position;
                    vec_next = obj_agrre.transform.position;
                    vec_before = tr_this.position;
                    AI_state = AIState.Attack;
                    time_searchrot = Random.Range(0.5f, 1f);
                    time_noattack = Random.Range(7f, 10f);
                    WeaponReady(obj_agrre);
                    ani_this.SetInteger("Animation_int", 0);
                }
            }
        }
    }


    //맵 진입 트리거
    private void OnTriggerEnter(Collider col)
    {
        // Only the first entry into a given MAPIN trigger counts: the trigger's parent becomes
        // obj_map and the trader is re-parented under that map's Char child.
        string tagtemp = col.tag;
        if (tagtemp == "MAPIN" && obj_trigger != col.gameObject)
        {
            obj_trigger = col.gameObject;
            GameObject obj_temp = obj_trigger.transform.parent.gameObject;
            switch (tagtemp)
            {
                case "MAPIN":
                    obj_map = obj_temp;
                    tr_this.SetParent(obj_temp.transform.Find("Char"));
                    break;
            }
        }
    }


    //캐릭터 버프 콜백함수
    public void FireBuff()
    {
        // Each of the four buff handlers does nothing when the character record is missing.
        // FireBuff applies buff 16 with argument 1 unconditionally.
        if (Master.Use.CCD(num_mychar)==null)
        {
            return;
        }
        Master.Use.CCDH(num_mychar).GetBuff(16, 1);
    }


    public void VirusBuff()
    {
        if (Master.Use.CCD(num_mychar) == null)
        {
            return;
        }
        // bioreg ≈ 1, which also zeroes Bio damage in AttackHit, blocks the buff. Otherwise the
        // trader also steps 5–15 m away with GotoMove(2) unless it is attacking.
        if (!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg,1f))
        {
            Master.Use.CCDH(num_mychar).GetBuff(17, 1);
            //공격중이 아니면 이동
            if (AI_state != AIState.Attack)
            {
                GotoMove(2);
            }
        }
    }


    public void FireDeBuff()
    {
        if (Master.Use.CCD(num_mychar) == null)
        {
            return;
        }
        if (!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1f))
        {
            Master.Use.CCDH(num_mychar).GetBuff(18, 1);
            //공격중이 아니면 이동
            if (AI_state != AIState.Attack)
            {
                GotoMove(2);
            }
        }
    }



    //원거리 공격 디버프
    public void ZombieRangeDeBuff()
    {
        if (Master.Use.CCD(num_mychar) == null)
        {
            return;
        }
        if (!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1f))
        {
            // Always applies buff 17, plus buff 13 with argument 5 on 9 rolls in 100 (>90).
            Master.Use.CCDH(num_mychar).GetBuff(17, 1);
            if (Random.Range(0, 100) > 90)
            {
                Master.Use.CCDH(num_mychar).GetBuff(13, 5);
            }
        }
    }
}
