/*
 * Adds no behaviour to BasePopupUI; it only requires an Animator.
 */
using UnityEngine;

[RequireComponent( typeof( Animator ) )]
public class ShakeUI : BasePopupUI
{

}
