using UnityEngine;
using System;

/// <summary>
/// How floor velocity carries into a jump.
/// </summary>
[Serializable]
public enum MovementTransferOnJump
{
	None, // The jump is not affected by velocity of floor at all.
	InitTransfer, // Jump gets its initial velocity from the floor, then gradually comes to a stop.
	PermaTransfer, // Jump gets its initial velocity from the floor, and keeps that velocity until landing.
	PermaLocked // Jump is relative to the movement of the last touched floor and will move together with that floor.
}
