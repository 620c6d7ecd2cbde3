/*
 * Holds the on-screen counters for the two currencies as one scene-wide FiniteSingleton. Each
 * CurrencyElement pairs icons and a text amount with optional particle effects that play when the
 * amount changes.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using Resource;

public class CurrencyUI : FiniteSingleton<CurrencyUI>
{
    [SerializeField]
    private CurrencyElement sharkPoints;

    [SerializeField]
    private CurrencyElement clams;

    public CurrencyElement SharkPoints
    {
        get
        {
            return sharkPoints;
        }
    }

    public CurrencyElement Clams
    {
        get
        {
            return clams;
        }
    }
}

/// <summary>
/// Serializable, so each counter's references are set inline in the CurrencyUI inspector.
/// </summary>
[System.Serializable]
public class CurrencyElement
{
    [SerializeField]
    private GameObject root;

    [SerializeField]
    private UI.Image icon;

    [SerializeField]
    private UI.Image additionalIcon;

    [SerializeField]
    private UI.Text amount;

    [SerializeField]
    private ParticleSystem increasedParticleSystem;

    [SerializeField]
    private ParticleSystem decreasedParticleSystem;

    public GameObject Root
    {
        get
        {
            return root;
        }
    }

    public UI.Image Icon
    {
        get
        {
            return icon;
        }
    }

    public UI.Image AdditionalIcon
    {
        get
        {
            return additionalIcon;
        }
    }

    /// <summary>
    /// Returns the displayed text, not a stored number.
    /// </summary>
    public string Amount
    {
        get
        {
            return amount.text;
        }
    }

    public void UpdateAmount( int aAmount, bool aPlayParticles = false )
    {
        // Compares with the currently displayed text, which must parse as an int. From 10,
        // updating to 15 plays the increase effect, to 4 the decrease effect, and to 10 neither. A
        // missing particle system is skipped.
        if( aPlayParticles )
        {
            if( aAmount > int.Parse( amount.text ) )
            {
                if( increasedParticleSystem != null )
                {
                    increasedParticleSystem.Play();
                }
            }
            else if( aAmount < int.Parse( amount.text ) )
            {
                if( decreasedParticleSystem != null )
                {
                    decreasedParticleSystem.Play();
                }
            }
        }

        amount.text = aAmount.ToString();
    }   
}
