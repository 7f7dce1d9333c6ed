/*
 * Serializable hats valued 0 to 17, with Hat_None last at 18.
 */
using System;

[Serializable]
public enum HatType {
	Hat1,
	Hat2,
	Hat3,
	Hat4,
	Hat5,
	Hat6,
	Hat7,
	Hat8,
	Hat9,
	Hat10,
	Hat11,
	Hat12,
	Hat13,
	Hat14,
	Hat15,
	Hat16,
	Hat17,
	Hat18,
	Hat_None
}
