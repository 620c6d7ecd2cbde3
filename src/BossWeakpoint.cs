/*
 * Passes the damage of a hit on this part to the linked Boss.
 */
using UnityEngine;
using DalreLia.Runner;

public class BossWeakpoint : MonoBehaviour
{
    [SerializeField]
    private Boss boss;

    public void OnCollision(float aIncomingDamageAmount)
    {
        boss.Damage(aIncomingDamageAmount);
    }
}
