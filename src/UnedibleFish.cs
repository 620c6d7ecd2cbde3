/*
 * Plain obstacle fish; everything it does comes from its base class.
 */
using UnityEngine;


public class UnedibleFish : DalreLia.Runner.Obstacle
{

}
