// Stand-in for iTween: ShakePosition, which shakes an object for a time and then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    Vector3 origin;
    float endTime;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.AddComponent<iTween>();
        shake.amount = amount;
        shake.origin = target.transform.localPosition;
        shake.endTime = Time.time + time;
    }

    void Update()
    {
        if (Time.time < endTime)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
            return;
        }
        transform.localPosition = origin;
        Destroy(this);
    }
}
