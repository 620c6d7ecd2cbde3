/*
 * A pooled piece of lane debris that can move in three ways. Initialize links the Obstacle's
 * collision event to Repool. MoveIntoPlace slides the piece vertically to a lane's height,
 * EdgeForward shifts it 5 units toward negative x, and Dislodge starts a fall, an optional sprite
 * spin and a timed return to the pool. Each motion runs as a coroutine, and Repool stops them all
 * before handing the piece back, so a reused piece starts still.
 */
using UnityEngine;
using System.Collections;
using DalreLia.Runner;
using Resource.Pooling;
using Resource;
using Resource.Properties;

public class LaneDebris : PoolableObject
{
    [SerializeField]
    [LimitedVector2(-50, -1, 0, 50)]
    LimitedVector2 startingVelocity;

    [SerializeField]
    [LimitedRange(0, 50)]
    LimitedRange sinkingSpeed;

    [SerializeField]
    bool enableSpin;

    [SerializeField]
    float spinVelocity;

    [SerializeField]
    float lifespan = 5f;

    private Obstacle obstacle;

    Vector2 velocity;
    SpriteRenderer renderer;
    

    public override void Initialize(Pool aAssociatedPool)
    {
        base.Initialize(aAssociatedPool);

        renderer = GetComponentInChildren<SpriteRenderer>();
        obstacle = GetComponent<Obstacle>();
        // Any hit reported by the Obstacle sends the piece straight back to its pool.
        obstacle.OnCollision += Repool;
    }

    public void Dislodge()
    {
        StartCoroutine(ProcessFalling());

        if(enableSpin) StartCoroutine(ProcessSpinning());

        // lifespan is passed as the delay before the piece may return to the pool; see
        // ProcessTimedRepool below.
        StartTimedRepool(lifespan);
    }

    public void MoveIntoPlace(DebrisSpawn spawn)
    {
        StartCoroutine(ProcessMoveIntoPlace(spawn));
    }

    public void EdgeForward(DebrisSpawn spawn)
    {
        StartCoroutine(ProcessEdgeForward(spawn));
    }

    IEnumerator ProcessFalling()
    {
        // Each fall draws a fresh velocity and sink rate from the serialized ranges, so pieces
        // from one prefab fall differently.
        velocity = startingVelocity.Random();
        float sinkRate = sinkingSpeed.Random();
        while (true)
        {
            // The sink rate subtracts from the vertical speed each frame, so the fall speeds up;
            // with a rate of 10, y velocity drops by 10 units per second every second.
            velocity.y -= sinkRate * Time.deltaTime;
            transform.Translate(velocity * Time.deltaTime);
            yield return null;
        } 
    }

    IEnumerator ProcessMoveIntoPlace(DebrisSpawn spawn)
    {
        velocity = startingVelocity.Random();

        Lane lane = FiniteSingleton<PlayManager>.Instance.LevelManager.ActiveModule.Lanes[spawn.LaneIndex];

        float time = 0f;

        do
        {
            // Time grows with the size of velocity.y, whatever its sign, and the piece is then
            // snapped to the lane's y.
            time += Mathf.Abs(velocity.y) * 5 * Time.deltaTime;
            // Lerping from the current y rather than the start y eases the motion, so each frame
            // covers a growing share of the remaining gap. Example: |y| = 2 at 60 fps adds about
            // 0.167 per frame, finishing in about 6 frames.
            transform.position = new Vector3(transform.position.x, 
                                             Mathf.Lerp(transform.position.y, lane.transform.position.y, time), 
                                             transform.position.z);
            yield return null;
        }
        while (time < 1f);

        transform.position = new Vector3(transform.position.x, 
                                         lane.transform.position.y, 
                                         transform.position.z);
    }

    IEnumerator ProcessEdgeForward(DebrisSpawn spawn)
    {
        Vector3 oldPosition = transform.position;
        velocity = startingVelocity.Random();
        float time = 0f;

        do
        {
            // Time grows with the size of velocity.y, whatever its sign, until the piece is 5 units
            // forward.
            time += Mathf.Abs(velocity.y) * Time.deltaTime;
            // Mathf.Lerp clamps its t to 1, so the frame on which time passes 1 lands exactly on
            // oldPosition.x - 5.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, oldPosition.x - 5, time),
                                 transform.position.y,
                                 transform.position.z);
            yield return null;
        }
        while (time < 1f);
    }

    /// <summary>
    /// Only rotates the child sprite, with a velocity of its own. Movement is handled by
    /// ProcessFalling.
    /// </summary>
    IEnumerator ProcessSpinning()
    {
        Vector2 velocity = startingVelocity.Random();
        float sinkRate = sinkingSpeed.Random();
        while (true)
        {
            velocity.y -= sinkRate * Time.deltaTime;

            // The rotation is 20 degrees per second around z, times spinVelocity; a spinVelocity
            // of 3 spins at 60 degrees per second.
            if (renderer != null)
                renderer.transform.Rotate(new Vector3(0, 0, 20) * Time.deltaTime * spinVelocity);

            yield return null;
        }
    }

    protected override IEnumerator ProcessTimedRepool(float aTime)
    {
        yield return new WaitForSeconds(aTime);

        // After the delay, the piece also waits until no camera renders its sprite, so it never
        // vanishes on screen; without a renderer, it repools as soon as the delay ends.
        if (renderer != null)
        {
            while (renderer.isVisible)
            {
                yield return null;
            }
        }
        
        Repool();
    }

    public override void Repool()
    {
        // Stopping the coroutines first ends the fall, spin and move loops, which otherwise never
        // end on their own.
        StopAllCoroutines();
        base.Repool();
    }
}
