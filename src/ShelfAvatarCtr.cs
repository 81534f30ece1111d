/*
 * Subclass of AvatarCtr that declares no members of its own, so it behaves exactly like its base.
 */
using UnityEngine;


public class ShelfAvatarCtr : AvatarCtr
{
	
}
