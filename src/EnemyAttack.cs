/*
 * Forwards CheckHit to the AI on the same object as a HitPlayer message, ignored without a
 * receiver.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    AI enemyAi;
    // Use this for initialization
    void Start ()
    {
        enemyAi = transform.gameObject.GetComponent <AI>();
    }

    public void CheckHit ()
    {
        enemyAi.SendMessage ("HitPlayer", SendMessageOptions.DontRequireReceiver);
    }
}
