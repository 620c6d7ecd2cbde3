/*
 * Common base for UI panels: Active maps to the GameObject's own active flag, and Activate and
 * OnReset do nothing here, left for subclasses to override.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
    public virtual bool Active
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive( value );
        }
    }

    public virtual void Activate( bool aInstantly = false )
    {

    }

    public virtual void Activate( float aLifetime, bool aInstantly = false )
    {

    }

    public virtual void OnReset()
    {

    }
}
