/*
 * Shows or hides the inherited sprite renderer according to the object's state; only the Using
 * state leaves it enabled.
 */
using UnityEngine;

public class SpriteTextObject : ObjectBase 
{
    public void SetState( ObjectState state )
    {
        // Repeated calls with the current state do nothing.
        if( currentState != state )
        {
            currentState = state;
            switch( state )
            {
                case ObjectState.Using:
                {
                    cachedSpriteRenderer.enabled = true;
                }
                break;

                default:
                {
                    cachedSpriteRenderer.enabled = false;
                }
                break;
            }
        }
    }
}
