/*
 * Drives a 2D player character in a match between two tagged sides, reacting to collisions,
 * swinging its weapon and taking damage. Contact with a player of the other tag triggers the
 * thorns check, while wall and ground tags play a sound and push the body diagonally upward.
 * Incoming hits pass through the armed skill states (AT field reduction, decoy dodge with a damage
 * bonus), update HP on the play UI and report each hit or the final blow to GamePlayManager.
 * Attack ids from AllocAttackCount can be claimed only once through CheckAttackAvailable.
 * Coroutines handle hit-stop freezes and being pulled toward a point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayCharacter_HeroTest : Character
{
	[SerializeField]
	private GameObject weaponBase;

	[SerializeField]
	private Color TrailColor;

	private List<GameObject> characterList = new List<GameObject>();

	private List<GameObject> weaponList = new List<GameObject>();

	private Vector2 Velocity;

	private GamePlayManager.PlayerID playerID;

	private bool AIEnable;

	private int currentCharacterIndex;

	private List<GamePlayCharacterInfo> characterInfoList;

	private GameObject weapon;

	/// <summary>
	/// HP at match start; CurrentHPRatio and the HP bar both divide by it.
	/// </summary>
	private float initHP;

	private float currentHP;

	private float Damage;

	private PlayCharacter enemyCharacter;

	private int AttackCount;

	/// <summary>
	/// Attack ids that are still open; a key is added per swing and removed the first time it is
	/// checked.
	/// </summary>
	private Dictionary<int, int> attackCheck = new Dictionary<int, int>();

	private bool isSkillEnable;

	private Coroutine skillRelease;

	private Coroutine skillUseCoroutine;

	/// <summary>
	/// Set while double jump is armed; the next AttackPlayer adds the skill's damage and clears it.
	/// </summary>
	private bool setDoubleJump;

	/// <summary>
	/// Set while decoy is armed; the next accepted hit is dodged instead of dealing damage.
	/// </summary>
	private bool setDecoy;

	/// <summary>
	/// Non-null while the AT field is active; every hit is reduced by its level-based amount, and
	/// Attacked does not clear it.
	/// </summary>
	private GameObject setAtField;

	/// <summary>
	/// Non-null while thorns is armed; the next enemy contact spends it and damages enemyCharacter.
	/// </summary>
	private GameObject setThorns;

	/// <summary>
	/// Flat damage added to attacks after a decoy dodge; AttackFinish clears it along with its fire
	/// effect.
	/// </summary>
	private int damageBonus;

	private GameObject fireEffect;

	private Coroutine impactCoroutine;

	private Coroutine pauseCoroutine;

	/// <summary>
	/// While true, OnCollisionEnter2D ignores every collision; wall and ground bounces set it
	/// together with CollisionTime.
	/// </summary>
	private bool CollisionFlag;

	private float CollisionTime;

	public float CurrentHP
	{
		get
		{
			return currentHP;
		}
	}

	/// <summary>
	/// Percentage of starting HP, e.g. 50 of 200 gives 25; with initHP at 0 the float division
	/// yields infinity or NaN.
	/// </summary>
	public float CurrentHPRatio
	{
		get
		{
			return currentHP / initHP * 100f;
		}
	}

	/// <summary>
	/// Issues a new attack id and registers it as open for CheckAttackAvailable. The counter keeps
	/// rising even after ResetAttackCount clears the table, so Add does not meet an existing key.
	/// </summary>
	public int AllocAttackCount()
	{
		AttackCount++;
		attackCheck.Add(AttackCount, 0);
		return AttackCount;
	}

	/// <summary>
	/// Drops all open ids but leaves AttackCount as it is.
	/// </summary>
	private void ResetAttackCount()
	{
		attackCheck.Clear();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	protected override void OnCollisionEnter2D(Collision2D collision)
	{
		if (CollisionFlag)
		{
			return;
		}
		// Only a player with a different tag counts as an enemy; contact with the same side is
		// ignored.
		if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
		{
			if (gameObject.tag != collision.gameObject.tag)
			{
				OnCollisionEnemy();
			}
		}
		else if (collision.gameObject.tag == "WallLeft_Normal")
		{
			CollisionFlag = true;
			CollisionTime = 0.2f;
			gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerWallSND);
			// Normalized (1,1) is about (0.707, 0.707), so the push is about 70.7 on each axis, up
			// and away from the left wall.
			Vector2 bounce = new Vector2(1f, 1f);
			bounce = bounce.normalized;
			objectRigidobody2d.AddForce(bounce * 100f);
		}
		else if (collision.gameObject.tag == "WallRight_Normal")
		{
			CollisionFlag = true;
			CollisionTime = 0.2f;
			gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerWallSND);
			Vector2 bounce = new Vector2(-1f, 1f);
			bounce = bounce.normalized;
			objectRigidobody2d.AddForce(bounce * 100f);
		}
		else
		{
			// Any tag other than the listed ones leaves all state untouched.
			if (!(collision.gameObject.tag == "Ground_Normal"))
			{
				return;
			}
			CollisionFlag = true;
			CollisionTime = 0.2f;
			gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerPrefab.GetComponent<NinjaSound>().PlayerJumpSND);
			Vector3 point;
			// Bounces up in the facing direction: Direction -1 goes up-left, any other value
			// up-right.
			if (Direction == -1)
			{
				Vector2 bounce = new Vector2(-1f, 1f);
				bounce = bounce.normalized;
				objectRigidobody2d.AddForce(bounce * 100f);
			}
			else
			{
				Vector2 bounce = new Vector2(1f, 1f);
				bounce = bounce.normalized;
				objectRigidobody2d.AddForce(bounce * 100f);
			}
			PlayJumpAnim(1);
			GameObject effect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.GroundJumpEffect);
			// The jump effect is placed at the first contact point of the ground collision.
			point = collision.GetContact(0).point;
			effect.transform.position = point;
		}
	}

	protected override void PlayJumpAnim(int dir)
	{
		// Animates only in the play state, so bounces before or after the match show no jump pose.
		if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState == GamePlayManager.GameState.play)
		{
			PlayerPrefab.GetComponent<NinjaAnimation>().Play(NinjaState.jump);
		}
	}

	public void ChangeDirection(float direction)
	{
		Vector3 localScale = gameObject.GetComponent<Transform>().localScale;
	}

	/// <summary>
	/// Attacking is possible only while the weapon animation is idle.
	/// </summary>
	public bool IsAttackEnable()
	{
		return !weapon.GetComponent<Animation>().isPlaying;
	}

	public void Attack()
	{
		if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState == GamePlayManager.GameState.play && !weapon.GetComponent<Animation>().isPlaying)
		{
			PlayerPrefab.GetComponent<NinjaAnimation>().Play(NinjaState.attack);
			weapon.SetActive(true);
			// Stop before Play rewinds the clip so each swing starts from its first frame.
			weapon.GetComponent<Animation>().Stop();
			weapon.GetComponent<Animation>().Play();
		}
	}

	public void AttackFinish()
	{
		// The decoy bonus lasts until the attack ends; finishing clears it and hands the fire
		// effect back to EffectManager.
		if (damageBonus > 0)
		{
			damageBonus = 0;
			if (fireEffect != null)
			{
				MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(fireEffect);
				fireEffect = null;
			}
		}
	}

	public void AttackPlayer(PlayAttackInfo attackInfo)
	{
		float motionCoff = 1f;
		float skillCof = 1f;
		// Both coefficients are fixed at 1, so base damage is Damage truncated to int, e.g. 10.9
		// becomes 10.
		int damage = (int)(Damage * motionCoff * skillCof);
		// An armed double jump is spent on this hit: its timeout coroutine stops and its
		// level-based damage is added.
		if (setDoubleJump)
		{
			StopCoroutine(skillRelease);
			setDoubleJump = false;
			int skillLv = characterInfoList[currentCharacterIndex].skillLv;
			GameObject prefab = MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info(SkillType.DOUBLEJUMP);
			damage += (int)prefab.GetComponent<SkillDoubleJump>().GetDamage(skillLv);
		}
		// The decoy bonus is added but not cleared here; AttackFinish clears it.
		if (damageBonus > 0)
		{
			damage += damageBonus;
		}
		attackInfo.hitObject.GetComponent<PlayCharacter>().Attacked(gameObject, damage, attackInfo.hitInfo);
		// After dealing damage, counts one hit for the daily mission and achievement records, then
		// tells the UI to refresh mission notices.
		Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.hitEnemy, 1);
		Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.HitEnemy, 1);
		UIMessage msg = new UIMessage();
		msg.messageID = UIMessageDefine.UpdateMissionNotify;
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(msg);
	}

	public void Attacked(GameObject attackPlayer, float damage, PlayHitInfo hitInfo)
	{
		// Hits outside the play state are ignored entirely.
		if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState != GamePlayManager.GameState.play)
		{
			return;
		}
		// AT field reduction, e.g. 30 damage minus 10 leaves 20; if the reduction is larger, the
		// result is zero or below and the later check skips HP loss.
		if (setAtField != null)
		{
			int skillLv = characterInfoList[currentCharacterIndex].skillLv;
			int reduce = (int)MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info(SkillType.AT_FIELD).GetComponent<SkillATField>().GetReduce(skillLv);
			Debug.Log("ATField " + reduce + " " + (damage - reduce));
			damage -= reduce;
		}
		// Decoy dodge: the hit is absorbed, the character moves 2 units up, a decoy is spawned at
		// the old spot, and the next attack gains the decoy damage as damageBonus with a fire
		// effect attached.
		if (setDecoy)
		{
			setDecoy = false;
			StopCoroutine(skillRelease);
			GameObject decoy = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(SkillType.DECOY);
			decoy.transform.SetParent(gameObject.transform.parent);
			decoy.transform.position = gameObject.transform.position;
			decoy.GetComponent<SkillDecoy>().Destroy();
			Vector3 position = transform.position;
			position.y += 2f;
			transform.position = position;
			decoy.GetComponent<SkillDecoy>().SetMoveEffect(position);
			int skillLv = characterInfoList[currentCharacterIndex].skillLv;
			damageBonus = (int)decoy.GetComponent<SkillDecoy>().GetDamage(skillLv);
			// Any previous fire effect is returned first, so only one stays attached.
			if (fireEffect != null)
			{
				MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(fireEffect);
				fireEffect = null;
			}
			fireEffect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Fire);
			fireEffect.transform.SetParent(gameObject.transform);
			fireEffect.transform.position = gameObject.transform.position;
		}
		else
		{
			GameObject effect = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.Hit);
			effect.transform.SetParent(gameObject.transform.parent);
			effect.transform.position = hitInfo.hitPoint;
			// The damage number appears half a unit above the character, even for zero or negative
			// damage.
			Vector3 damagePos = gameObject.transform.position;
			damagePos.y += 0.5f;
			MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetDamageUI(playerID, damage, damagePos);
			if (!(damage > 0f))
			{
				return;
			}
			PlayerPrefab.GetComponent<NinjaAnimation>().Play(NinjaState.hit);
			currentHP -= damage;
			Debug.Log("Character hit " + playerID.ToString() + "  Damage : " + damage + " , HP : " + currentHP);
			MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetPlayerHP(playerID, currentHP / initHP * 100f);
			// At zero HP or less the match ends: x position is frozen, velocity is cleared, and
			// the scale x is set to 1 when the hit point lies to the right, -1 otherwise.
			if (currentHP <= 0f)
			{
				MonoBehaviourSingleton<GamePlayManager>.instance.AttackPlayerFinish(playerID);
				MonoBehaviourSingleton<GamePlayManager>.instance.GameEnd(playerID);
				GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				if (gameObject.transform.position.x < hitInfo.hitPoint.x)
				{
					PlayerPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
				}
				else
				{
					PlayerPrefab.transform.localScale = new Vector3(-1f, 1f, 1f);
				}
			}
			else
			{
				// A hit that is not lethal is reported without a player id.
				MonoBehaviourSingleton<GamePlayManager>.instance.AttackPlayer();
			}
			// Knockback is scaled by impactPower: CollisionReverse pushes straight away from the
			// hit point, Bottom down, Up up, Horizontal away on x only; other types give no push.
			if (hitInfo.impactType == Weapon.ImpactType.CollisionReverse)
			{
				Vector2 knockback = gameObject.transform.position - hitInfo.hitPoint;
				knockback.Normalize();
				objectRigidobody2d.AddForce(knockback * hitInfo.impactPower);
			}
			else if (hitInfo.impactType == Weapon.ImpactType.Bottom)
			{
				Vector2 knockback = new Vector2(0f, -1f);
				objectRigidobody2d.AddForce(knockback * hitInfo.impactPower);
			}
			else if (hitInfo.impactType == Weapon.ImpactType.Up)
			{
				Vector2 knockback = new Vector2(0f, 1f);
				objectRigidobody2d.AddForce(knockback * hitInfo.impactPower);
			}
			else if (hitInfo.impactType == Weapon.ImpactType.Horizontal)
			{
				Vector2 knockback = gameObject.transform.position - hitInfo.hitPoint;
				knockback.y = 0f;
				knockback.Normalize();
				objectRigidobody2d.AddForce(knockback * hitInfo.impactPower);
			}
		}
	}

	public void WeaponAddForce(float Power, Vector2 Direction)
	{
		Vector2 force = Direction;
		objectRigidobody2d.AddForce(force * Power);
	}

	/// <summary>
	/// Claims an open attack id: true only the first time for an id issued by AllocAttackCount,
	/// false afterwards or for unknown ids.
	/// </summary>
	public bool CheckAttackAvailable(int attackCount)
	{
		if (attackCheck.ContainsKey(attackCount))
		{
			attackCheck.Remove(attackCount);
			return true;
		}
		return false;
	}

	public void DamageImpact(float time)
	{
		// Restarting replaces any running hit-stop, so the freeze lasts the given time from the
		// latest call.
		if (impactCoroutine != null)
		{
			StopCoroutine(impactCoroutine);
		}
		impactCoroutine = StartCoroutine(DamageImpactTimeer(time));
	}

	private IEnumerator DamageImpactTimeer(float time)
	{
		// Hit-stop: weapon clip and character animation speed drop to 0 and physics simulation is
		// switched off, then TimeManager game time is summed frame by frame until it reaches the
		// given time.
		float waitTime = 0f;
		float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
		weapon.GetComponent<Animation>()[weapon.GetComponent<Animation>().clip.name].speed = 0f;
		PlayerPrefab.GetComponent<NinjaAnimation>().SetSpeed(0f);
		GetComponent<Rigidbody2D>().simulated = false;
		do
		{
			yield return new WaitForEndOfFrame();
			float nowGameTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
			float elaspedTime = nowGameTime - checkTime;
			checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
			waitTime += elaspedTime;
		}
		while (!(waitTime >= time));
		// Always restores speed 1 and simulation, whatever the values were before the freeze.
		weapon.GetComponent<Animation>()[weapon.GetComponent<Animation>().clip.name].speed = 1f;
		PlayerPrefab.GetComponent<NinjaAnimation>().SetSpeed(1f);
		GetComponent<Rigidbody2D>().simulated = true;
	}

	public void SetForce(Vector3 force)
	{
		objectRigidobody2d.AddForce(force);
	}

	public void SetPull(Vector3 point, float time)
	{
		StartCoroutine(Pull(point, time));
	}

	private IEnumerator Pull(Vector3 point, float time)
	{
		// Moves 10% of the remaining distance toward the point about every 1/60 s with position
		// frozen, e.g. 1 unit on the first step from 10 units away. It stops within 1 unit of
		// enemyCharacter or after the given time, counted in fixed steps, then restores the
		// velocity saved here.
		Vector3 vel = GetComponent<Rigidbody2D>().velocity;
		GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
		float waitTime = 0f;
		Vector3 dis;
		do
		{
			transform.position = Vector3.Lerp(transform.position, point, 0.1f);
			yield return new WaitForSeconds(0.016666f);
			waitTime += 0.016666f;
			dis = transform.position - enemyCharacter.transform.position;
		}
		while (!(dis.magnitude < 1f) && !(waitTime > time));
		GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
		GetComponent<Rigidbody2D>().velocity = vel;
	}

	public void OnCollisionEnemy()
	{
		// Thorns are spent on the first enemy contact: the item goes back to SkillManager, its
		// timeout coroutine stops, and enemyCharacter takes level-based damage with zero impact
		// power, so there is no knockback.
		if (setThorns != null)
		{
			MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(setThorns.gameObject);
			setThorns = null;
			StopCoroutine(skillRelease);
			int skillLv = characterInfoList[currentCharacterIndex].skillLv;
			int damage = (int)MonoBehaviourSingleton<SkillManager>.instance.GetSkill_Info(SkillType.THORNS).GetComponent<SkillThorns>().GetDamage(skillLv);
			PlayHitInfo hitInfo;
			hitInfo.hitPoint = gameObject.transform.position;
			hitInfo.impactType = Weapon.ImpactType.CollisionReverse;
			hitInfo.impactPower = 0f;
			enemyCharacter.Attacked(gameObject, damage, hitInfo);
		}
	}
}
