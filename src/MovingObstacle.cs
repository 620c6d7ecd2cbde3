/*
 * An obstacle whose child traveler follows a spline picked at random from `splines`, with a random
 * start time and duration. Setting Active also sets the traveler's Active, and Reposition puts the
 * traveler back at its starting local position.
 */
using UnityEngine;
using Resource.Properties;
using Resource.Utils;
using DalreLia.Runner;

public class MovingObstacle : Obstacle
{
    [Header("Movement")]
    [SerializeField] SplineTraveler traveler;
    [SerializeField] BezierSpline[] splines;
    [SerializeField, LimitedRange(0, 1)] LimitedRange startingTimeRange;
    [SerializeField, LimitedRange(0, 100)] LimitedRange durationRange;

    [Header("Testing")]
    [SerializeField] bool test = false;

    Vector3 travelerOrigin;

    public override bool Active
    {
        get { return base.Active; }
        // The traveler always follows the obstacle's Active state.
        set
        {
            base.Active = value;
            traveler.Active = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Captured once in Awake, before any movement, so Reposition can restore the traveler's
        // start.
        travelerOrigin = traveler.transform.localPosition;

        if (test)
        {
            Activate();
        }
    }

    public override void Activate()
    {
        base.Activate();


        // The int overload of Random.Range excludes its maximum, so any index into splines can be
        // picked; an empty array throws here.
        BezierSpline spline = splines[Random.Range(0, splines.Length)];
        // Moves the spline's start edge onto the traveler's current local position, so the path
        // begins where the traveler stands.
        spline.MoveTo(traveler.transform.localPosition, BezierEdgeType.Start);

        traveler.Activate(spline, startingTimeRange.Random(), durationRange.Random());
    }

    public override void Reposition(Vector3 aPosition)
    {
        base.Reposition(aPosition); 
        traveler.transform.localPosition = travelerOrigin;
    
        traveler.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
}
