/*
 * Lobby version of Character that builds one inactive child copy of every ninja from NinjaList at
 * Awake and shows the first. SetNinja swaps which copy is visible and replays currentAnimIndex on
 * it, and a jump only plays the jump animation.
 */
using UnityEngine;
using System.Collections.Generic;


public class LobbyCharacter : Character
{
    List<GameObject> ninjaList = new List<GameObject>();

    private void Awake()
    {
        base.Awake();

        // Clears all position and rotation constraints on the body before caching it.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        objectRigidobody2d = GetComponent<Rigidbody2D>();

        int ninjaCount = NinjaList.instance.TotalNinjaCount();

        // NinjaList indices start at 1, so i = 1 creates the first prefab, which lands in
        // ninjaList[0].
        for (int i = 1; i <= ninjaCount; i++)
        {
            GameObject ninja_obj = NinjaList.instance.CreateNinja(i);
            ninja_obj.transform.SetParent(this.gameObject.transform);
            ninja_obj.transform.localPosition = Vector3.zero;
            ninja_obj.transform.localScale = Vector3.one;
            ninja_obj.SetActive(false);

            ninjaList.Add(ninja_obj);
        }
        // Needs at least one ninja, because an empty list throws here.
        PlayerPrefab = ninjaList[0];
        PlayerPrefab.SetActive(true);
    }

    // Use this for initialization
    protected void Start()
    {
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
    }
    /// <summary>
    /// 넘버링으로 받긴하지만 실제 인덱스는 1부터시작하기에 -1을 해줌
    /// </summary>
    /// <param name="ninjaIndex"></param>
    public void SetNinja(int ninjaIndex)
    {
        // Valid indices run from 1 to the number of ninjas; with three ninjas, 0 and 4 are
        // ignored.
        if (ninjaIndex <= 0)
        {
            return;
        }

        if (ninjaIndex > ninjaList.Count)
        {
            return;
        }

        PlayerPrefab.SetActive(false);

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        PlayerPrefab.SetActive(false);

        PlayerPrefab = ninjaList[ninjaIndex - 1];
        PlayerPrefab.SetActive(true);
        // Plays currentAnimIndex on the new ninja, starting from the time that the ninja's own
        // NinjaAnimation reports for that animation.
        PlayerPrefab.GetComponent<NinjaAnimation>().ChangeAnimation(currentAnimIndex, PlayerPrefab.GetComponent<NinjaAnimation>().GetAnimCurrentTime(currentAnimIndex));
    }

    /// <summary>
    /// 로비 점프는 오버라이딩
    /// </summary>
    /// <param name="dir"></param>
    protected override void PlayJumpAnim(int dir)
    { 
        PlayerPrefab.GetComponent<NinjaAnimation>().Play(NinjaState.jump);
    }
}
