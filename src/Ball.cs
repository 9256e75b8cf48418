/*
 * Only declares the ball type enum that spawners and pooling use to pick target balls.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour {
	public enum Type{
		Normal,
		Bomb,
		Coin,
		Ghost,
		Shield,
		Angry,
		BombHeavy,
		Spiky,
		Portal,
		Soccer,
		Tennis,
		Basketball,
		Golf,
		BowlingPin,
		Baseball
	}
}
