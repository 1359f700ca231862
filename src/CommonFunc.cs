using UnityEngine;


public class CommonFunc
{
    /// <summary>
    /// v2에서 v1방향으로 쏘았을때 degreesms몇도인가
    /// </summary>
    public static float GetDegree(Vector3 v1, Vector3 v2)//타겟의 각도
    {
        Vector3 dir = (v1 - v2);//v1 - v2 => v2에서 v1을 바라보는 벡터
        dir.z = 0;
        Quaternion Q = Quaternion.FromToRotation(dir, Vector3.right);//방향을 1,0,0을 바라보는 하는 회전 각을 추출
        Vector3 r = Q.eulerAngles;
        if (r.z > 180)
        {
            r.z -= 360;
        }

        //될 수 있으면 음의 방향으로는 값을 쓰지 않는게 좋음 ;;
        return r.z * -1;//축치가 반대여서 곱하기 -1 해줌/어느 방향이 z+인지 이해 활용
    }

    /// <summary>
    /// v1 방향으로 쏘았을때 degreesms몇도인가
    /// </summary>
    public static float GetDegree(Vector3 v1)//타겟의 각도
    {
        Vector3 dir = v1;
        dir.z = 0;
        Quaternion Q = Quaternion.FromToRotation(dir, Vector3.right);//방향을 1,0,0을 바라보는 하는 회전 각을 추출
        Vector3 r = Q.eulerAngles;
        if (r.z > 180)
        {
            r.z -= 360;
        }

        //될 수 있으면 음의 방향으로는 값을 쓰지 않는게 좋음 ;;
        return r.z * -1;//축치가 반대여서 곱하기 -1 해줌/어느 방향이 z+인지 이해 활용
    }
}
