/*
 * A BasePopupUI whose header and body text fields are exposed, so callers can set the message
 * before opening it.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class InformationPopup : BasePopupUI
{
    [SerializeField]
    private UI.Text header;

    [SerializeField]
    private UI.Text body;

    public UI.Text Header
    {
        get
        {
            return header;
        }
    }

    public UI.Text Body
    {
        get
        {
            return body;
        }
    }
}
