/*
 * Only declares enums naming the wall art variants and the wall angle variants.
 */
using System;
using UnityEngine;

public class ArtWall : MonoBehaviour {
	public enum Type{
		Wall01,
		Wall02,
		Wall03,	
	}
	public enum AngleType{
		Angle01,Angle02,Angle03
	}
}
