/*
 * Ties a child collidable entity to this object's active state, may hide itself at random, and
 * returns itself to the pool once its lifespan has passed and it has left the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingFish : DalreLia.Runner.CollidableObject {

    [SerializeField]
    DalreLia.Runner.CollidableObject entity;
    [SerializeField]
    SpriteRenderer renderer;
    [SerializeField]
    bool randomAppearence;

    public override bool Active {
        set {
            base.Active = value;
            entity.Active = value;
        }
        get {
            return base.Active;
        }
    }

    public override void Activate () {
        // Random.Range(0,2) gives 0 or 1, so about half of these fish are hidden and never
        // activated.
        if(randomAppearence && Random.Range(0,2) != 0){
            gameObject.SetActive(false);
            return;
        }
        base.Activate ();
        active = true;
        entity.Activate();

        if(lifespan > 0){
            Resource.FiniteSingleton<PlayManager>.Instance.LevelManager.AddObstacle(this);
            StartTimedRepool(lifespan);
        }
    }

    protected override IEnumerator ProcessTimedRepool (float aTime)
    {
        yield return new WaitForSeconds(aTime);
        // The fish stays until it is invisible and more than 7.5 units left of the camera's left
        // edge.
        while(renderer.isVisible || renderer.transform.position.x > Resource.FiniteSingleton<PlayManager>.Instance.Camera2D.Bounds.min.x - 7.5f){
            yield return null;
        }
        Repool();
    }

    public override void Repool ()
    {
        Resource.FiniteSingleton<PlayManager>.Instance.LevelManager.RemoveObstacle(this);
        active = false;
        // The entity is put back at its origin so its next activation starts there.
        entity.Reposition(origin);
        base.Repool ();
    }
}
