/*
 * Twelve sound effect identifiers, valued 0 (Button) through 11 (GameOver).
 */
using UnityEngine;

public enum SoundId
{
	Button,
	Jump,
	HitBranch,
	HitBird1,
	HitBird2,
	HitBird3,
	BuyNewCat,
	HitCat,
	Purchase,
	Revive,
	Back,
	GameOver
}
