/*
 * Toggles an ice wall between standing and broken: enabling it restores the sprite and collider
 * and hides the particles, while the obstacle's collision event, subscribed in Start, hides the
 * sprite, disables the collider and shows the particles.
 */
using DalreLia.Runner;
using UnityEngine;

public class IceWall : MonoBehaviour
{
    [SerializeField]
    private Obstacle obs;
    public GameObject particles;
    public GameObject sprite;
    private BoxCollider2D physics;

    private void Awake()
    {
        physics = GetComponent<BoxCollider2D>();
        particles.SetActive(false);
    }

    private void OnEnable()
    {
        if (sprite != null)
            sprite.SetActive(true);
        physics.enabled = true;
        particles.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        obs.OnCollision += BreakWall;
	}

    public void BreakWall()
    {
        if (sprite != null)
            sprite.SetActive(false);
        physics.enabled = false;
        particles.SetActive(true);
    }
}
