/*
 * When this collider hits an IceWall, it calls that wall's BreakWall.
 */
using UnityEngine;

public class OrcaOuterCollision : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<IceWall>() != null)
        {
            IceWall ice = collision.gameObject.GetComponent<IceWall>();

            ice.BreakWall();
        }
    }
}
