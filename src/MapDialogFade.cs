/*
 * A SpriteFade whose fade-out event is overridden to do nothing.
 */
using UnityEngine;

public class MapDialogFade : SpriteFade
{

	protected override void fadeOutEvent()
	{
	}
}
