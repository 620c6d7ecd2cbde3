using UnityEngine;

using Resource;
using Resource.Properties;


namespace DalreLia.Runner {
/// <summary>
/// Cost and stats for a single shark level, where Cost is the price of reaching that level.
/// </summary>
[System.Serializable]
public class SharkLevelData
{
    #region Base Data

    [SerializeField]
    private int cost;

    [Header("Stat")]

    [SerializeField]
    private int chomp;

    [SerializeField]
    private int speed;

    [SerializeField]
    private int stamina;

    [Header("Ability")]

    [SerializeField]
    private bool abilityUnlocked;

    [SerializeField]
    private int abilityCooldown;

    #endregion

    #region Implementation

    /// <summary>
    /// Returns cost to upgrade to this level.
    /// </summary>

    public int Cost
    {
        get { return cost; }
    }

	/// <summary>
	/// Returns whether this level has unlocked this shark's ability.
    /// </summary>

	public bool AbilityUnlocked
    {
        get { return abilityUnlocked; }
    }

    /// <summary>
    /// Returns this level's required chomp for this shark.
    /// </summary>

    public int Chomp
    {
        get { return chomp;  }
    }

    /// <summary>
    /// Returns this level's required speed for this shark.
    /// </summary>

    public int Speed
    {
        get { return speed; }
    }

    /// <summary>
    /// Returns this level's required stamina for this shark.
    /// </summary>

    public int Stamina
    {
        get { return stamina; }
    }

    /// <summary>
    /// Returns this level's amount of cooldown for this shark's ability.
    /// </summary>

    public int AbilityCooldown
    {
        get { return abilityCooldown;  }
    }

	#endregion Implementation

}

}
