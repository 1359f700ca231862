/*
 * Runs one fighter in a two-sided ninja match: it builds a roster of ninja and weapon objects
 * under itself, shows one of them per round, and tracks that one's HP, attacks, skills and
 * bounces. A manager is expected to call SetInitInfo once, then SetReady and SetStart for each
 * round, with ReadyNextCharacter advancing the roster between rounds, and GameEndReady, GameEnd
 * and Clear at the end. Damage from AttackPlayer, SkillApply or OnCollisionEnemy on one
 * PlayCharacter arrives in Attacked on the other. Attacked applies the shield, decoy and tutorial
 * rules, updates the HP bar and reports to GamePlayManager. UseSkill, its two coroutines and these
 * hit paths all share the skill flags, the pooled skill objects, damageBonus and fireEffect, so a
 * timeout and an early trigger clear the same fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses members it does not declare itself: PlayerPrefab (the active ninja object), Direction,
/// objectRigidobody2d, OnCollisionEnter2D and base Start and Update.
/// </summary>
public class PlayCharacter : Character {
  [SerializeField]
  private GameObject weaponBase;
  [SerializeField]
  private Color TrailColor;
  /// <summary>
  /// One of these clips is picked at random on each wall or ground bounce; an empty array plays no
  /// extra clip.
  /// </summary>
  [SerializeField]
  private AudioClip[] NjumpClips;
  
  // no use
  private Vector2 Velocity;

  // 初期設定
  private GamePlayManager.PlayerID playerID;
  /// <summary>
  /// Set in SetInitInfo; when true, SetReady, SetStart and GameEndReady also drive the AICharacter
  /// component, which SetInitInfo adds if it is missing.
  /// </summary>
  private bool AIEnable;
  /// <summary>
  /// Index shared by characterList, weaponList and characterInfoList, which SetInitInfo fills in
  /// the same order. It only grows, through ReadyNextCharacter, and also counts the characters
  /// already used.
  /// </summary>
  private int currentCharacterIndex;
  private List<GamePlayCharacterInfo> characterInfoList;

  // キャラ情報
  private GameObject weapon;
  /// <summary>
  /// Maximum HP of the active ninja, taken from NinjaProperty at its level in SetReady; every HP
  /// percentage divides by it.
  /// </summary>
  private float initHP;
  /// <summary>
  /// HP left; it can drop below zero on a finishing hit, and is capped at initHP only by AddHP.
  /// </summary>
  private float currentHP;
  /// <summary>
  /// Base weapon damage for the current weapon level; AttackPlayer truncates it to int.
  /// </summary>
  private float Damage;

  // AI
  private PlayCharacter enemyCharacter;
  
  // 攻撃情報
  private List<GameObject> characterList = new List<GameObject>();
  /// <summary>
  /// Parallel to characterList: entry i is the weapon parented under ninja i.
  /// </summary>
  private List<GameObject> weaponList = new List<GameObject>();
  /// <summary>
  /// Open attack ids issued by AllocAttackCount; only key presence matters, and
  /// CheckAttackAvailable removes a key when it is spent.
  /// </summary>
  private Dictionary<int, int> attackCheck = new Dictionary<int, int>();
  /// <summary>
  /// Never reset, not even by ResetAttackCount, so each id stays unique for the life of this
  /// object.
  /// </summary>
  private int AttackCount;

  // スキル関連
  private bool isSkillEnable;
  /// <summary>
  /// Handle of the latest SkillRelease timer for DOUBLEJUMP, DECOY, AT_FIELD or THORNS; early
  /// triggers stop it through this field.
  /// </summary>
  private Coroutine skillRelease;
  /// <summary>
  /// Cooldown coroutine; SkillUse sets it back to null when it finishes normally.
  /// </summary>
  private Coroutine skillUseCoroutine;
  private bool setDoubleJump;
  private bool setDecoy;
  /// <summary>
  /// Pooled AT_FIELD object while the shield lasts; a non-null value is what makes Attacked reduce
  /// damage.
  /// </summary>
  private GameObject setAtField;
  /// <summary>
  /// Pooled THORNS object while active; OnCollisionEnemy uses it up on the first enemy contact.
  /// </summary>
  private GameObject setThorns;
  /// <summary>
  /// Extra damage for the next attack, set by DOUBLEJUMP and by a decoy dodge and cleared by
  /// AttackFinish, SetStart or Clear.
  /// </summary>
  private int damageBonus;

  /// <summary>
  /// Pooled fire effect shown while a damage bonus is pending; it is handed back to EffectManager
  /// before a new one is taken.
  /// </summary>
  private GameObject fireEffect;

  // その他
  private Coroutine impactCoroutine;
  /// <summary>
  /// Only one pause runs at a time; SetPause stops the previous one first.
  /// </summary>
  private Coroutine pauseCoroutine;

  /// <summary>
  /// Bounce lockout: a wall or ground hit sets it for 0.2 seconds, and OnCollisionEnter2D ignores
  /// every collision until it ends, enemy contact included.
  /// </summary>
  private bool   CollisionFlag;
  private float  CollisionTime;

  /////////////////////////////////////////////////
  // Get
  public float CurrentHP{get{return currentHP;}}
  /// <summary>
  /// Percentage of max HP, e.g. 150 of 200 gives 75.
  /// </summary>
  public float CurrentHPRatio{get{return currentHP/initHP*100f;}}

  /// <summary>
  /// Issues a new attack id and opens it in attackCheck, so CheckAttackAvailable accepts it exactly
  /// once. Ids start at 1.
  /// </summary>
  public int AllocAttackCount()
  {
    AttackCount++;
    attackCheck.Add (AttackCount, 0);
    return AttackCount;
  }

  /// <summary>
  /// Drops unspent ids, so ids issued before the last SetReady no longer pass CheckAttackAvailable;
  /// later ids still continue from AttackCount.
  /// </summary>
  private void ResetAttackCount()
  {
    attackCheck.Clear ();
  }
  /////////////////////////////////////////////////
  void Start () {
    base.Start ();
  }

  /////////////////////////////////////////////////
  // 更新処理
  protected void Update () {
    // Outside play state nothing here runs, base Update included, so the bounce lockout countdown
    // is frozen as well.
    if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState != GamePlayManager.GameState.play) {
      return;
    }
    base.Update ();

    
    // Counts the lockout down in frame time; at 60 fps the 0.2 seconds last about 12 frames.
    if( CollisionFlag == true ){
          float deltaTime = Time.deltaTime;
          CollisionTime -= deltaTime;
          if( CollisionTime <= 0.0f ){
             CollisionFlag = false;
          }
     }
  }

  /// <summary>
  /// Runs after the frame's updates in every game state and clamps the position into the stage
  /// rectangle from SC_StageManager; only the position is corrected, and the velocity is kept.
  /// </summary>
  private void LateUpdate () {
    
    float TopLine = MonoBehaviourSingleton<SC_StageManager>.instance.GetTopPosition();
    float BottomLine = MonoBehaviourSingleton<SC_StageManager>.instance.GetBottomPosition();
    float LeftLine = MonoBehaviourSingleton<SC_StageManager>.instance.GetLeftPosition();
    float RightLine = MonoBehaviourSingleton<SC_StageManager>.instance.GetRightPosition();

    if( this.transform.position.y > TopLine ){
      Vector3 p = this.transform.position;
      p.y = TopLine;
      this.transform.position = p;
    }
    if( this.transform.position.y < BottomLine ){
      Vector3 p = this.transform.position;
      p.y = BottomLine;
      this.transform.position = p;
    }
    if( this.transform.position.x < LeftLine ){
      Vector3 p = this.transform.position;
      p.x = LeftLine;
      this.transform.position = p;
    }
    if( this.transform.position.x > RightLine ){
      Vector3 p = this.transform.position;
      p.x = RightLine;
      this.transform.position = p;
    }
  }


  /////////////////////////////////////////////////
  // キャラクターの設定
  public void SetInitInfo(GamePlayManager.PlayerID team, List<GamePlayCharacterInfo> characterInfo, bool ai, PlayCharacter enemy) {
    // Stores the team, roster and opponent and rebuilds all ninja objects. It has to run before
    // SetReady, which indexes these lists.
    playerID = team;
  
    characterInfoList = characterInfo;
    AIEnable = ai;
    enemyCharacter = enemy;

    // 削除
    for (int i = 0; i < characterList.Count; i++) {
      // Each weapon is a child of its ninja, so destroying the ninjas removes the weapons too, and
      // weaponList only needs clearing.
      Destroy (characterList[i]);
    }
    characterList.Clear ();
    weaponList.Clear ();

    // 忍者生成
    for (int i = 0; i < characterInfo.Count; i++) {
      // Every roster entry gets an inactive ninja at this object's origin plus a weapon that is
      // told its owner. Only entry 0 becomes PlayerPrefab here, and it stays hidden until
      // SetReady; an empty roster leaves PlayerPrefab as it was.
      GameObject characterPrefab = MonoBehaviourSingleton<NinjaList>.instance.CreateNinja(characterInfo[i].characterNo);
      characterPrefab.transform.SetParent(gameObject.transform);
      characterPrefab.transform.localScale = Vector3.one;
      characterPrefab.transform.localPosition = Vector3.zero;
      characterPrefab.SetActive (false);
      characterList.Add (characterPrefab);

      GameObject weaponPrefab = MonoBehaviourSingleton<WeaponManager>.instance.CreateWeapon(characterInfo[i].weaponNo);
      weaponPrefab.transform.SetParent(characterPrefab.transform);
      weaponPrefab.transform.localPosition = Vector3.zero;
      weaponPrefab.GetComponent<Weapon>().SetPlayerInfo (this);
      weaponPrefab.SetActive (false);
      weaponList.Add (weaponPrefab);

      if (i == 0){
        currentCharacterIndex = 0;
        PlayerPrefab = characterPrefab;
        PlayerPrefab.GetComponent<NinjaProperty>().SetTrailColor(TrailColor);
        weapon = weaponPrefab;
      }
    }
    
    // AI
    if (AIEnable) {
      // Adds the AI component on demand so the later GetComponent<AICharacter> calls find it; a
      // human player only gets an existing one disabled.
      AICharacter script = gameObject.GetComponent<AICharacter> ();
      if (script == null) {
        script = gameObject.AddComponent<AICharacter> ();
      }
      script.enabled = true;

      script.SetCharacter(this, enemyCharacter);
    }else{
      AICharacter script = gameObject.GetComponent<AICharacter> ();
      if (script != null) {
        script.enabled = false;
      }
    }
  }

  // 準備処理
  public void SetReady(Vector3 pos, bool resetHP) {
    // Freezes the body and zeroes its velocity, so the character waits in place until SetStart
    // removes the constraints.
    transform.localPosition = pos;
    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    GetComponent<Rigidbody2D>().velocity = Vector2.zero;

    // Reads the entry at currentCharacterIndex, so calling this after ReadyNextCharacter brings in
    // the next ninja.
    GamePlayCharacterInfo info = characterInfoList [currentCharacterIndex];

    // 忍者設定
    PlayerPrefab.SetActive (false);
    // Hides the old active ninja before showing the new one; in the first round this is the same
    // object, hidden and then shown again.
    PlayerPrefab = characterList [currentCharacterIndex];
    PlayerPrefab.SetActive (true);
    PlayerPrefab.GetComponent<NinjaProperty> ().SetTrailColor (TrailColor);

    // 武器設定
    weapon = weaponList [currentCharacterIndex];

    // Both branches set HP and damage the same way; the AI branch also passes the roster entry to
    // AICharacter, with isWait true when the weapon has a WeaponThrow component.
    if (AIEnable) {
      initHP = PlayerPrefab.GetComponent<NinjaProperty> ().GetHP (info.lv);
      // With resetHP false, currentHP carries over while initHP is refreshed, so the bar shows the
      // kept HP against the new ninja's maximum.
      if (resetHP) {
        currentHP = initHP;
      }
      Damage = weapon.GetComponent<Weapon> ().GetDamage (info.weaponLv);

      bool isWait = false;
      if (weapon.GetComponent<WeaponThrow> () != null) {
        isWait = true;
      }
      GetComponent<AICharacter> ().SetInfo (info.characterNo, info.skillNo, info.aiLv, isWait);
    } else {
      initHP = PlayerPrefab.GetComponent<NinjaProperty> ().GetHP (info.lv);
      if (resetHP) {
        currentHP = initHP;
      }
      Damage = weapon.GetComponent<Weapon> ().GetDamage (info.weaponLv);
    }
    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetPlayerHP (playerID, currentHP / initHP * 100f);
    ResetAttackCount ();

    PlayerPrefab.GetComponent<NinjaAnimation>().Play(0);
    // Blue faces with scale x = 1 and red is mirrored with x = -1.
    if (playerID == GamePlayManager.PlayerID.blue) {
      PlayerPrefab.transform.localScale = new Vector3 (1f, 1f, 1f);
    } else if (playerID == GamePlayManager.PlayerID.red) {
      PlayerPrefab.transform.localScale = new Vector3 (-1f, 1f, 1f);
    }
  }

  // ゲーム開始
  public void SetStart(float startSpeed) {
    // Releases the body and pushes it off to start the round, then enables skills and resets all
    // skill state.
    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

    // Random launch: x lies between 0 and minus the current x, so it points toward x = 0, and y
    // lies between 0 and -10. At x = 5, for example, x is picked in [-5, 0].
    Vector2 pos = new Vector2 (Random.Range(0,transform.position.x*-1f), Random.Range(0,-10f));

    // Before the tutorial is finished the push is a unit vector straight toward x = 0 with speed
    // 1; from x = 5 that is a force of (-1, 0).
    if (!Immortal<UserDataManager>.instance.GetTutorialFinish ()) {
      pos.x = transform.position.x * -1f;
      pos.y = 0f;
      pos = pos.normalized;
      startSpeed = 1f;
    }

    // Direction follows the sign of the push, and a zero x counts as 1; the ground bounce in
    // OnCollisionEnter2D reads it later.
    if (pos.x >= 0f) {
      Direction  = 1;
    } else {
      Direction  = -1;
    }

    objectRigidobody2d.AddForce (pos * startSpeed);
    isSkillEnable = true;
    if (AIEnable) {
      GetComponent<AICharacter>().SetEnable(true);
    }

    // Coroutines left from the last round are stopped, and the shield and thorns objects go back
    // to the pool, so no round starts with an active effect or cooldown.
    if (skillRelease != null) {
      StopCoroutine (skillRelease);
    }

    if (skillUseCoroutine != null) {
      StopCoroutine (skillUseCoroutine);
    }

    setDoubleJump = false;
    setDecoy = false;
    damageBonus = 0;
    if (setAtField != null) {
      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setAtField);
      setAtField = null;
    }
    if (setThorns != null) {
      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setThorns);
      setThorns = null;
    }
  }

  // 次のキャラ
  public bool ReadyNextCharacter() {
    // Only moves the index; SetReady must follow to swap the objects. With 3 characters, index 2
    // returns false and nothing changes.
    if (currentCharacterIndex + 1 >= characterList.Count) {
      return false;
    }

    currentCharacterIndex++;
    return true;
  }

  // 現在消費キャラ
  public int GetUseCharacterCount() {
    // The index of the active character, which is also the number of characters used before it.
    return currentCharacterIndex;
  }
  // 総数キャラ
  public int GetTotalCharacterCount() {
    return characterList.Count;
  }

  // going - HP設定
  public void SetHP(float hpRatio) {
    // Takes a fraction, not a percent: 0.5 gives half of initHP, with no clamping.
    currentHP = initHP * hpRatio;
    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetPlayerHP (playerID, currentHP / initHP * 100f);
  }

  // HPの増加
  public void AddHP(float hpRatio) {
    // Takes a percent: with initHP 200, hpRatio 25 adds 50, capped at initHP. Mission and
    // achievement records are counted only for blue.
    currentHP += hpRatio * 0.01f*initHP;
    if (currentHP > initHP) {
      currentHP = initHP;
    }
    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetPlayerHP (playerID, currentHP / initHP * 100f);
    if (playerID == GamePlayManager.PlayerID.blue) {
      Immortal<UserDataManager>.instance.UpdateDailyMissionRecord (DailyMissionType.getHPItem, 1);

      Immortal<UserDataManager>.instance.UpdateAchievementRecord (AchieveType.GetHPItem, 1);

      UIMessage msg = new UIMessage ();
      msg.messageID = UIMessageDefine.UpdateMissionNotify;
      MonoBehaviourSingleton<UIManager>.instance.OnMessage (msg);
    }
  }




  /// <summary>
  /// Animation 4 plays only on the losing side. Skills and AI stop, and the cooldown is cancelled,
  /// but a running SkillRelease timer is left to end on its own.
  /// </summary>
  public void GameEndReady(bool win) {
    if (!win) {
      PlayerPrefab.GetComponent<NinjaAnimation>().Play (4);
    }
    isSkillEnable = false;

    if (AIEnable) {
      GetComponent<AICharacter>().SetEnable(false);
    }
    if (skillUseCoroutine != null) {
      StopCoroutine (skillUseCoroutine);
    }
  }

  public void GameEnd() {

    // Only the fire effect is handed back here; the ninja and weapon objects stay until Clear.
    if (fireEffect != null) {
      MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect (fireEffect);
      fireEffect = null;
    }
  }



  /////////////////////////////////////////////////
  // 終了処理
  public void Clear() {
    // Ends timers and skill state as SetStart does, then empties this object's children.
    if (skillRelease != null) {
      StopCoroutine (skillRelease);
    }

    if (skillUseCoroutine != null) {
      StopCoroutine (skillUseCoroutine);
    }

    setDoubleJump = false;
    setDecoy = false;
    damageBonus = 0;
    if (setAtField != null) {
      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setAtField);
      setAtField = null;
    }
    if (setThorns != null) {
      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setThorns);
      setThorns = null;
    }
    // Walks the children from the last one down to index 1, so child 0 is not visited. Going
    // backwards keeps the indices still to visit unchanged. Skill items go back to SkillManager
    // and every other child is destroyed.
    for (int i = transform.childCount-1; i > 0; i--) {
      if (transform.GetChild (i).gameObject.GetComponent<Skill> () != null) {
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (transform.GetChild (i).gameObject);
      } else {
        Destroy (transform.GetChild (i).gameObject);
      }
    }
    // SetInitInfo must run again before SetReady, which reads PlayerPrefab.
    PlayerPrefab = null;
  }

  /////////////////////////////////////////////////
  // 衝突
  protected override void OnCollisionEnter2D (Collision2D collision) {
   

    // Inside the 0.2 second bounce lockout all collisions are dropped.
    if( CollisionFlag == true ) return;

    // Only contact with the other team's tag counts, and it only matters when thorns are active.
    if( collision.gameObject.tag == "PlayerBlue" ||
        collision.gameObject.tag == "PlayerRed")
    {
      if( gameObject.tag != collision.gameObject.tag )
      {
        OnCollisionEnemy ();
      }
    }
    
    // Left wall: plays the wall sound and pushes up and to the right along the normalized (1,1),
    // about 70.7 units of force on each axis from the 100 total, then plays a random jump clip.
    if (collision.gameObject.tag == "WallLeft_Normal") {
      CollisionFlag = true;
      CollisionTime = 0.2f;
      gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerWallSND);
      
      
      Vector2 Speed = new Vector2(1f,1f);
      Speed = Speed.normalized;
      
       objectRigidobody2d.AddForce (Speed * 100f);

      if( NjumpClips.Length > 0 ){
        int index = UnityEngine.Random.Range(0,NjumpClips.Length);
        GetComponent<AudioSource>().PlayOneShot(NjumpClips[index]);
      }
  
    }else 
    if (collision.gameObject.tag == "WallRight_Normal") {
      CollisionFlag = true;
      CollisionTime = 0.2f;
      gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerWallSND);
      
        
      Vector2 Speed = new Vector2(-1f,1f);
      Speed = Speed.normalized;

       objectRigidobody2d.AddForce (Speed * 100f);

      if( NjumpClips.Length > 0 ){
        int index = UnityEngine.Random.Range(0,NjumpClips.Length);
        GetComponent<AudioSource>().PlayOneShot(NjumpClips[index]);
      }
  
    }else if (collision.gameObject.tag == "Ground_Normal") {
      // Ground bounce: the diagonal follows Direction, which is set in SetStart, so the character
      // keeps hopping the way it was launched.
      CollisionFlag = true;
      CollisionTime = 0.2f;
      gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerJumpSND);
     
      Vector3 pos;
            if( Direction == -1 ){
                Vector2 Speed = new Vector2(-1f,1f);
                Speed = Speed.normalized;

                 objectRigidobody2d.AddForce (Speed * 100f);
              }else{
                 Vector2 Speed = new Vector2(1f,1f);
                Speed = Speed.normalized;

                 objectRigidobody2d.AddForce (Speed * 100f);
              }

      // The dir argument is ignored; the jump animation plays only in play state.
      PlayJumpAnim(1);
      {
        // The ground effect goes at the first contact point of this collision.
        GameObject effect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.GroundJumpEffect);
        pos = collision.GetContact(0).point;
        effect.transform.position = pos;
      }
      if( NjumpClips.Length > 0 ){
        int index = UnityEngine.Random.Range(0,NjumpClips.Length);
        GetComponent<AudioSource>().PlayOneShot(NjumpClips[index]);
      }

    }
  }

  protected override void PlayJumpAnim(int dir) {
    if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState == GamePlayManager.GameState.play) {
      PlayerPrefab.GetComponent<NinjaAnimation>().Play (NinjaState.jump);
    }
  }

  public void ChangeDirection(float direction) {
  }

  public bool IsAttackEnable() {
    // True while the weapon's Animation is idle, which is the same test Attack uses to refuse a
    // new swing.
    return !weapon.GetComponent<Animation> ().isPlaying;
  }

  /// <summary>
  /// Ignored outside play state or mid-swing. Otherwise the weapon is shown and its animation is
  /// stopped and played again, so each swing starts from the first frame.
  /// </summary>
  public void Attack() {
    if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState == GamePlayManager.GameState.play &&
        !weapon.GetComponent<Animation>().isPlaying
        ) {
      PlayerPrefab.GetComponent<NinjaAnimation> ().Play (NinjaState.attack);

      weapon.SetActive (true);
      weapon.GetComponent<Animation> ().Stop ();  
      weapon.GetComponent<Animation> ().Play ();  
      weapon.GetComponent<Weapon> ().PlayStartSound ();
    }
  }

  public void AttackFinish() {
    // Does nothing when there is no bonus, and in that case any fire effect is kept.
    if (damageBonus > 0) {
      damageBonus = 0;
      if (fireEffect != null) {
        MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect (fireEffect);
        fireEffect = null;
      }
    }
  }

  public void AttackPlayer(PlayAttackInfo attackInfo) {
    // Both factors are 1, so the base is Damage truncated to int, e.g. 12.7 gives 12.
    float motionCoff = 1f;
    float skillCof = 1f;
    int damage = (int)(Damage * motionCoff * skillCof);
    // A pending double jump ends here and adds its own skill damage instead of damageBonus: with
    // base 12 and skill damage 8 the hit deals 20. Without one, any damageBonus is added.
    if (setDoubleJump) {
      StopCoroutine (skillRelease);
      setDoubleJump = false;
      int skillLv = characterInfoList [currentCharacterIndex].skillLv;
      GameObject prefab = MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info(SkillType.DOUBLEJUMP);

      SkillDoubleJump doubleJump = prefab.GetComponent<SkillDoubleJump>();
      damage += (int)(doubleJump.GetDamage (skillLv));
    } else if (damageBonus > 0) {
      damage += damageBonus;
    }

    // The hit object must carry a PlayCharacter, and the damage is resolved on that side.
    attackInfo.hitObject.GetComponent<PlayCharacter> ().Attacked (gameObject, damage, attackInfo.hitInfo);

    // Mission and achievement hit records are updated for either team.
    Immortal<UserDataManager>.instance.UpdateDailyMissionRecord (DailyMissionType.hitEnemy, 1);

    Immortal<UserDataManager>.instance.UpdateAchievementRecord (AchieveType.HitEnemy, 1);

    UIMessage msg = new UIMessage ();
    msg.messageID = UIMessageDefine.UpdateMissionNotify;
    MonoBehaviourSingleton<UIManager>.instance.OnMessage (msg);
  }

  // ゲームのポイント部分
  public void Attacked(GameObject attackPlayer, float damage, PlayHitInfo hitInfo) {
    // Order matters: a state check, then the AT field reduction, then the decoy dodge, then the
    // tutorial guard, and only then HP loss.
    if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState != GamePlayManager.GameState.play) {
      return;
    }

    // The shield subtracts a flat amount: 20 damage minus a reduction of 8 gives 12. If the
    // reduction is larger the damage goes negative, and the hit effect and damage number still
    // show while HP is untouched.
    if (setAtField != null) {
      int skillLv = characterInfoList [currentCharacterIndex].skillLv;
      GameObject skillPrefab = MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info (SkillType.AT_FIELD);
      SkillATField atfield = skillPrefab.GetComponent<SkillATField> ();
      int reduce = (int)atfield.GetReduce (skillLv);
      Debug.Log ("ATField " + reduce + " " + (damage - reduce));
      damage -= reduce;
    }

    if (setDecoy) {
      // A decoy takes the whole hit once: the flag and its timer end, a decoy appears where the
      // character stood, and the character moves up 2 units.
      setDecoy = false;
      StopCoroutine (skillRelease);
      GameObject decoy = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(SkillType.DECOY);
      decoy.transform.SetParent (gameObject.transform.parent);
      decoy.transform.position = gameObject.transform.position;
      decoy.GetComponent<SkillDecoy> ().Destroy ();
      Vector3 p = transform.position;
      p.y += 2f;
      transform.position = p;
      decoy.GetComponent<SkillDecoy> ().SetMoveEffect (p);

      int skillLv = characterInfoList [currentCharacterIndex].skillLv;
      // The dodge turns into a bonus for the next attack, marked by a fresh fire effect, and the
      // method returns before any HP change.
      damageBonus = (int)(decoy.GetComponent<SkillDecoy> ().GetDamage (skillLv));

      if (fireEffect != null) {
        MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect (fireEffect);
        fireEffect = null;
      }

      fireEffect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect (EffectManager.EffectType.Fire);
      fireEffect.transform.SetParent (gameObject.transform);
      fireEffect.transform.position = gameObject.transform.position;
      return;
    }

    // In the tutorial blue cannot be hurt once under 30%: at 200 max, 59 HP (29.5%) ignores hits,
    // but 60 HP (30%) still takes one, so HP can still drop below 30% once.
    if (MonoBehaviourSingleton<GameManager>.instance.IsTutorialState && playerID == GamePlayManager.PlayerID.blue) {
      if (CurrentHPRatio < 30f) {
        return;
      }
    }

    GameObject hitPrefab;
    // The hit effect is parented to this character's parent, so it stays where the hit landed
    // instead of following the character.
    hitPrefab = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Hit);
    hitPrefab.transform.SetParent(gameObject.transform.parent);
    hitPrefab.transform.position = hitInfo.hitPoint;

    Vector3 damagePos = gameObject.transform.position;
    damagePos.y += 0.5f;
    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetDamageUI (playerID, damage, damagePos);
    // Only positive damage costs HP, plays the hit animation and pushes the character back.
    if (damage > 0) {
      PlayerPrefab.GetComponent<NinjaAnimation> ().Play (NinjaState.hit);
      currentHP -= damage;
      MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetPlayerHP (playerID, currentHP / initHP * 100f);
      if (currentHP <= 0f) {
        // On a finishing hit the manager is told with this, the loser's id, and then the body is
        // pinned. The ninja faces the hit point, with scale +1 when the hit point lies to the
        // right.
        MonoBehaviourSingleton<GamePlayManager>.instance.AttackPlayerFinish (playerID);
        MonoBehaviourSingleton<GamePlayManager>.instance.GameEnd (playerID);
        GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePosition;
        GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
        if (gameObject.transform.position.x < hitInfo.hitPoint.x) {
          PlayerPrefab.transform.localScale = new Vector3 (1f, 1f, 1f);
        } else {
          PlayerPrefab.transform.localScale = new Vector3 (-1f, 1f, 1f);
        }
      } else {
        MonoBehaviourSingleton<GamePlayManager>.instance.AttackPlayer ();
      }

      // Knockback by type: CollisionReverse pushes away from the hit point, Bottom straight down,
      // Up straight up, and Horizontal away along x only. At (2,1) hit from (0,1), Horizontal
      // gives (1,0) times impactPower. A zero offset normalizes to zero, so there is no push.
      if (hitInfo.impactType == Weapon.ImpactType.CollisionReverse) {
        Vector2 pos = gameObject.transform.position - hitInfo.hitPoint;
        pos.Normalize ();
        objectRigidobody2d.AddForce (pos * hitInfo.impactPower);

      } else if (hitInfo.impactType == Weapon.ImpactType.Bottom) {
        Vector2 pos = new Vector2 (0, -1);
        objectRigidobody2d.AddForce (pos * hitInfo.impactPower);

      } else if (hitInfo.impactType == Weapon.ImpactType.Up) {
        Vector2 pos = new Vector2 (0, 1);
        objectRigidobody2d.AddForce (pos * hitInfo.impactPower);

      } else if (hitInfo.impactType == Weapon.ImpactType.Horizontal) {
        Vector2 pos = gameObject.transform.position - hitInfo.hitPoint;
        pos.y = 0;
        pos.Normalize ();
        objectRigidobody2d.AddForce (pos * hitInfo.impactPower);
      }
    }
  }

  /// <summary>
  /// Direction is not normalized, so its length scales the force; inside this method the parameter
  /// hides the Direction member.
  /// </summary>
  public void WeaponAddForce(float Power, Vector2 Direction)
  {
     Vector2 pos = Direction;
     objectRigidobody2d.AddForce (pos * Power);
  }

  /// <summary>
  /// Spends an id: only the first check of an open id returns true, and any later check or unknown
  /// id returns false.
  /// </summary>
  public bool CheckAttackAvailable(int attackCount) {
    if (attackCheck.ContainsKey (attackCount)) {
      attackCheck.Remove (attackCount);
      return true;
    }
    return false;
  }

  /// <summary>
  /// Restarts the hit-stop, so a second impact extends the freeze rather than stacking with the
  /// first.
  /// </summary>
  public void DamageImpact(float time) {
    if (impactCoroutine != null) {
      StopCoroutine (impactCoroutine);
    }
    impactCoroutine = StartCoroutine(DamageImpactTimeer (time));
  }

  private IEnumerator DamageImpactTimeer(float time) {
    float waitTime = 0;
    float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
    // Freezes the weapon's default clip, the ninja animation and the physics body. The restore
    // lines run only if the loop completes, and a replacing call restores them at its own end.
    weapon.GetComponent<Animation> () [weapon.GetComponent<Animation> ().clip.name].speed = 0;
    PlayerPrefab.GetComponent<NinjaAnimation> ().SetSpeed (0f);
    GetComponent<Rigidbody2D> ().simulated = false;
    // Adds up TimeManager game time once per frame end, and the do-while always waits at least one
    // frame, even when time is 0.
    do {
      yield return new WaitForEndOfFrame ();
      float scaledTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
      checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
      waitTime += scaledTime;
    } while(waitTime < time);

    weapon.GetComponent<Animation> () [weapon.GetComponent<Animation> ().clip.name].speed = 1f;
    PlayerPrefab.GetComponent<NinjaAnimation> ().SetSpeed (1f);
    GetComponent<Rigidbody2D> ().simulated = true;
  }

  /////////////////////////////////////////////////
  // Skill関連

  public bool IsSkillEanble() {
    // False during a cooldown and after GameEndReady.
    return isSkillEnable;
  }

  /// <summary>
  /// Each branch takes a skill object from SkillManager and starts a cooldown from its GetCoolTime.
  /// This method does not check isSkillEnable, and an unmatched type does nothing and starts no
  /// cooldown.
  /// </summary>
  private void UseSkill(SkillType type, int lv) {
    if (type == SkillType.CHAINHOOK) {
      // CHAINHOOK, FIRERING, FORCE, AT_FIELD and THORNS objects are parented to this character and
      // move with it; FART, DOUBLEJUMP and MINE objects are parented to its parent and stay where
      // they were cast.
      GameObject skillItem = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      skillItem.transform.SetParent (gameObject.transform);
      skillItem.transform.position = gameObject.transform.position;
      skillItem.transform.rotation = Quaternion.Euler (Vector3.zero);
      skillItem.GetComponent<SkillChainHook> ().RunSkill (lv, this, enemyCharacter);

      Skill skill = skillItem.GetComponent<SkillChainHook> ();
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.FIRERING) {
      GameObject firering = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      firering.transform.SetParent (gameObject.transform);
      firering.transform.localPosition = Vector3.zero;
      firering.transform.localScale = Vector3.one;
      firering.GetComponent<SkillFireRing> ().SetPlayerInfo (this, lv);
      firering.GetComponent<SkillFireRing> ().RunSkill ();

      Skill skill = firering.GetComponent<SkillFireRing> ();
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.FART) {
      GameObject fart = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      fart.transform.SetParent (gameObject.transform.parent);
      fart.transform.position = gameObject.transform.position;
      fart.GetComponent<SkillFart> ().SetPlayerInfo (this, lv);
      fart.GetComponent<SkillFart> ().RunSkill (lv, this);

      Skill skill = fart.GetComponent<SkillFart> ();
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.DOUBLEJUMP) {
      // The spawned object is only a visual marker; the effect itself is the flag, the jump force
      // and damageBonus.
      GameObject jump = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      jump.transform.SetParent (gameObject.transform.parent);
      jump.transform.position = gameObject.transform.position;
      jump.GetComponent<SkillDoubleJump> ().Destroy ();

      SkillDoubleJump skill = jump.GetComponent<SkillDoubleJump> ();
      setDoubleJump = true;
      skillRelease = StartCoroutine (SkillRelease (type, skill.GetDuraion (lv)));

      Vector3 vel = GetComponent<Rigidbody2D>().velocity;
      // Any fall is cancelled before the 400 upward force is added, so the jump is the same
      // whether the character was rising or falling; upward speed is kept.
      if (vel.y < 0) {
        vel.y = 0;
      }
      GetComponent<Rigidbody2D>().velocity =vel;
      GetComponent<Rigidbody2D>().AddForce(new Vector2(0,400));

      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
      damageBonus = (int)(skill.GetDamage (lv));
      if (fireEffect != null) {
        MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect (fireEffect);
        fireEffect = null;
      }
      fireEffect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect (EffectManager.EffectType.Fire);
      fireEffect.transform.SetParent (gameObject.transform);
      fireEffect.transform.position = gameObject.transform.position;
    } else if (type == SkillType.MINE) {
      GameObject mine = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      mine.transform.SetParent (gameObject.transform.parent);
      mine.transform.position = gameObject.transform.position;
      mine.GetComponent<SkillMine> ().SetPlayerInfo (this, lv);
      mine.GetComponent<SkillMine> ().RunSkill ();

      Skill skill = mine.GetComponent<SkillMine> ();
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.DECOY) {
      // No object is created yet: only the flag and its timer are set, and Attacked spawns the
      // decoy when a hit arrives.
      SkillDecoy skill = MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info(SkillType.DECOY).GetComponent<SkillDecoy>();
      setDecoy = true;
      skillRelease = StartCoroutine (SkillRelease (type, skill.GetDuraion (lv)));
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.FORCE) {
      GameObject force = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      force.transform.SetParent (gameObject.transform);
      force.transform.position = gameObject.transform.position;
      force.GetComponent<SkillForce> ().RunSkill (lv, this, enemyCharacter);

      Skill skill = force.GetComponent<SkillForce> ();
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.AT_FIELD) {
      GameObject atField = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      atField.transform.SetParent (gameObject.transform);
      atField.transform.position = gameObject.transform.position;
      SkillATField skill = atField.GetComponent<SkillATField> ();
      // Kept in fields so Attacked, OnCollisionEnemy, SkillRelease, SetStart and Clear can find
      // the object and return it.
      setAtField = atField;
      skillRelease = StartCoroutine (SkillRelease (type, skill.GetDuraion (lv)));
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    } else if (type == SkillType.THORNS) {
      GameObject thorns = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(type);
      thorns.transform.SetParent (gameObject.transform);
      thorns.transform.position = gameObject.transform.position;
      SkillThorns skill = thorns.GetComponent<SkillThorns> ();
      setThorns = thorns;
      skillRelease = StartCoroutine (SkillRelease (type, skill.GetDuraion (lv)));
      skillUseCoroutine = StartCoroutine (SkillUse (skill.GetCoolTime));
    }
  }

  /// <summary>
  /// Cooldown measured in TimeManager game time, sampled about every 1/60 second, with the UI ratio
  /// falling from 1. For time 3 at waitTime 1.5 the ratio is 0.5.
  /// </summary>
  private IEnumerator SkillUse(float time) {
    isSkillEnable = false;
    float coolTimeCof = 1;
    float waitTime = 0;
    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetSkillCoolTime (playerID, coolTimeCof);
    float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
    do {
      yield return new WaitForSeconds(0.016666f);
      float scaledTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
      checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
      waitTime += scaledTime;
      // The last step can push the ratio below 0, so a clean 0 is sent after the loop.
      coolTimeCof = (time - waitTime) / time;
      MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetSkillCoolTime (playerID, coolTimeCof);
    } while(waitTime < time);

    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetSkillCoolTime (playerID, 0f);
    isSkillEnable = true;
    skillUseCoroutine = null;
  }

  private IEnumerator SkillRelease(SkillType type, float time) {
    // Waits in Unity scaled time, unlike the cooldown's TimeManager clock. AT_FIELD and THORNS are
    // checked for null because an early trigger or reset may already have returned them.
    yield return new WaitForSeconds(time);
    if (type == SkillType.DOUBLEJUMP) {
      setDoubleJump = false;
    } else if (type == SkillType.DECOY) {
      setDecoy = false;
    } else if (type == SkillType.AT_FIELD) {
      if (setAtField != null) {
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setAtField);
        setAtField = null;
      }
    } else if (type == SkillType.THORNS) {
      if (setThorns != null) {
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setThorns);
        setThorns = null;
      }
    }
  }

  /// <summary>
  /// Restarts the pause, so a new call replaces any remaining wait.
  /// </summary>
  public void SetPause(float time) {
    if (pauseCoroutine != null) {
      StopCoroutine (pauseCoroutine);
    }
    pauseCoroutine = StartCoroutine (Pause (time));
  }

  public IEnumerator Pause(float time) {
    // Saves the velocity, turns physics off, waits TimeManager scaled game time (GetScaledGameTime
    // here, not GetGameTime), then turns physics on again with the saved velocity.
    Vector3 vel = GetComponent<Rigidbody2D>().velocity;
    GetComponent<Rigidbody2D> ().simulated = false;
    float waitTime = 0;
    float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
    do {
      yield return new WaitForSeconds(0.016666f);
      float scaledTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime() - checkTime;
      checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
      waitTime += scaledTime;
    } while(waitTime <= time);

    GetComponent<Rigidbody2D> ().simulated = true;
    GetComponent<Rigidbody2D> ().velocity = vel;
  }

  /// <summary>
  /// Only x and y of the force reach the 2D body.
  /// </summary>
  public void SetForce(Vector3 force) {
    objectRigidobody2d.AddForce (force);
  }

  /// <summary>
  /// The pull coroutine is not stored, so it cannot be stopped on its own.
  /// </summary>
  public void SetPull(Vector3 point, float time) {
    StartCoroutine (Pull (point, time));
  }

  /// <summary>
  /// Pins the body and moves the transform 10% of the remaining way to point on each step: from 5
  /// units away, one step leaves 4.5.
  /// </summary>
  private IEnumerator Pull(Vector3 point, float time) {

    Vector3 vel = GetComponent<Rigidbody2D>().velocity;
    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition; 
    float waitTime = 0f;

    Vector3 near;
    do {
      transform.position = Vector3.Lerp (transform.position, point, 0.1f);

      yield return new WaitForSeconds(0.016666f);
      waitTime += 0.016666f;
      // Ends when the character is within 1 unit of the enemy, not of the point, or when the step
      // count runs out. Time advances by a fixed 0.016666 per step, so time 0.5 allows 31 steps.
      near = transform.position - enemyCharacter.transform.position;
    } while(near.magnitude >= 1f && waitTime <= time);

    GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
    GetComponent<Rigidbody2D> ().velocity = vel;
  }

  public void UseSkill() {
    // A skillNo of 0 or less means no skill, and the number is cast straight to SkillType.
    int skill = characterInfoList [currentCharacterIndex].skillNo;
    if (skill > 0) {
      int skillLv = characterInfoList [currentCharacterIndex].skillLv;
      UseSkill ((SkillType)skill, skillLv);
    }
  }

  public void SkillApply(Skill skill, GameObject hit) {
    // Damage comes from the skill's own GetDamage at the current skillLv, knockback from its
    // impact settings, and the hit point is the target's position. A FART item is returned after
    // its first hit, while FIRERING and MINE items are kept.
    if (skill.GetSkillType == SkillType.FIRERING) {
      int lv = characterInfoList [currentCharacterIndex].skillLv;
      int damage = (int)(((SkillFireRing)skill).GetDamage (lv));
      PlayHitInfo hitInfo;
      hitInfo.hitPoint = hit.transform.position;
      hitInfo.impactType = skill.GetImpactType;
      hitInfo.impactPower = skill.GetImpactPower;
      hit.GetComponent<PlayCharacter> ().Attacked (gameObject, damage, hitInfo);
    } else if (skill.GetSkillType == SkillType.FART) {     
      int lv = characterInfoList [currentCharacterIndex].skillLv;
      int damage = (int)(((SkillFart)skill).GetDamage (lv));
      PlayHitInfo hitInfo;
      hitInfo.hitPoint = hit.transform.position;
      hitInfo.impactType = skill.GetImpactType;
      hitInfo.impactPower = skill.GetImpactPower;

      hit.GetComponent<PlayCharacter> ().Attacked (gameObject, damage, hitInfo);
      // オナラを消す
      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (skill.gameObject);
    } else if (skill.GetSkillType == SkillType.MINE) {
      int lv = characterInfoList [currentCharacterIndex].skillLv;
      int damage = (int)(((SkillMine)skill).GetDamage (lv));
      PlayHitInfo hitInfo;
      hitInfo.hitPoint = hit.transform.position;
      hitInfo.impactType = skill.GetImpactType;
      hitInfo.impactPower = skill.GetImpactPower;
      hit.GetComponent<PlayCharacter> ().Attacked (gameObject, damage, hitInfo);
    }
  }
  public void OnCollisionEnemy()
  {
     // Thorns are used up on the first enemy contact: the item goes back, its timer stops, and the
     // enemy takes the thorns damage with zero impact power.
     if( setThorns != null ){

      MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem (setThorns.gameObject);
      setThorns = null;
      StopCoroutine (skillRelease);

      
      int skillLv = characterInfoList [currentCharacterIndex].skillLv;
      int damage = (int)(MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info (SkillType.THORNS).GetComponent<SkillThorns>().GetDamage (skillLv));
      PlayHitInfo hitInfo;
      hitInfo.hitPoint = gameObject.transform.position;
      hitInfo.impactType = Weapon.ImpactType.CollisionReverse;
      hitInfo.impactPower = 0;
      enemyCharacter.Attacked (gameObject, damage, hitInfo);

    }

  }
}
