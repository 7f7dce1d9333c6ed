/*
 * Serializable glasses kinds valued 0 to 9, with Glasses_None last at 10.
 */
using System;

[Serializable]
public enum GlassesType {
	Glasses1,
	Glasses2,
	Glasses3,
	Glasses4,
	Glasses5,
	Glasses6,
	Glasses7,
	Glasses8,
	Glasses9,
	Glasses10,
	Glasses_None
}
