/*
 * Thirteen cats valued 0 to 12, so LastCat is 13, the cat count.
 */
using UnityEngine;

public enum CatType
{
	Cat1,
	Cat2,
	Cat3,
	Cat4,
	Cat5,
	Cat6,
	Cat7,
	Cat8,
	Cat9,
	Cat10,
	Cat11,
	Cat12,
	Cat13,
	
	LastCat
}
