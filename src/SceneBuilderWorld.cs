/*
 * The start, continued: the world of scene 1 (the lobby stage with its ninjas, the play field with
 * its two fighters and stages, and the templates that the code instantiates: ninjas, weapons and
 * what they throw, skills, effects, the HP item), and GameConfig's numbers. Balance numbers are
 * plain: 100 HP against 20 a hit, so a round takes about five hits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class SceneBuilder
{
	/// <summary>
	/// Builds the world under prefabs and the scene: five ninja and weapon templates, one skill per
	/// SkillType and one effect per EffectType, then the lobby stage, three play stages, the two
	/// fighters with the HP item, and the game config. Each template goes to its manager through
	/// Set, and Wire fills the rest of a component once its children exist. Clip and EventClip make
	/// clips of a set length whose events call methods by name. Reward finds the chest goods under
	/// goods, so those must exist first.
	/// </summary>
	public const int CharacterCount = 5;

	/// <summary>
	/// Enum.GetValues returns the values in value order, giving one skill template each.
	/// </summary>
	static readonly SkillType[] skillTypes = (SkillType[])Enum.GetValues(typeof(SkillType));
	/// <summary>
	/// Five levels: damage and power run from 100 to 140 percent in steps of 10.
	/// </summary>
	static readonly float[] levelPercent = { 100f, 110f, 120f, 130f, 140f };
	/// <summary>
	/// Durations run from 3 to 5 seconds in half-second steps.
	/// </summary>
	static readonly float[] skillSeconds = { 3f, 3.5f, 4f, 4.5f, 5f };

	static void BuildWorld(Transform prefabs)
	{
		var ninjas = new GameObject[CharacterCount];
		var weapons = new GameObject[CharacterCount];
		for (int no = 1; no <= CharacterCount; no++)
		{
			// Numbers run 1 to 5 while the arrays run 0 to 4, so template no lands at no - 1.
			ninjas[no - 1] = NinjaTemplate(no, prefabs);
			weapons[no - 1] = WeaponTemplate(no, prefabs);
		}
		Set(Scene<NinjaList>(), "ninjaList", ninjas);
		Set(Scene<WeaponManager>(), "WeaponList", weapons);

		var skills = new List<GameObject>();
		foreach (SkillType type in skillTypes)
		{
			skills.Add(SkillTemplate(type, prefabs));
		}
		Set(Scene<SkillManager>(), "SkillList", skills.ToArray());

		EffectManager effects = Scene<EffectManager>();
		foreach (EffectManager.EffectType type in Enum.GetValues(typeof(EffectManager.EffectType)))
		{
			// None gets no effect object; every other member becomes Effect_<name>, lasting 0.5
			// seconds.
			if (type == EffectManager.EffectType.None)
			{
				continue;
			}
			GameObject effect = Node("Effect_" + type, prefabs);
			Effect e = Add<Effect>(effect);
			Set(e, "effectType", type);
			Set(e, "selfDestroyTime", 0.5f);
		}
		// Each Find needs an EffectType member of exactly that name, case included; otherwise Find
		// returns null and .gameObject throws.
		Set(effects, "FireEffect", prefabs.Find("Effect_Fire").gameObject);
		Set(effects, "HitEffect", prefabs.Find("Effect_Hit").gameObject);
		Set(effects, "LeftWallEffect", prefabs.Find("Effect_LeftWallEffect").gameObject);
		Set(effects, "RightWallEffect", prefabs.Find("Effect_RightWallEffect").gameObject);
		Set(effects, "GroundJumpEffect", prefabs.Find("Effect_GroundJumpEffect").gameObject);
		Set(effects, "ItemHeal", prefabs.Find("Effect_ItemHeal").gameObject);
		Set(effects, "Explosion01", prefabs.Find("Effect_explosion01").gameObject);

		GameObject lobbyStage = Root("LobbyStage");
		var lobbyCharacters = new LobbyCharacter[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Node("LobbyCharacter" + (i + 1), lobbyStage.transform);
			// i * 2 - 1 puts the two lobby ninjas at x -1 and x 1.
			go.transform.localPosition = new Vector3(i * 2f - 1f, 0, 0);
			Add<Rigidbody2D>(go).gravityScale = 0f;
			Add<CircleCollider2D>(go);
			lobbyCharacters[i] = Add<LobbyCharacter>(go);
		}

		GameObject gamePlay = Root("GamePlay");
		var stages = new GameObject[3];
		for (int i = 0; i < stages.Length; i++)
		{
			// Stage_0 to Stage_2, each created inactive.
			stages[i] = StageObject(i, gamePlay.transform);
		}
		Set(Scene<SC_StageManager>(), "Stage", stages);
		BuildPlayers(gamePlay.transform, prefabs);

		GameManager gm = Scene<GameManager>();
		Set(gm, "GamePlay", gamePlay);
		Set(gm, "LobbyStage", lobbyStage);
		Set(gm, "LobbyCharacter", lobbyCharacters);
		BuildGameConfig(Scene<GameConfig>());
	}

	// the two fighters, tagged by their names; they bounce about the stage and meet
	static void BuildPlayers(Transform gamePlay, Transform prefabs)
	{
		GamePlayManager gpm = Scene<GamePlayManager>();
		// One material serves both fighters: bounciness 0.8 and no friction.
		var bouncy = new PhysicsMaterial2D { name = "Ninja", bounciness = 0.8f, friction = 0f };
		foreach (string side in new[] { "PlayerBlue", "PlayerRed" })
		{
			GameObject go = Node(side, gamePlay);
			// Unity throws when a tag is not in the project's tag list, so PlayerBlue and
			// PlayerRed must be defined there.
			go.tag = side;
			Add<Rigidbody2D>(go);
			Add<CircleCollider2D>(go).sharedMaterial = bouncy;
			Add<AudioSource>(go);
			PlayCharacter player = Add<PlayCharacter>(go);
			Set(player, "TrailColor", side == "PlayerBlue" ? new Color(0.2f, 0.4f, 1f) : new Color(1f, 0.2f, 0.2f));
			// Resources.Load returns null when no Njump clip exists, leaving the array with a null
			// entry.
			Set(player, "NjumpClips", new[] { Resources.Load<AudioClip>("Njump") });
			// Each fighter goes to the manager field named after its side.
			Set(gpm, side, player);
		}
		Set(gpm, "startSpeed", 50f);
		Set(gpm, "PlayerBluePos", new Vector3(-4f, 1f, 0));
		// The fighters start 8 units apart, at x -4 and 4, one unit up.
		Set(gpm, "PlayerRedPos", new Vector3(4f, 1f, 0));

		GameObject item = Node("Item_HP", prefabs);
		Add<Rigidbody2D>(item);
		Add<CircleCollider2D>(item).radius = 0.3f;
		Add<ItemProperty>(item).ItemType = "HP";
		gpm.Items = new[] { item };
		Wire(gpm);
		// ItemSpawnArea is read only after Wire(gpm); items spawn from 3 units up.
		gpm.ItemSpawnArea.transform.localPosition = new Vector3(0, 3f, 0);
	}

	static AnimationClip Clip(string name, float length, WrapMode wrap = WrapMode.Default)
	{
		var clip = new AnimationClip { name = name, wrapMode = wrap };
		// A constant 0 curve from time 0 to length gives the clip exactly that length.
		clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Constant(0f, length, 0f));
		return clip;
	}

	// a clip whose events call the named methods at their times
	static AnimationClip EventClip(string name, float length, params object[] timesAndNames)
	{
		AnimationClip clip = Clip(name, length);
		// The arguments come in pairs, time then name; an odd count makes the last pair read past
		// the end and throw.
		for (int i = 0; i < timesAndNames.Length; i += 2)
		{
			// Convert.ToSingle accepts int, float or double times alike.
			clip.AddEvent(new AnimationEvent { time = Convert.ToSingle(timesAndNames[i]), functionName = (string)timesAndNames[i + 1] });
		}
		return clip;
	}

	static GameObject NinjaTemplate(int no, Transform prefabs)
	{
		GameObject ninja = Node("Ninja_" + no, prefabs);
		Add<Animation>(ninja);
		NinjaProperty property = Add<NinjaProperty>(ninja);
		// HP per level, 100 to 180 in steps of 20.
		Set(property, "HP", new float[] { 100f, 120f, 140f, 160f, 180f });
		// die uses ClampForever, so it holds its last frame; stand and idle loop.
		Add<NinjaAnimation>(ninja).animation = new[]
		{
			Clip("stand", 1f, WrapMode.Loop), Clip("jump", 0.4f), Clip("attack", 0.3f), Clip("hit", 0.3f), Clip("die", 0.6f, WrapMode.ClampForever), Clip("idle", 1f, WrapMode.Loop)
		};
		Wire(Add<NinjaSound>(ninja));
		return ninja;
	}

	// a trigger that reports what it touches to its receiver
	static WeaponCollider HitBox(Transform parent, Vector2 offset, float radius)
	{
		WeaponCollider hit = Child<WeaponCollider>(parent, "WeaponCollider");
		CircleCollider2D circle = Add<CircleCollider2D>(hit.gameObject);
		circle.isTrigger = true;
		circle.offset = offset;
		circle.radius = radius;
		return hit;
	}

	// 1 a blade, 2 shuriken, 3 a boomerang, 4 a spray of coins, 5 a bubble that explodes
	static GameObject WeaponTemplate(int no, Transform prefabs)
	{
		GameObject weapon = Node("Weapon_" + no, prefabs);
		Animation animation = Add<Animation>(weapon);
		// A 0.4 second attack: weapon start at 0, attack from 0.15 to 0.3, weapon finish at 0.4.
		animation.clip = EventClip("Weapon_" + no + "_Attack", 0.4f, 0f, "OnWeaponStart", 0.15f, "OnAttackStart", 0.3f, "OnAttackFinish", 0.4f, "OnWeaponFinish");
		// 1 adds Weapon, 4 WeaponMultiThrow, 2, 3 and 5 WeaponThrow.
		Weapon w = (Weapon)weapon.AddComponent(no == 1 ? typeof(Weapon) : no == 4 ? typeof(WeaponMultiThrow) : typeof(WeaponThrow));
		Wire(Add<WeaponSound>(weapon));
		Set(w, "weaponNo", no);
		Set(w, "DefaultDamage", 20f);
		Set(w, "DamageLv", levelPercent);
		// The blade reverses on collision; every thrown weapon pushes sideways.
		Set(w, "impactType", no == 1 ? Weapon.ImpactType.CollisionReverse : Weapon.ImpactType.Horizontal);
		Set(w, "impactPower", 150f);
		if (no == 1)
		{
			// The blade's hit box reaches 0.9 ahead with radius 0.8.
			Set(w, "collider", HitBox(weapon.transform, new Vector2(0.9f, 0f), 0.8f));
			return weapon;
		}
		GameObject muzzle = Node("Muzzle", weapon.transform);
		muzzle.transform.localPosition = new Vector3(0.6f, 0.2f, 0);
		Set(w, "Muzzle", muzzle);
		// Enum.Parse reads the type of WeaponThrow's WeaponType field; it throws if that enum has
		// no member of the given name.
		Set(w, "WeaponType", Enum.Parse(Field(typeof(WeaponThrow), "WeaponType").FieldType, no == 2 ? "shuriken" : no == 3 ? "boomerang" : no == 4 ? "coin" : "bubble"));
		// The boomerang flies at 10, every other thrower at 600.
		Set(w, "speed", no == 3 ? 10f : 600f);
		Set(w, "degree", no == 4 ? 30f : 0f);
		Set(w, "throwDisatance", 6f);
		if (no == 4)
		{
			// Only coins throw three at a time, spread by the 30 degrees set above.
			Set(w, "amount", 3);
		}
		Set(w, "Bullet", ThrownTemplate(no, prefabs));
		return weapon;
	}

	// what a weapon throws; the pool keys it by name
	static GameObject ThrownTemplate(int no, Transform prefabs)
	{
		GameObject thrown = Node("Throw_" + no, prefabs);
		ThrowObject throwObject = Add<ThrowObject>(thrown);
		Wire(Add<WeaponSound>(thrown));
		Set(throwObject, "selfDestroyTime", 3f);
		// The boomerang gets no Rigidbody2D; coins fall with gravity 1, shuriken and the bubble
		// with 0.
		if (no != 3)
		{
			Add<Rigidbody2D>(thrown).gravityScale = no == 4 ? 1f : 0f;
		}
		// All but the bubble carry their own trigger that stops and removes them 0.1 seconds after
		// a hit.
		if (no != 5)
		{
			CircleCollider2D circle = Add<CircleCollider2D>(thrown);
			circle.isTrigger = true;
			circle.radius = 0.3f;
			Set(throwObject, "stopCollision", true);
			Set(throwObject, "collisionDestroyTime", 0.1f);
			return thrown;
		}
		// the bubble bursts on a fighter, or where its flight ends (the ThrowFinish event)
		Set(throwObject, "isAnimaionType", true);
		Set(throwObject, "collider", HitBox(thrown.transform, Vector2.zero, 0.4f));
		Animation flight = Add<Animation>(thrown);
		// ThrowFinish fires at 1.2 seconds, the clip's end.
		flight.clip = EventClip("Throw_5_Fly", 1.2f, 1.2f, "ThrowFinish");
		GameObject explosion = Node("Explosion_5", prefabs);
		CircleCollider2D blast = Add<CircleCollider2D>(explosion);
		blast.isTrigger = true;
		// The blast's radius 1.2 is three times the bubble's 0.4 hit box.
		blast.radius = 1.2f;
		WeaponExplosion boom = Add<WeaponExplosion>(explosion);
		Set(boom, "collider", blast);
		Set(boom, "selfDestroyTime", 0.5f);
		Set(boom, "hitEnableTime", 0.2f);
		Set(boom, "impactType", Weapon.ImpactType.Up);
		Set(boom, "impactPower", 200f);
		Set(Add<WeaponExplosionTrigger>(thrown), "explosionItem", explosion);
		return thrown;
	}

	static GameObject SkillTemplate(SkillType type, Transform prefabs)
	{
		GameObject skill = Node("Skill_" + type, prefabs);
		// Type.GetType looks up a class such as SkillFart by that plain name; when none is found
		// the base Skill is used.
		Type cls = Type.GetType("Skill" + SkillClassName(type)) ?? typeof(Skill);
		Skill s = (Skill)skill.AddComponent(cls);
		Wire(Add<SkillSound>(skill));
		Set(s, "skillType", type);
		Set(s, "CoolTime", 5);
		Set(s, "impactType", Weapon.ImpactType.CollisionReverse);
		Set(s, "impactPower", 100f);
		foreach (var value in new (string, object)[] { ("DefaultDamage", 10f), ("DefaultReduce", 5f), ("DamageLv", levelPercent), ("ReduceLv", levelPercent), ("Power", levelPercent), ("Duration", skillSeconds) })
		{
			// A value is set only when cls has a non-public instance field of that name, so one
			// table serves every skill class.
			if (cls.GetField(value.Item1, BindingFlags.Instance | BindingFlags.NonPublic) != null)
			{
				Set(s, value.Item1, value.Item2);
			}
		}
		// Only these four skills get extra fields; the rest keep just the shared ones.
		switch (type)
		{
			case SkillType.FART:
				Set(s, "createTerm", 0.5f);
				Set(s, "lifeTime", 2f);
				Set(s, "collider", HitBox(skill.transform, Vector2.zero, 0.6f));
				break;
			case SkillType.FIRERING:
				Set(s, "collier", HitBox(skill.transform, Vector2.zero, 1.5f));
				break;
			case SkillType.MINE:
				WeaponCollider mine = HitBox(skill.transform, Vector2.zero, 0.5f);
				Add<TrailRenderer>(mine.gameObject);
				Set(s, "collider", mine);
				break;
			case SkillType.FORCE:
				Set(s, "defaultPower", 100f);
				Set(s, "ForceTerm", 0.5f);
				break;
		}
		Wire(s);
		if (type == SkillType.FART)
		{
			// hitEffect is read only after Wire(s).
			Add<ParticleSystem>(Get<GameObject>(s, "hitEffect"));
		}
		return skill;
	}

	static string SkillClassName(SkillType type)
	{
		switch (type)
		{
			case SkillType.AT_FIELD: return "ATField";
			case SkillType.CHAINHOOK: return "ChainHook";
			case SkillType.DECOY: return "Decoy";
			case SkillType.DOUBLEJUMP: return "DoubleJump";
			case SkillType.FART: return "Fart";
			case SkillType.FIRERING: return "FireRing";
			case SkillType.FORCE: return "Force";
			case SkillType.MINE: return "Mine";
			// Any value not listed, THORNS included, maps to Thorns.
			default: return "Thorns";
		}
	}

	// a static wall of the stage, tagged for the bounce the fighters make off it
	static GameObject Wall(Transform stage, string name, string tag, Vector2 position, Vector2 size)
	{
		GameObject wall = Node(name, stage);
		wall.tag = tag;
		wall.transform.localPosition = position;
		// The box is centred on the wall's position, so it spans half its size each way.
		Add<BoxCollider2D>(wall).size = size;
		return wall;
	}

	// the walls are the bounds too: the inner field is x -8..8, y -4..5
	static GameObject StageObject(int index, Transform parent)
	{
		GameObject stage = Node("Stage_" + index, parent, false);
		Add<Animation>(stage);
		GameStage gameStage = Add<GameStage>(stage);
		gameStage.animation = new[] { Clip("stage_idle", 1f, WrapMode.Loop) };
		// Roof at 5.5 with height 1 starts at 5; ground at -4.5 ends at -4; walls at ±8.5 with
		// width 1 start at ±8.
		Set(gameStage, "Roof", Wall(stage.transform, "Roof", "Untagged", new Vector2(0, 5.5f), new Vector2(18f, 1f)));
		Set(gameStage, "Bottom", Wall(stage.transform, "Ground", "Ground_Normal", new Vector2(0, -4.5f), new Vector2(18f, 1f)));
		Set(gameStage, "Left", Wall(stage.transform, "WallLeft", "WallLeft_Normal", new Vector2(-8.5f, 0.5f), new Vector2(1f, 11f)));
		Set(gameStage, "Right", Wall(stage.transform, "WallRight", "WallRight_Normal", new Vector2(8.5f, 0.5f), new Vector2(1f, 11f)));
		// The spike spans y 4.5 to 5, up against the roof's lower edge.
		if (index == 2)
		{
			// a spike under the roof that hurts whoever touches it
			Set(Add<ObstacleCollider>(Wall(stage.transform, "Spike", "Untagged", new Vector2(0, 4.75f), new Vector2(1f, 0.5f))), "damage", 5f);
		}
		return stage;
	}

	// rewards by mode (the chest's goods prefab is the one under Resources), rank scores, revive price, enemy skill chance, tag match cooldown
	static void BuildGameConfig(GameConfig config)
	{
		Set(config, "GameBasicRewardInfoWin", new[]
		{
			Reward(GameManager.GameMode.Mode_Battle, 100, 1, "Goods_Chest_1"),
			Reward(GameManager.GameMode.Mode_1on1, 50, 1, "Goods_Chest_1"),
		});
		Set(config, "GameBasicRewardInfoLose", new[]
		{
			Reward(GameManager.GameMode.Mode_Battle, 30, 0, "Goods_Chest_1"),
			Reward(GameManager.GameMode.Mode_TagMatch, 0, 0, "Goods_Chest_2"),
			Reward(GameManager.GameMode.Mode_WorldTour, 0, 0, "Goods_Chest_1"),
		});
		var scores = new List<GameConfig.GameRankScoreInfo>();
		foreach (GameModeDetail detail in Enum.GetValues(typeof(GameModeDetail)))
		{
			// Each detail scores 10 more than the last: value 0 gives 10, value 3 gives 40.
			scores.Add(new GameConfig.GameRankScoreInfo { gameMode = detail, score = 10 + 10 * (int)detail });
		}
		Set(config, "RankScoreInfo", scores.ToArray());
		Set(config, "TagMatchRefreshTime", 300);
		Set(config, "EnemySkillSelectProb", 50);
		Set(config, "ReviveNeedGem", 10);
	}

	static GameConfig.GameRewardInfo Reward(GameManager.GameMode mode, int gold, int chestNo, string chestGoods)
	{
		// chestAmount is 1 when a chest is given and 0 when chestNo is 0; chestGoods must exist
		// under goods, or Find returns null and .gameObject throws.
		return new GameConfig.GameRewardInfo { gameMode = mode, rewardGold = gold, chestNo = chestNo, chestAmount = chestNo > 0 ? 1 : 0, chestGoods = goods.Find(chestGoods).gameObject };
	}
}
