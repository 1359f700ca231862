/*
 * Drives a computer-controlled PlayCharacter against one opponent with a coroutine that polls
 * about sixty times a second. SetCharacter supplies both characters, and SetInfo loads the timing
 * and range rules and then starts the loop. SetEnable decides whether time is counted and whether
 * actions are tried. On each pass the loop adds TimeManager game time to separate attack and skill
 * timers. When a timer reaches its term, the loop predicts both positions with GetCharacterPos,
 * applies a facing test and a range test, and then calls Attack or UseSkill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICharacter : MonoBehaviour
{
    /// <summary>
    /// Character this component controls; SetCharacter must set it and enemy before a timer first
    /// fires.
    /// </summary>
    PlayCharacter myCharacter;
    PlayCharacter enemy;
    bool isThrowWeapon;
    bool aiEnabled;

    public bool isTest;
    public float CheckTerm = 1f;

    // 공격 체크
    float attackCheckTerm;
    /// <summary>
    /// Allowed attack range: the absolute horizontal gap between MinX and MaxX, and the signed
    /// vertical offset of the enemy (positive when it is higher) between MinY and MaxY.
    /// </summary>
    float attackDistanceMinX;
    float attackDistanceMaxX;
    float attackDistanceMinY;
    float attackDistanceMaxY;
    /// <summary>
    /// Percent chances, 0 to 100, that one attack check enforces the facing test
    /// (attackDirectionCheck) or the range test (attackDistanceCheck); 0 never enforces it and 100
    /// always does.
    /// </summary>
    int attackDirectionCheck;
    int attackDistanceCheck;

    // 스킬 체크
    float skillCheckTerm;
    /// <summary>
    /// The same kind of range box for skills, loaded only when SetInfo gets a positive skill
    /// number.
    /// </summary>
    float skillDistanceMinX;
    float skillDistanceMaxX;
    float skillDistanceMinY;
    float skillDistanceMaxY;
    /// <summary>
    /// skillDirectionCheck picks the facing rule: 1 needs facing the enemy, -1 needs facing away,
    /// and any other value skips the test; skillDistanceCheck is a percent chance like the attack
    /// one.
    /// </summary>
    int skillDirectionCheck;
    int skillDistanceCheck;

    /// <summary>
    /// Handle of the running AttackAI loop, kept so SetInfo can stop the old loop before starting
    /// another and never leave two running.
    /// </summary>
    Coroutine attackCoroutine;

    GameObject cube;
    GameObject cube2;

    // Start is called before the first frame update
    void Start()
    {
        // Optional scene markers; when Cube1 exists, the loop moves the two cubes to the predicted
        // positions of this character and its enemy.
        cube = GameObject.Find("Cube1");
        cube2 = GameObject.Find("Cube2");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetCharacter(PlayCharacter character, PlayCharacter enemy)
    {
        myCharacter = character;
        this.enemy = enemy;
    }

    /// <summary>
    /// aiLv 0 uses fixed defaults: a check every 5 seconds, x exactly 3, y within plus or minus 3,
    /// and both chance values 0, so the facing and range tests never apply and the character
    /// attacks whenever IsAttackEnable allows. Any other level reads the table row for characterNo
    /// and aiLv.
    /// </summary>
    public void SetInfo(int characterNo, int skillNo, int aiLv, bool throwWeapon)
    {
        isThrowWeapon = throwWeapon;
        TableCharacterEnemyInfo data;
        if (aiLv == 0)
        {
            attackCheckTerm = 5;
            attackDistanceMinX = 3;
            attackDistanceMaxX = 3;
            attackDistanceMinY = -3;
            attackDistanceMaxY = 3;
            attackDirectionCheck = 0;
            attackDistanceCheck = 0;
        } else
        {
            data = MonoBehaviourSingleton<TableManager>.instance.GetEnemyCharacterInfo(characterNo, aiLv);
            attackCheckTerm = data.ActionCheckTerm;
            attackDistanceMinX = data.AttackDistanceMinX;
            attackDistanceMaxX = data.AttackDistanceMaxX;
            attackDistanceMinY = data.AttackDistanceMinY;
            attackDistanceMaxY = data.AttackDistanceMaxY;
            attackDirectionCheck = data.DirectionCheck;
            attackDistanceCheck = data.DistanceCheck;
        }

        // With skillNo 0 or less, the skill fields keep their earlier values, which are 0 on a
        // fresh component.
        if(skillNo > 0)
        {
            TableSkillEnemyInfo skillData;
            skillData = MonoBehaviourSingleton<TableManager>.instance.GetEnemySkillInfo(skillNo, aiLv);
            skillCheckTerm = skillData.ActionCheckTerm;
            skillDistanceMinX = skillData.SkillDistanceMinX;
            skillDistanceMaxX = skillData.SkillDistanceMaxX;
            skillDistanceMinY = skillData.SkillDistanceMinY;
            skillDistanceMaxY = skillData.SkillDistanceMaxY;
            skillDirectionCheck = skillData.Direction;
            skillDistanceCheck = skillData.DistanceCheck;
        }

        // Calling SetInfo again replaces the loop, which also resets both timers to zero.
        if (attackCoroutine != null)
            StopCoroutine(attackCoroutine);

        attackCoroutine = StartCoroutine(AttackAI());
    }

    public void SetEnable(bool enable)
    {
        aiEnabled = enable;
    }

    IEnumerator AttackAI()
    {
        float waitAttackTime = 0;
        float waitSkillTime = 0;
        // Time comes from TimeManager's game clock rather than Unity's Time, so every term is
        // measured on that clock.
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
        while (true)
        {
            yield return new WaitForSeconds(0.016666f);
            float elapsedTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
            // checkTime advances even while aiEnabled is false, so time spent disabled is dropped
            // instead of causing a burst of checks when the AI is re-enabled.
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
            if (aiEnabled)
            {
                waitAttackTime += elapsedTime;
                waitSkillTime += elapsedTime;

                if (waitAttackTime >= attackCheckTerm)
                {
                    // Subtracting the term keeps the overshoot: with a 5-second term and 5.02
                    // accumulated, 0.02 carries into the next wait, so checks stay 5 seconds apart
                    // on average. The timer resets when it fires even if IsAttackEnable then
                    // returns false.
                    waitAttackTime = waitAttackTime - attackCheckTerm;

                    if (myCharacter.IsAttackEnable()) 
                    {
                        // Both positions are predicted 0.1 seconds ahead rather than taken as they
                        // are now.
                        Vector2 myPos = GetCharacterPos(myCharacter, 0.1f);
                        Vector2 enemyPos = GetCharacterPos(enemy, 0.1f);
                        Vector2 distance = enemyPos - myPos;

                        if (cube != null)
                        {
                            cube.transform.position = myPos;
                            cube2.transform.position = enemyPos;
                        }

                        float x = Mathf.Abs(distance.x);
                        float y = distance.y;
                        int charDircect = myCharacter.GetDirection; // -1 : 좌 , 1 : 우

                        bool next = true;
                        // 방향 확인
                        int randomdirection = Random.Range(0, 100);
                        // Example with attackDirectionCheck 70: on 70 of 100 rolls, an enemy to
                        // the right (distance.x > 0) while this character faces left (-1) cancels
                        // the attack; on the other 30 rolls facing is ignored. An enemy at exactly
                        // the same x never fails this test.
                        if (randomdirection < attackDirectionCheck)
                        {
                            if ((distance.x > 0 && charDircect == -1)
                                || (distance.x < 0 && charDircect == 1))
                            {
                                next = false;
                            }
                        }
                        if (next)
                        {
                            
                            // When the roll enforces range, the attack needs both x and y inside
                            // the min/max box; otherwise it goes ahead at any distance.
                            int randomDistance = Random.Range(0, 100);
                            bool attack = true;
                            // 거리 확인
                            if(randomDistance < attackDistanceCheck)
                            {
                                if (x >= attackDistanceMinX && x <= attackDistanceMaxX 
                                   && y >= attackDistanceMinY && y <= attackDistanceMaxY)
                                {
                                    
                                }
                                else
                                {
                                    attack = false;
                                }

                            }
                            // 공격
                            if (attack)
                            {
                                
                                myCharacter.Attack();
                            }
                        }
                    }
                }

                if (waitSkillTime >= skillCheckTerm)
                {
                    waitSkillTime = waitSkillTime - skillCheckTerm;

                    if (myCharacter.IsSkillEanble())
                    {
                        Vector2 myPos = GetCharacterPos(myCharacter, 0.1f);
                        Vector2 enemyPos = GetCharacterPos(enemy, 0.1f);
                        Vector2 distance = enemyPos - myPos;

                        if (cube != null)
                        {
                            cube.transform.position = myPos;
                            cube2.transform.position = enemyPos;
                        }

                        float x = Mathf.Abs(distance.x);
                        float y = distance.y;
                        int charDircect = myCharacter.GetDirection; // -1 : 좌 , 1 : 우

                        // 방향 확인
                        bool next = false;
                        // With a horizontal gap of exactly zero, the 1 and -1 rules both fail and
                        // no skill is tried.
                        if (skillDirectionCheck == 1)
                        {
                            if ((distance.x > 0 && charDircect == 1)
                                || (distance.x < 0 && charDircect == -1))
                            {
                                next = true;
                            }
                        }
                        else if (skillDirectionCheck == -1)
                        {
                            if ((distance.x > 0 && charDircect == -1)
                                || (distance.x < 0 && charDircect == 1))
                            {
                                next = true;
                            }
                        }
                        else
                        {
                            next = true;
                        }
                        if (next)
                        {
                            int randomDistance = Random.Range(0, 100);
                            bool run = true;
                            // 거리 확인
                            if(randomDistance < skillDistanceCheck)
                            {
                                if (x >= skillDistanceMinX && x <= skillDistanceMaxX && y >= skillDistanceMinY && y <= skillDistanceMaxY)
                                {

                                }
                                else
                                {
                                    run = false;
                                }
                            }
                            
                            if (run)
                            {
                                myCharacter.UseSkill();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Extrapolates in a straight line: position (1, 2) with velocity (5, 0) and time 0.1 gives
    /// (1.5, 2). The character needs a Rigidbody2D component.
    /// </summary>
    Vector2 GetCharacterPos(PlayCharacter character, float time)
    {
        Vector2 pos = character.transform.position;
        Rigidbody2D physics = character.GetComponent<Rigidbody2D>();
        Vector2 speed = physics.velocity;
        return pos + (speed * time);
    }
}
