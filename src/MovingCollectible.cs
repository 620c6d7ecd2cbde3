using UnityEngine;

using Resource;
using Resource.Utils;
using Resource.Properties;

/// <summary>
/// Fish that follows a randomly chosen spline through a separate traveler object.
/// </summary>
public class MovingCollectible : EdibleFish
{
    #region EdibleFish Implementation

    public override bool Active {
        get { return base.Active; }

        // The traveler is switched on and off along with the fish.
        set { base.Active = value; traveler.Active = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        // The traveler's starting local position is saved so Reposition can put it back each time
        // the fish is reused.
        travelerOrigin = traveler.transform.localPosition;

        if (test)
        {
            Activate();
        }
    }

    public override void Activate()
    {
        base.Activate();

        BezierSpline spline = splines[Random.Range(0, splines.Length)];

        // Moves the chosen spline so its end lies at the traveler's current local position.
        spline.MoveTo(traveler.transform.localPosition, BezierEdgeType.End);

        traveler.Activate(spline, startingTimeRange.Random(), durationRange.Random());
    }

    public override void Reposition(Vector3 aPosition)
    {
        base.Reposition(aPosition);
        
        traveler.transform.localPosition = travelerOrigin;
        traveler.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
    
    #endregion

    #region Movement

    [Header("Movement")]

    /// <summary>
    /// The script that handles the actual movement.
    /// </summary>

    [SerializeField]
    private SplineTraveler traveler;

    /// <summary>
    /// The available directions to travel.
    /// </summary>

    [SerializeField]
    private BezierSpline[] splines;

    /// <summary>
    /// The range in which the starting progress should appear. 
    /// </summary>

    [SerializeField]
    [LimitedRange(0f, 1f)]
    private LimitedRange startingTimeRange;

    /// <summary>
    /// The range in which the time it'll take to travel from start to finish should appear.
    /// </summary>

    [SerializeField]
    [LimitedRange(0f, 100f)]
    private LimitedRange durationRange;

    #endregion

    #region Testing

    [Header("Testing")]

    [SerializeField]
    private bool test;

    #endregion

    private Vector3 travelerOrigin;
}
