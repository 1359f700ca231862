/*
 * The start, continued: the world of scene 1 (the lobby stage with its ninjas, the play field, and
 * the templates that the code instantiates: ninjas, weapons, skills, stages, effects).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SceneBuilder
{
	public const int CharacterCount = 5;

	static readonly SkillType[] skillTypes = (SkillType[])Enum.GetValues(typeof(SkillType));

	static void BuildWorld(Transform prefabs)
	{
		var ninjas = new GameObject[CharacterCount];
		var weapons = new GameObject[CharacterCount];
		for (int no = 1; no <= CharacterCount; no++)
		{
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
			if (type == EffectManager.EffectType.None)
			{
				continue;
			}
			GameObject effect = Node("Effect_" + type, prefabs);
			Effect e = Add<Effect>(effect);
			Set(e, "effectType", type);
			Set(e, "selfDestroyTime", 0.5f);
		}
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
			go.transform.localPosition = new Vector3(i * 2f - 1f, 0, 0);
			Add<Rigidbody2D>(go).gravityScale = 0f;
			Add<CircleCollider2D>(go);
			lobbyCharacters[i] = Add<LobbyCharacter>(go);
		}

		GameObject gamePlay = Root("GamePlay");
		var stages = new GameObject[3];
		for (int i = 0; i < stages.Length; i++)
		{
			stages[i] = StageObject(i, gamePlay.transform);
		}
		Set(Scene<SC_StageManager>(), "Stage", stages);

		GameManager gm = Scene<GameManager>();
		Set(gm, "GamePlay", gamePlay);
		Set(gm, "LobbyStage", lobbyStage);
		Set(gm, "LobbyCharacter", lobbyCharacters);
	}

	static AnimationClip Clip(string name, float length, WrapMode wrap = WrapMode.Default)
	{
		var clip = new AnimationClip { name = name, wrapMode = wrap };
		clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Constant(0f, length, 0f));
		return clip;
	}

	static GameObject NinjaTemplate(int no, Transform prefabs)
	{
		GameObject ninja = Node("Ninja_" + no, prefabs);
		Add<Animation>(ninja);
		NinjaProperty property = Add<NinjaProperty>(ninja);
		Set(property, "HP", new float[] { 100f, 120f, 140f, 160f, 180f });
		Add<NinjaAnimation>(ninja).animation = new[]
		{
			Clip("stand", 1f, WrapMode.Loop), Clip("jump", 0.4f), Clip("attack", 0.3f), Clip("hit", 0.3f), Clip("die", 0.6f, WrapMode.ClampForever), Clip("idle", 1f, WrapMode.Loop)
		};
		Wire(Add<NinjaSound>(ninja));
		return ninja;
	}

	static GameObject WeaponTemplate(int no, Transform prefabs)
	{
		GameObject weapon = Node("Weapon_" + no, prefabs);
		Add<Animation>(weapon);
		Weapon w = Add<Weapon>(weapon);
		Set(w, "weaponNo", no);
		Set(w, "DefaultDamage", 20f);
		Set(w, "DamageLv", new float[] { 100f, 110f, 120f, 130f, 140f });
		return weapon;
	}

	static GameObject SkillTemplate(SkillType type, Transform prefabs)
	{
		GameObject skill = Node("Skill_" + type, prefabs);
		Type cls = Type.GetType("Skill" + SkillClassName(type)) ?? typeof(Skill);
		Skill s = (Skill)skill.AddComponent(cls);
		Set(s, "skillType", type);
		Set(s, "CoolTime", 5);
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
			default: return "Thorns";
		}
	}

	static GameObject StageObject(int index, Transform parent)
	{
		GameObject stage = Node("Stage_" + index, parent, false);
		Add<Animation>(stage);
		GameStage gameStage = Wire(Add<GameStage>(stage));
		gameStage.animation = new[] { Clip("stage_idle", 1f, WrapMode.Loop) };
		return stage;
	}
}
